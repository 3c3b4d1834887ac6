using ni.events;

namespace ni.game.based
{
    public class LevelUnLoadedEvent : AbstractEvent
    {
    }
}

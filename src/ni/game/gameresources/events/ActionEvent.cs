using ni.events;

namespace ni.game.gameresources.events
{
    // a named step of the game's flow, such as "REPLAY_LEVEL"
    public class ActionEvent : AbstractEvent
    {
        public readonly string name;

        public ActionEvent(string name)
        {
            this.name = name;
        }
    }
}

/*
 * Fired by ErrorLog.setGameplayMode when notify is true; it carries no data.
 */
namespace ni.events
{
    public class GameplayModeChangedEvent : AbstractEvent
    {
    }
}

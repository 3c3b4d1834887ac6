/*
 * An event carrying only a trigger action's string, set in TRIGGER_ACTION when it is constructed.
 */
using ni.events;

namespace ni.game.logic
{
    public class TriggerCompletedEvent : AbstractEvent
    {
        public readonly string TRIGGER_ACTION;

        public TriggerCompletedEvent(string triggerAction)
        {
            TRIGGER_ACTION = triggerAction;
        }
    }
}

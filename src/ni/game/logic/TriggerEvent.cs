/*
 * Stores the trigger's action string as it was read at construction, next to the trigger itself.
 */
using ni.events;

namespace ni.game.logic
{
    // a trigger of the level goes off
    public class TriggerEvent : AbstractEvent
    {
        public readonly string TRIGGER_ACTION;
        public readonly Trigger TRIGGER_CONDITION;

        public TriggerEvent(Trigger trigger)
        {
            TRIGGER_ACTION = trigger.getAction();
            TRIGGER_CONDITION = trigger;
        }
    }
}

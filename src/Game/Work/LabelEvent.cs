/*
 * Event that carries one label string to its listeners.
 */
namespace Game.Work {
    public class LabelEvent : ni.events.AbstractEvent {
        public LabelEvent(ni.utils.str.Str aLabel) {
            this.Label = aLabel;
        }
        public ni.utils.str.Str Label;
    }
}

namespace Game.Work {
    public class LabelEvent : ni.events.AbstractEvent {
        public LabelEvent(ni.utils.str.Str aRole) {
            this.Label = aRole;
        }
        public ni.utils.str.Str Label;
    }
}

/*
 * Event raised by LayerComponent.SetLayerNumber, carrying the owning object and its old and new
 * layer numbers.
 */
using ni.events;
using ni.game.based;

namespace Game.Work {
    public class LayerChangedEvent : AbstractEvent {
        public LayerChangedEvent(BaseObject aOwner, int aOldValue, int aNewValue) {
            this.Owner = aOwner;
            this.OldLayer = aOldValue;
            this.NewLayer = aNewValue;
        }
        public BaseObject Owner;
        public int OldLayer;
        public int NewLayer;
    }
}

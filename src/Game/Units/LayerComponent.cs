/*
 * Stores an entity's layer number, defaulting to -1, and the object that owns it. Changing the
 * number through SetLayerNumber fires a LayerChangedEvent carrying the owner and the old and new
 * values. unSerialize assigns the field directly and fires nothing.
 */
namespace Game.Units
{
    public class LayerComponent : global::D.ComponentBase
    {
        public int GetLayerNumber()
        {
            return this.layerNumber;
        }
        public void SetLayerNumber(int value)
        {
            // Only a real change fires the event; setting 3 when the layer is already 3 fires
            // nothing. The event is raised before the field is updated.
            if (this.layerNumber != value)
            {
                global::TweenEditor.ErrorLog.Events.fireEvent<global::Game.Work.LayerChangedEvent>(new global::Game.Work.LayerChangedEvent(this.Owner, this.layerNumber, value));
            }
            this.layerNumber = value;
        }
        public ni.game.based.BaseObject Owner;
        public override void Reset()
        {
            this.layerNumber = -1;
            this.Owner = null;
        }
        public override void serialize(ni.serialization.JsonSerializer serializer)
        {
            base.serialize(serializer);
            serializer.add("layerNumber", this.layerNumber);
        }
        public override void unSerialize(ni.serialization.JsonSerializer serializer)
        {
            base.unSerialize(serializer);
            this.layerNumber = serializer.getInt("layerNumber", -1);
        }
        private int layerNumber = -1;
        public static readonly int LayerTypeId = global::Game.Systems.TypeRegistry.Register(typeof(LayerComponent)).GetId();
    }
}

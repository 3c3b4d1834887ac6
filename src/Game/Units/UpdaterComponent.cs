using BehaviorTree.Composites;

namespace Game.Units
{
    // whether the entity's animator is updated each frame: the UpdateComponent that MeshUpdateSystem reads
    public class UpdaterComponent : D.ComponentBase
    {
        private UpdateComponent myUpdate;

        public void setUpdate(UpdateComponent update)
        {
            myUpdate = update;
        }

        public bool needUpdate
        {
            get => myUpdate.IsEnabled;
            set => myUpdate.IsEnabled = value;
        }

        public override void Reset()
        {
            myUpdate = null;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(UpdaterComponent)).GetId();
    }
}

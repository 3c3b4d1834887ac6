/*
 * Component pairing an enabled flag, on by default and after Reset, with a target mesh animator
 * that Reset clears.
 */
namespace BehaviorTree.Composites
{
    public class UpdateComponent : D.ComponentBase
    {
        public bool IsEnabled = true;
        public ni.animation.mesh.MeshAnimator Target;

        public override void Reset()
        {
            IsEnabled = true;
            Target = null;
        }

        public static readonly int UpdateComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(UpdateComponent)).GetId();
    }
}

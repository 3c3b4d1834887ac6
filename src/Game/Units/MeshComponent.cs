/*
 * Component with an enabled flag, true by default and after Reset, and a mesh animator that
 * GetMeshAnimator returns and Reset clears.
 */
namespace Game.Units
{
    public class MeshComponent : D.ComponentBase
    {
        public bool IsEnabled = true;
        public ni.animation.mesh.MeshAnimator MeshAnimator;

        public ni.animation.mesh.MeshAnimator GetMeshAnimator()
        {
            return MeshAnimator;
        }

        public override void Reset()
        {
            IsEnabled = true;
            MeshAnimator = null;
        }

        public static readonly int MeshComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(MeshComponent)).GetId();
    }
}

/*
 * Component holding one mesh animator, returned by GetMesh and cleared by Reset; its type id comes
 * from TypeRegistry when the class initialises.
 */
namespace Game.Units
{
    public class AnimationComponent : D.ComponentBase
    {
        public ni.animation.mesh.MeshAnimator Mesh;

        public ni.animation.mesh.MeshAnimator GetMesh()
        {
            return Mesh;
        }

        public override void Reset()
        {
            Mesh = null;
        }

        public static readonly int AnimationComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(AnimationComponent)).GetId();
    }
}

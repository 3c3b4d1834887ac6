/*
 * Holds a mesh animator and a sequence switch type; serialize writes the animator's current frame
 * rate and camera index.
 */
using ni.animation.mesh;

namespace Game.Units
{
    public class MeshAnimatorComponent : D.ComponentBase
    {
        private MeshAnimator myMeshAnimator;
        public SequenceSwitchType mySequenceSwitchType;

        public MeshAnimator getMeshAnimator() => myMeshAnimator;

        public void setMeshAnimator(MeshAnimator animator)
        {
            myMeshAnimator = animator;
        }

        public override void serialize(ni.serialization.JsonSerializer serializer)
        {
            // The animator must be set before serializing, and the rate is cast to int, so 12.9
            // fps is saved as 12.
            serializer.add("fps", (int)myMeshAnimator.getCurrentSequenceFPS());
            serializer.add("camera", myMeshAnimator.getCameraIndex());
        }

        public override void Reset()
        {
            myMeshAnimator = null;
            mySequenceSwitchType = SequenceSwitchType.Normal;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(MeshAnimatorComponent)).GetId();
    }
}

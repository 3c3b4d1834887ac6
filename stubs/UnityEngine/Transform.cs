// Stands in for Unity's UnityEngine.Transform: where a GameObject stands, how it is turned and scaled.
namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        // no parent here, so the local rotation is the rotation
        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }
    }
}

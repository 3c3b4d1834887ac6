// Stands in for Unity's UnityEngine.SphereCollider: a sphere around its GameObject that Physics.Raycast hits.
namespace UnityEngine
{
    public class SphereCollider : Component
    {
        public bool enabled { get; set; } = true;

        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;
    }
}

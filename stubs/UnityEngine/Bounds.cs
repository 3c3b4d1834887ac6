// Stands in for Unity's UnityEngine.Bounds: an axis-aligned box between two corners.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min { get; private set; }

        public Vector3 max { get; private set; }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }
    }
}

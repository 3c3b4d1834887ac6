// Stands in for Unity's UnityEngine.Matrix4x4: the entries of a matrix that an orthographic projection fills.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00;
        public float m11;
        public float m22;
        public float m23;
        public float m33;
    }
}

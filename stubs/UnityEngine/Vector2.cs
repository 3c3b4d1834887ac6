// Stands in for Unity's UnityEngine.Vector2: a 2D vector with real maths.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => Mathf.Sqrt(x * x + y * y);

        public float sqrMagnitude => x * x + y * y;

        public static Vector2 one => new Vector2(1f, 1f);

        public Vector2 normalized
        {
            get
            {
                var v = this;
                v.Normalize();
                return v;
            }
        }

        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);

        public void Normalize()
        {
            float length = magnitude;
            if (length > 1E-05f)
            {
                x /= length;
                y /= length;
            }
            else
            {
                x = y = 0f;
            }
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>
        /// Formats with the current culture, so some locales print 0,10. Unity formats with the
        /// invariant culture.
        /// </summary>
        public override string ToString() => "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")";
    }
}

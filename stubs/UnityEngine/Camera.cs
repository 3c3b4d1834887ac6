// Stands in for Unity's UnityEngine.Camera: an orthographic camera looking along +z from its transform; it converts
// screen points through its projection matrix, and renders nothing.
namespace UnityEngine
{
    public class Camera : Component
    {
        private Matrix4x4? customProjection;

        public float orthographicSize { get; set; } = 5f;

        public int cullingMask { get; set; } = -1;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public Matrix4x4 projectionMatrix
        {
            get => customProjection ?? orthographic();
            set => customProjection = value;
        }

        public void ResetProjectionMatrix()
        {
            customProjection = null;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        /// <summary>
        /// Unlike Unity, which inverts the full view and projection, this stub ignores the camera's
        /// rotation and uses only the projection's scale terms m00 and m11.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            Matrix4x4 projection = projectionMatrix;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (viewport.x * 2f - 1f) / projection.m00, eye.y + (viewport.y * 2f - 1f) / projection.m11, eye.z + position.z);
        }

        private Matrix4x4 orthographic() => new Matrix4x4
        {
            m00 = 1f / (orthographicSize * Screen.width / Screen.height),
            m11 = 1f / orthographicSize,
            m22 = -2f / (farClipPlane - nearClipPlane),
            m23 = -(farClipPlane + nearClipPlane) / (farClipPlane - nearClipPlane),
            m33 = 1f
        };
    }
}

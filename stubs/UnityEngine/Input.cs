// Stands in for Unity's UnityEngine.Input: the mouse. A click that the host or a test queues at a screen point is the
// button going down in the next frame.
namespace UnityEngine
{
    public static class Input
    {
        private static Vector3? queued;
        private static bool down;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static void QueueClick(Vector3 position)
        {
            queued = position;
        }

        internal static void beginFrame()
        {
            down = queued.HasValue;
            mousePosition = queued ?? mousePosition;
            queued = null;
        }
    }
}

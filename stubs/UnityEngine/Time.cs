// Stands in for Unity's UnityEngine.Time: the length of the current frame, set by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }
}

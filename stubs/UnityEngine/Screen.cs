// Stands in for Unity's UnityEngine.Screen: the screen size in pixels, settable, 1920x1080 by default.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }
}

// Stands in for Unity's UnityEngine.Screen: the screen size in pixels, settable, 1920x1080 by default. As in Unity, reading
// it from a component's constructor or field initializers throws.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        [ThreadStatic]
        internal static bool inConstructor;

        private static int myWidth = 1920;
        private static int myHeight = 1080;

        public static int width { get => allowed(myWidth, "get_width"); set => myWidth = value; }

        public static int height { get => allowed(myHeight, "get_height"); set => myHeight = value; }

        private static int allowed(int value, string name) => inConstructor
            ? throw new UnityException(name + " is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead.")
            : value;
    }
}

// Stands in for Unity's UnityEngine.GUI: nothing is drawn; the labels of the last OnGUI pass are kept as the screen shows them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();

        internal static void beginFrame()
        {
            labels.Clear();
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }
    }
}

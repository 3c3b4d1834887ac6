// Stands in for Unity's UnityEngine.GUILayout: nothing is drawn; labels and fields return their text, and a button returns
// true in the frame after a click on its label was queued.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        private static readonly List<string> queued = new List<string>();
        private static readonly List<string> clicks = new List<string>();

        public static void QueueClick(string label)
        {
            lock (queued)
            {
                queued.Add(label);
            }
        }

        internal static void beginFrame()
        {
            lock (queued)
            {
                clicks.Clear();
                clicks.AddRange(queued);
                queued.Clear();
            }
        }

        public static bool Button(string text, params GUILayoutOption[] options) => clicks.Remove(text);

        public static string Label(string text, params GUILayoutOption[] options) => text;

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => text;

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }
    }
}

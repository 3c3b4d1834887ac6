// Stands in for Unity's UnityEngine.GUILayout: nothing is drawn; labels and fields return their text, and a button returns
// true in the frame after a click on its label was queued; the text field after a label returns the text queued for that label in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        private static readonly List<string> queued = new List<string>();
        private static readonly List<string> clicks = new List<string>();
        private static readonly Dictionary<string, string> queuedTexts = new Dictionary<string, string>();
        private static Dictionary<string, string> texts = new Dictionary<string, string>();
        private static string lastLabel;

        public static void QueueClick(string label)
        {
            lock (queued)
            {
                queued.Add(label);
            }
        }

        public static void QueueText(string label, string text)
        {
            lock (queued)
            {
                queuedTexts[label] = text;
            }
        }

        internal static void beginFrame()
        {
            lock (queued)
            {
                clicks.Clear();
                clicks.AddRange(queued);
                queued.Clear();
                texts = new Dictionary<string, string>(queuedTexts);
                queuedTexts.Clear();
                lastLabel = null;
            }
        }

        public static bool Button(string text, params GUILayoutOption[] options) => clicks.Remove(text);

        public static string Label(string text, params GUILayoutOption[] options) => lastLabel = text;

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => lastLabel != null && texts.Remove(lastLabel, out var typed) ? typed : text;

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }
    }
}

// Stands in for Unity's UnityEngine.GUIStyle: holds its font size and normal state.
namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize { get; set; }

        /// <summary>
        /// Null until set, unlike Unity, whose style starts with a state.
        /// </summary>
        public GUIStyleState normal { get; set; }
    }
}

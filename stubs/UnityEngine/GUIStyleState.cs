// Stands in for Unity's UnityEngine.GUIStyleState: holds its text colour.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}

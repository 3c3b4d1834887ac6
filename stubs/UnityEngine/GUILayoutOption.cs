// Stands in for Unity's UnityEngine.GUILayoutOption: a layout hint, ignored here.
namespace UnityEngine
{
    public class GUILayoutOption
    {
    }
}

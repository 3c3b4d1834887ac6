// Stands in for Unity's UnityEngine.ExecuteInEditMode: marks a script that the editor also runs; there is no editor here.
namespace UnityEngine
{
    public sealed class ExecuteInEditModeAttribute : System.Attribute
    {
    }
}

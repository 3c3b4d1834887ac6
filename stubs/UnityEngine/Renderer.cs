// Stands in for Unity's UnityEngine.Renderer: holds its material; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }
}

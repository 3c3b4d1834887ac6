// Stands in for Unity's UnityEngine.Renderer: holds its material; nothing is drawn. As in Unity, it is abstract: a
// GameObject gets one of its kinds (MeshRenderer).
namespace UnityEngine
{
    public abstract class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }
}

// Stands in for Unity's UnityEngine.RenderTexture: a render target; nothing renders into it here.
namespace UnityEngine
{
    public class RenderTexture : Object
    {
    }
}

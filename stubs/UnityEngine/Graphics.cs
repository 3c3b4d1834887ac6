// Stands in for Unity's UnityEngine.Graphics: a renderer is not rebuilt, so drawing does nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }
}

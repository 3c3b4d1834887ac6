using UnityEngine;

namespace ni.animation.mesh
{
    // the renderer of an animator, with the alpha and tiling that its shader is given
    public class RendererHolder
    {
        private readonly Renderer myRenderer;
        private float myAlpha = 1f;
        private Vector2 myTiling = new Vector2(1f, 1f);

        public RendererHolder(Renderer renderer)
        {
            myRenderer = renderer;
            myRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        }

        // the collider takes clicks only where the mesh is not transparent
        public bool useAlphaWithCollider { get; set; }

        public void setAlpha(float alpha)
        {
            myAlpha = alpha;
        }

        public void tiling(float scaleX, float scaleY)
        {
            myTiling = new Vector2(scaleX, scaleY);
        }

        public void updateShader()
        {
            myRenderer.sharedMaterial.SetColor("_Color", new Color(1f, 1f, 1f, myAlpha));
            myRenderer.sharedMaterial.SetVector("_MainTex_ST", new Vector4(myTiling.x, myTiling.y, 0f, 0f));
        }
    }
}

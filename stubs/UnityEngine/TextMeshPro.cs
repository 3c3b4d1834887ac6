// Stands in for TextMesh Pro's TMPro.TextMeshPro: a text on a GameObject, with the material of its font; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text { get; set; } = string.Empty;

        public Material fontSharedMaterial { get; } = new Material(Shader.Find("TextMeshPro/Distance Field"));
    }
}

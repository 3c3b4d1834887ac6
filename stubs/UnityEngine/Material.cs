// Stands in for Unity's UnityEngine.Material: holds its shader and its colour properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Color GetColor(string name)
        {
            colors.TryGetValue(name, out var color);
            return color;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }
}

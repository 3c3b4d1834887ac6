// Stands in for Unity's UnityEngine.Material: holds its shader and its colour, vector and float properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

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

        public Vector4 GetVector(string name)
        {
            vectors.TryGetValue(name, out var vector);
            return vector;
        }

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }
}

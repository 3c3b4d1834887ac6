// Stands in for Unity's UnityEngine.Shader: a shader known by its name; nothing is compiled or drawn.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }
}

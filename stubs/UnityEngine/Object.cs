// Stands in for Unity's UnityEngine.Object: the base of everything in a scene, with a name.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public override string ToString() => name;
    }
}

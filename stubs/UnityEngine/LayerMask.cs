// Stands in for Unity's UnityEngine.LayerMask: the layers Unity defines itself; the project defines no other.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(builtIn, layerName);
    }
}

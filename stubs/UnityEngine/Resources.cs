// Stands in for Unity's UnityEngine.Resources: loads a file from Assets/Resources by its path without extension.
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) => Load<TextAsset>(path);

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            string folder = Path.GetDirectoryName(file);
            // Any type but TextAsset gives null in this stub, whereas Unity loads other asset
            // types too.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(folder))
            {
                return null;
            }
            foreach (var found in Directory.GetFiles(folder, Path.GetFileName(file) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(found) == Path.GetFileName(file))
                {
                    return new TextAsset(File.ReadAllText(found)) as T;
                }
            }
            return null;
        }
    }
}

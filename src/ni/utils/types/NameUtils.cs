using System.IO;

namespace ni.utils.types
{
    public static class NameUtils
    {
        // a file name: characters a file name cannot hold become '_'
        public static string Sanitize(string name)
        {
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}

using System.IO;
using UnityEngine;

namespace ni.serialization
{
    // writes a file whose path is relative to the project root
    public class FileWriter
    {
        private readonly string myPath;

        public FileWriter(string path)
        {
            myPath = Path.Combine(Path.GetDirectoryName(Application.dataPath), path);
        }

        public void Write(string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(myPath));
            File.WriteAllText(myPath, text);
        }
    }
}

using System.IO;
using System.Text;
using UnityEngine;

namespace ni.serialization
{
    // a text file by its path from the project root
    public class TextFile
    {
        private readonly string myPath;

        public TextFile(string path)
        {
            myPath = Path.Combine(Path.GetDirectoryName(Application.dataPath), path);
        }

        public bool exists() => File.Exists(myPath);

        public string readAllText(Encoding encoding) => File.ReadAllText(myPath, encoding);
    }
}

// Stands in for Unity's UnityEngine.Application: dataPath is the project's Assets folder and persistentDataPath the
// player's own folder (both settable here, since no editor or player sets them); Quit tells whoever runs the frames.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        public static string persistentDataPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");

        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

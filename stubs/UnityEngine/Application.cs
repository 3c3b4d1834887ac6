// Stands in for Unity's UnityEngine.Application: dataPath is the project's Assets folder (settable here, since no editor sets it).
namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; set; } = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Assets");
    }
}

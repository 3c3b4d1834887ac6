// Stands in for Unity's UnityEngine.Debug: the log goes to standard output; drawing does nothing, no renderer runs here.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        /// <summary>
        /// Unlike Unity, an error prints as a plain log line.
        /// </summary>
        public static void LogError(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}

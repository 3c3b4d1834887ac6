namespace TweenEditor
{
    public class Logger
    {
        private readonly string prefix;

        public Logger(string prefix)
        {
            this.prefix = prefix;
        }

        public void Log(string message)
        {
            UnityEngine.Debug.Log(prefix + message);
        }

        public void log(string message, params object[] args)
        {
            Log(args.Length == 0 ? message : string.Format(message, args));
        }

        // the colour marks the line in the editor's console; standard output has none
        public void log(string color, string message, params object[] args)
        {
            log(message, args);
        }
    }
}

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
    }
}

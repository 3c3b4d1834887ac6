/*
 * Adds the event dispatcher, entity filters, configuration and two loggers as statics. Both logger
 * getters ignore their channel argument, so all callers share one plain logger and one that
 * prefixes "Error: ". PlaySound only writes the sound's name to the Unity log.
 */
using Game.Systems;
using ni.core;
using ni.events;

namespace TweenEditor
{
    public partial class ErrorLog
    {
        public static readonly EventDispatcher Events = new EventDispatcher();

        public static readonly EntityFilters Filters = new EntityFilters();

        private static readonly GameConfig config = new GameConfig();

        private static readonly Logger logger = new Logger("");

        private static readonly Logger errorLogger = new Logger("Error: ");

        public static ErrorManager Exceptions => errorManager;

        public static GameConfig GetConfig() => config;

        public static Logger GetLogger(object channel) => logger;

        public static Logger GetErrorLogger(object channel) => errorLogger;

        public void PlaySound(string name, bool loop, int count)
        {
            UnityEngine.Debug.Log("Sound: " + name);
        }
    }
}

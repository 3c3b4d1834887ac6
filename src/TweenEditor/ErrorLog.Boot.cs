/*
 * Holds shared services as statics, each created once when the class initialises: the error,
 * descriptor and logic managers and the player profile. The build version is read from the
 * assembly's informational version attribute. The logger getters here forward to GetLogger and
 * GetErrorLogger in the class's entities part, which ignore the channel, so every channel gets the
 * same two loggers. The main camera is a static slot that stays null until setMainCamera is
 * called.
 */
using System.Reflection;
using ni.core;
using ni.game.based;
using ni.game.logic;
using UnityEngine;

namespace TweenEditor
{
    public partial class ErrorLog
    {
        public static readonly ErrorManager errorManager = new ErrorManager();

        public static readonly DescriptorsManager descriptorsManager = new DescriptorsManager();

        public static readonly LogicManager logicManager = new LogicManager();

        public static readonly PlayerProfile player = new PlayerProfile();

        public static readonly string buildVersion = typeof(ErrorLog).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        private static Camera myMainCamera;

        public static string getBuildInfo() =>
            "Build " + buildVersion + " (" + typeof(ErrorLog).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>().Configuration + ")";

        public static Logger getLogger(LogChannels channel) => GetLogger(channel);

        public static Logger getErrorLogger(LogChannels channel) => GetErrorLogger(channel);

        public static Logger getLog(CoreLogType type) => GetLogger(type);

        public static Camera getMainCamera() => myMainCamera;

        public static bool hasMainCamera() => myMainCamera != null;

        public static void setMainCamera(Camera camera)
        {
            myMainCamera = camera;
        }
    }
}

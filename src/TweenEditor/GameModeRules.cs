/*
 * Reads named settings from one JSON config file, which is loaded on first access and then kept
 * for later calls.
 */
using ni.serialization;
using ni.utils.str;

namespace TweenEditor
{
    // the build's settings, read from Resources/Common/Config/GameModeRules
    public static class GameModeRules
    {
        private static JsonSerializer mySettings;

        /// <summary>
        /// ??= loads the file once; if the load yields null, it is tried again on the next access.
        /// </summary>
        private static JsonSerializer settings => mySettings ??= JsonSerializer.createFromTextFile(Str.create("Config/GameModeRules"), false);

        public static Str getBootManagerClassName() => settings.getStr("bootManagerClassName");

        /// <summary>
        /// Only this getter checks settings for null, so a missing file reads as false here.
        /// </summary>
        public static bool sendErrors() => settings != null && settings.getBool("sendErrors");

        public static bool isStandalone() => settings.getBool("standalone");

        public static bool isWideScreen() => settings.getBool("wideScreen");

        public static bool isCollectorsEdition() => settings.getBool("collectorsEdition");

        public static bool isDebugMode() => settings.getBool("debugMode");

        public static bool isIOSChina() => settings.getBool("iOSChina");

        /// <summary>
        /// The second argument is the fallback when the key is absent: 1 layer, and 0 for the level
        /// counts.
        /// </summary>
        public static int layerCount() => settings.getInt("layerCount", 1);

        public static int getTutorialLevelsCount() => settings.getInt("tutorialLevelsCount", 0);

        public static int getMainGameLevelsCount() => settings.getInt("mainGameLevelsCount", 0);

        public static Str getConfirmationWindowPath() => settings.getStr("confirmationWindowPath");

        public static Str getLevelFailedWindowAsset() => settings.getStr("levelFailedWindowAsset");

        // each with its "name", and "story" when it keeps the best times
        public static JsonSerializer.Array getGameplayModes() => settings.getArray("gameplayModes");

        /// <summary>
        /// Gives null when the key is missing.
        /// </summary>
        public static string getSetting(string key) => settings.getString(key, null);
    }
}

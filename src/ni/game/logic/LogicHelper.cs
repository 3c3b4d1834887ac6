using TweenEditor;

namespace ni.game.logic
{
    public static class LogicHelper
    {
        private static bool myExtraMode;

        // the tutorials are not in the scripts, so there is nothing to permit
        public static void setTutorialsPermissions()
        {
        }

        public static void setExtraMode(bool extraMode)
        {
            myExtraMode = extraMode;
        }

        public static bool isExtraMode() => myExtraMode;

        // the extra map opens once the main game's levels are passed
        public static bool isExtraModeAvailable() => getFirstNotPassedLevel() > GameModeRules.getMainGameLevelsCount();

        // the world's "<world>_PASSED_LEVELS"; passing a level is not in the scripts
        public static int getFirstNotPassedLevel() => ErrorLog.persistentWorld.getStateInt(ErrorLog.getWorldId().String + "_PASSED_LEVELS") + 1;
    }
}

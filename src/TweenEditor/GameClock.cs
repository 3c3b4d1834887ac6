/*
 * Advances two clocks by the same frame delta. Real time always grows; game time grows only while
 * not paused, and the game delta stays 0 until setPause(false). Update should run once per frame
 * before the deltas are read.
 */
namespace TweenEditor
{
    public static class GameClock
    {
        private static float myGameTime;
        private static float myRealTime;
        private static float myRealDeltaTime;
        private static float myGameDeltaTime;
        private static bool myPaused;

        public static void Update(float deltaTime)
        {
            myRealDeltaTime = deltaTime;
            myRealTime += deltaTime;
            myGameDeltaTime = myPaused ? 0f : deltaTime;
            myGameTime += myGameDeltaTime;
        }

        public static float GetTime(bool gameTime = false) => gameTime ? myGameTime : myRealTime;

        public static float GetGameTime(bool gameTime) => GetTime(gameTime);

        public static float GetRealDeltaTime() => myRealDeltaTime;

        public static float GetGameDeltaTime() => myGameDeltaTime;

        public static void setPause(bool pause)
        {
            myPaused = pause;
        }
    }
}

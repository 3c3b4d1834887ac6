/*
 * Provides the shared instance, exception forwarding to the error manager, and the per-frame
 * update.
 */
using System;
using UnityEngine;

namespace TweenEditor
{
    public partial class ErrorLog
    {
        public static readonly ErrorLog Instance = new ErrorLog();

        public void registerException(Exception exception, string contextMessage)
        {
            errorManager.registerException(exception, contextMessage);
        }

        public static void Update()
        {
            // The clock advances first so that both directors read this frame's deltas; while
            // paused, the logic director gets 0.
            GameClock.Update(Time.deltaTime);
            myUIDispatcher.update();
            myCoreDirector.update(GameClock.GetRealDeltaTime());
            myLogicDirector.update(GameClock.GetGameDeltaTime());
        }
    }
}

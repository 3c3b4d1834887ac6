using System;
using UnityEngine;

namespace TweenEditor
{
    public partial class ErrorLog
    {
        public static readonly ErrorLog Instance = new ErrorLog();

        public void registerException(Exception exception, string contextMessage)
        {
            Debug.Log("Exception " + contextMessage + ": " + exception);
        }

        public static void Update()
        {
            GameClock.Update(Time.deltaTime);
        }
    }
}

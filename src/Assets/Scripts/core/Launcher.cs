/*
 * A startup component that survives scene loads and creates the boot manager. It removes any
 * holder left by an earlier launcher and logs build info. It then adds a component, whose type is
 * resolved by name from GameModeRules, to a fresh holder object parented under itself.
 */
using System;
using UnityEngine;
using TweenEditor;

namespace ni.core
{
    public class Launcher : MonoBehaviour
    {
        private static bool myIsRuntime = true;

        private BaseBootManager myBootManager;

        public static bool isRuntime() => Launcher.myIsRuntime;

        private void Awake()
        {
            GameObject oldBootManagerHolder = GameObject.Find("BOOT_MANAGER_HOLDER");
            if (oldBootManagerHolder != null)
            {
                ni.game.based.BaseObject.destroy(oldBootManagerHolder, 0.0f);
            }

            ErrorLog.getLogger(LogChannels.BUILD_VERSION)?.log(ErrorLog.getBuildInfo(), Array.Empty<object>());
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
         
            ErrorLog.getLogger(LogChannels.BUILD_VERSION)?.log("blue", "Launcher.Awake", Array.Empty<object>());
            GameObject bootManagerHolder = new GameObject("BOOT_MANAGER_HOLDER");
            // Parenting under the launcher gives the holder the same DontDestroyOnLoad lifetime.
            bootManagerHolder.transform.SetParent(this.transform);
            // When Type.GetType returns null for the configured name, an error is logged and
            // getBootManager keeps returning null.
            Type type = Type.GetType(GameModeRules.getBootManagerClassName().String);
         
            if (type == null)
            {
                ErrorLog.getErrorLogger(LogChannels.BUILD_VERSION)?.log("red", "BootManager class cannot be found", Array.Empty<object>());
                return;
            }

            this.myBootManager = (BaseBootManager)bootManagerHolder.AddComponent(type);
        }

        public BaseBootManager getBootManager() => this.myBootManager;
    }
}

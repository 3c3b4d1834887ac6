using System;
using Affect;
using Game.Units;
using Game.Work;
using ni.camera;
using ni.core;
using ni.game.logic;
using taltedex.ai;
using TweenEditor;
using UnityEngine;

namespace taltedex
{
    // the game's start: once the services, the data, the AI, the systems and the player's profile; each frame the clock,
    // the systems and the tweens
    public class TaltedexBootManager : BaseBootManager
    {
        private static DataModel myDataModel;

        private EntitySystem[] mySystems;

        public static DataModel getDataModel() => myDataModel;

        private void Awake()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.gameObject.AddComponent<ColorGrading>();
            CameraUtils.adjustBetween_21x9_And_4x3(camera, 5.4f);
            ErrorLog.setMainCamera(camera);
            gameObject.AddComponent<BuildVersionStats>();
            log("services ready");

            myDataModel = new DataModel();
            myDataModel.loadFromFiles();
            log("data loaded: " + myDataModel.getResourcesOrder().Length + " resources");

            // a boot manager that replaces another finds the trees built
            if (Registry.Lookup(SystemStrings.str_idle) == null)
            {
                TaltedexAI.initAI();
            }
            mySystems = new EntitySystem[]
            {
                new ExecutionSystem(), new PathFollowSystem(), new CameraSwitchSystem(), new NoOpSystem(), new MeshUpdateSystem(), new TransformUpdateSystem()
            };
            log("AI built, " + mySystems.Length + " systems started");

            ErrorLog.player.login(Environment.UserName);
            log("profile loaded: " + ErrorLog.player.getUserData());
        }

        private void Update()
        {
            ErrorLog.Update();
            float deltaTime = GameClock.GetGameDeltaTime();
            foreach (var system in mySystems)
            {
                system.update(deltaTime);
            }
            TweenUtils.update();
        }

        private static void log(string message)
        {
            ErrorLog.getLog(CoreLogType.CORE)?.log("Boot: " + message);
        }
    }
}

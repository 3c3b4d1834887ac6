using System;
using Affect;
using Game.Units;
using Game.Work;
using ni.camera;
using ni.core;
using ni.game.based;
using ni.game.gameresources.events;
using ni.game.logic;
using taltedex.ai;
using TweenEditor;
using UnityEngine;

namespace taltedex
{
    // the game's start: once the services, the data, the AI, the systems and the player's profile; each frame the clock,
    // the clicks, the directors, the systems and the tweens
    public class TaltedexBootManager : BaseBootManager
    {
        private static DataModel myDataModel;

        private EntitySystem[] mySystems;

        public static DataModel getDataModel() => myDataModel;

        private void Awake()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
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

            listenEvents<ActionEvent>(onAction);
        }

        // the level's flow: REPLAY_LEVEL loads the current level again, GOTO_MAP leaves it
        private void onAction(ActionEvent evt)
        {
            var level = LevelObject.getLevelObject();
            if (evt.name == "REPLAY_LEVEL" && level != null)
            {
                LevelObject.loadLevel(level.getLevelNum(), level.GetType());
            }
            else if (evt.name == "GOTO_MAP")
            {
                LevelObject.unloadLevel();
                GameClock.setPause(false);
            }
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

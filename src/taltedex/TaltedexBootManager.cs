using System;
using Affect;
using Game.Units;
using Game.Work;
using ni.camera;
using ni.controllers;
using ni.core;
using ni.game.based;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.actions;
using ni.ui;
using taltedex.ai;
using taltedex.logic.actions;
using taltedex.ui;
using TweenEditor;
using UnityEngine;

namespace taltedex
{
    // the game's start: once the services, the data, the AI, the systems, the player's profile and the main menu; each
    // frame the camera and the windows follow a new screen size, then the clock, the clicks, the directors, the systems
    // and the tweens
    public class TaltedexBootManager : BaseBootManager
    {
        /// <summary>
        /// Half the view height in world units given to the camera fit, 10.8 units in all.
        /// </summary>
        private const float cameraHalfHeight = 5.4f;

        private static DataModel myDataModel;

        private EntitySystem[] mySystems;
        private MainMenuWindow myMainMenu;
        private MapWindow myMap;
        /// <summary>
        /// The last size seen; Update refits the camera only when it differs.
        /// </summary>
        private int myScreenWidth;
        private int myScreenHeight;

        public static DataModel getDataModel() => myDataModel;

        // no fireworks are started in the scripts
        public static void stopAndHideFireworks()
        {
        }

        // the levels of the world's buildings, "<world>_<name>_LEVEL" each
        public static int getSumOfBuildingLevels()
        {
            var sum = 0;
            foreach (var descriptor in ErrorLog.descriptorsManager.getDescriptors())
            {
                // World w1 and a building named farm read the state w1_farm_LEVEL.
                sum += ErrorLog.persistentWorld.getStateInt(ErrorLog.getWorldId().String + "_" + descriptor.getName().String + "_LEVEL");
            }
            return sum;
        }

        private void Awake()
        {
            myScreenWidth = Screen.width;
            myScreenHeight = Screen.height;
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.gameObject.AddComponent<ColorGrading>();
            CameraUtils.adjustBetween_21x9_And_4x3(camera, cameraHalfHeight);
            ErrorLog.setMainCamera(camera);
            gameObject.AddComponent<BuildVersionStats>();
            log("services ready");

            // The data is loaded before the AI and before any level, since onLoaded and
            // getTriggers read it.
            myDataModel = new DataModel();
            myDataModel.loadFromFiles();
            log("data loaded: " + myDataModel.getResourcesOrder().Length + " resources");

            // a boot manager that replaces another finds the trees built
            if (Registry.Lookup(SystemStrings.str_idle) == null)
            {
                TaltedexAI.initAI();
            }
            // This order is the order in which Update steps the systems each frame.
            mySystems = new EntitySystem[]
            {
                new ExecutionSystem(), new PathFollowSystem(), new CameraSwitchSystem(), new NoOpSystem(), new MeshUpdateSystem(), new TransformUpdateSystem()
            };
            log("AI built, " + mySystems.Length + " systems started");

            // The operating system's user name is the profile's login.
            ErrorLog.player.login(Environment.UserName);
            log("profile loaded: " + ErrorLog.player.getUserData());

            ActionBase.registerAction(nameof(OpenFailedMenuAction), new OpenFailedMenuAction());
            listenEvents<ActionEvent>(onAction);
            // A level starting to load closes the main menu and the map.
            listenEvents<LevelPreLoadEvent>(evt => closeWindows());
            addDestroyHandler(closeWindows);
            openMainMenu();
        }

        private void openMainMenu()
        {
            myMainMenu = ErrorLog.windowMgr.openWindow<MainMenuWindow>(TaltedexStrings.str_MainMenuPath, WindowType.System, null, false);
            log("main menu opened");
        }

        private void closeWindows()
        {
            // Either window may never have been opened.
            myMainMenu?.destroy();
            myMap?.destroy();
        }

        // the game's flow: REPLAY_LEVEL loads the current level again, GOTO_MAP leaves it for the map, the main menu's
        // play goes to the map and the map's back to the main menu
        private void onAction(ActionEvent evt)
        {
            // REPLAY_LEVEL with no loaded level does nothing; a reload keeps the level's own type.
            var level = LevelObject.getLevelObject();
            if (evt.name == "REPLAY_LEVEL" && level != null)
            {
                LevelObject.loadLevel(level.getLevelNum(), level.GetType());
            }
            else if (evt.name == "GOTO_MAP" || evt.name == "GOTO_MAP_FROM_LOBBY" || evt.name == "GOTO_EXTRA_MAP_FROM_LOBBY")
            {
                LevelObject.unloadLevel();
                // Leaving for the map never leaves the game clock paused.
                GameClock.setPause(false);
                // The open menu or map is closed first, so only one stays and myMap holds the new
                // one.
                closeWindows();
                myMap = ErrorLog.windowMgr.openWindow<MapWindow>(TaltedexStrings.str_MapPath, WindowType.System, null, false);
                log("map opened");
            }
            else if (evt.name == "GOTO_LOBBY")
            {
                closeWindows();
                openMainMenu();
            }
        }

        private void Update()
        {
            // Only on a change are the camera refit and ScreenSizeChangedEvent fired, once per
            // change.
            if (Screen.width != myScreenWidth || Screen.height != myScreenHeight)
            {
                myScreenWidth = Screen.width;
                myScreenHeight = Screen.height;
                CameraUtils.adjustBetween_21x9_And_4x3(ErrorLog.getMainCamera(), cameraHalfHeight);
                ErrorLog.Events.fireEvent(new ScreenSizeChangedEvent());
            }
            ErrorLog.Update();
            // Read once, so every system steps by the same game time this frame.
            float deltaTime = GameClock.GetGameDeltaTime();
            foreach (var system in mySystems)
            {
                system.update(deltaTime);
            }
            // Tweens advance after the systems.
            TweenUtils.update();
        }

        private static void log(string message)
        {
            // Without a CORE log nothing is written.
            ErrorLog.getLog(CoreLogType.CORE)?.log("Boot: " + message);
        }
    }
}

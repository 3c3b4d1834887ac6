/*
 * Exercises start-up and the engine-facing helpers through the same static entry points the game
 * uses: a launcher boots the game, frames are pumped by hand with FrameLoop.RunFrame, the data
 * model loads configuration from Application.dataPath, and camera utilities are driven by
 * assigning Screen sizes directly. Every test reads or writes shared global state such as the data
 * path, persistent path, screen size, main camera or live entities. xUnit builds a new instance
 * per test, so the constructor points the data path at the source tree before each one. The tests
 * that change screen size, persistent path or listeners put them back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using Game.Work;
using ni.camera;
using ni.camera.effects;
using ni.core;
using ni.events;
using ni.game.based;
using ni.game.logic;
using ni.tween.ease;
using ni.utils.str;
using taltedex;
using taltedex.ui;
using TweenEditor;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Tests in this collection run one at a time because they share static game state such as
    /// Application.dataPath, Screen.width and the ErrorLog singletons, and parallel runs would see
    /// each other's values.
    /// </summary>
    [CollectionDefinition("boot", DisableParallelization = true)]
    public class BootCollection
    {
    }

    [Collection("boot")]
    public class BootTests
    {
        /// <summary>
        /// Minimal concrete effect for watching the base class's material life cycle: it picks its
        /// shader in updateOnAwake and writes one color in updateShader. Material exposes the
        /// base's _material field so the test can tell when it is created and destroyed.
        /// </summary>
        private class TintEffect : BaseCameraEffect
        {
            public Material Material => _material;

            public override void updateOnAwake()
            {
                shader = Shader.Find("Hidden/Tint");
            }

            public override void updateShader()
            {
                material.SetColor("_Tint", Color.white);
            }
        }

        /// <summary>
        /// Walks up from the test binary directory until it finds a folder holding src/Assets, then
        /// points Application.dataPath there so the configuration files load wherever the build
        /// output lives. If no ancestor has that folder, GetDirectoryName reaches null at the root
        /// and Path.Combine throws, failing every test in the class.
        /// </summary>
        public BootTests()
        {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Application.dataPath = Path.Combine(dir, "src", "Assets");
        }

        /// <summary>
        /// Str.create is expected to return one shared instance per text, and the Assert.Same
        /// checks on names and strings depend on that.
        /// </summary>
        private static Str S(string text) => Str.create(text);

        [Fact]
        public void LauncherBootsTheGameAndFramesAdvanceClockSystemsAndTweens()
        {
            // Destroy entities left by earlier tests so the frame loop below only updates what
            // this test creates.
            foreach (var entity in Entity.live.ToArray())
            {
                entity.destroy();
            }
            bool profileLoaded = false;
            // The listener must exist before the launcher does, because adding the component runs
            // the boot synchronously and the profile event has already fired when the assertions
            // run.
            var listener = ErrorLog.Events.registerListener<ProfileLoadedEvent>(evt => profileLoaded = true);
            var launcher = new GameObject("Launcher").AddComponent<Launcher>();
            try
            {
                // Boot leaves one game-specific boot manager on the holder object, loads the data
                // model, registers the idle state, logs the player in, adds color grading to the
                // main camera and opens exactly one main menu.
                var bootManager = launcher.getBootManager();
                Assert.IsType<TaltedexBootManager>(bootManager);
                Assert.Same(bootManager, GameObject.Find("BOOT_MANAGER_HOLDER").GetComponent<BaseBootManager>());
                Assert.Equal(S("wood"), TaltedexBootManager.getDataModel().getResourceByOrder(0));
                Assert.NotNull(Affect.Registry.Lookup(SystemStrings.str_idle));
                Assert.True(profileLoaded && ErrorLog.player.isLoggedIn());
                Assert.NotNull(ErrorLog.getMainCamera().GetComponent<ColorGrading>());
                Assert.Single(UnityEngine.Object.FindObjectsOfType<MainMenuWindow>());

                // The crate's position component gets a BaseObject owner, and X is set only on the
                // component, so the frames below show a system copying it to the owner's
                // transform.
                float value = 0f;
                var position = new Entity("crate").attach(new BehaviorTree.Composites.PositionComponent());
                position.SetOwner(BaseObject.createObject<BaseObject>("crate"));
                position.X = 3f;
                var tween = new FloatTween(1f, 0f, 10f, LinearEase.EaseNone, v => value = (float)v, false);
                tween.play();
                TweenUtils.addTween(tween);
                // Five frames of 0.1 s must advance GameClock by 0.5 s, drive the tween's setter
                // to 5 and, through the GUI pass, draw the build label.
                float start = GameClock.GetTime();
                for (int i = 0; i < 5; i++)
                {
                    FrameLoop.RunFrame(0.1f);
                }
                Assert.Equal(0.5f, GameClock.GetTime() - start, 3);
                Assert.Equal(5f, value, 3);
                Assert.Equal(3f, position.GetOwner().transform.position.x);
                Assert.Contains("Build: " + ErrorLog.buildVersion, GUI.labels);

                // a second start replaces the first boot manager
                var second = new GameObject("Launcher").AddComponent<Launcher>();
                // Unity's overloaded equality reports a destroyed object as null, so this shows
                // the second launcher destroyed the first boot manager. Only one main menu
                // remains, and it goes away with the second launcher.
                Assert.True(bootManager == null);
                Assert.Single(UnityEngine.Object.FindObjectsOfType<MainMenuWindow>());
                UnityEngine.Object.Destroy(second.gameObject);
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<MainMenuWindow>());
            }
            finally
            {
                // Unlisten and destroy even on failure so later tests do not see this boot's
                // listener or objects.
                listener.unlisten();
                UnityEngine.Object.Destroy(launcher.gameObject);
            }
        }

        /// <summary>
        /// Loads a fresh DataModel from the files found through Application.dataPath and checks its
        /// lookups against the configured values.
        /// </summary>
        [Fact]
        public void DataModelAnswersTheShippedConfiguration()
        {
            var model = new DataModel();
            model.loadFromFiles();

            Assert.Equal(new[] { S("wood"), S("stone"), S("food") }, model.getResourcesOrder());
            Assert.Equal(1, model.getResourceOrder(S("stone")));
            // Orders run 0 to 2 for wood, stone and food, so index 3 is past the end and yields
            // null rather than throwing.
            Assert.Null(model.getResourceByOrder(3));
            Assert.Same(S("food"), model.getResource(S("food")).getName());

            var worker = ErrorLog.descriptorsManager.getDescriptor(S("worker"));
            Assert.Equal("Resources/Common/Config/descriptors/units", model.getGameObjectDescriptorFileName(worker));
            Assert.Equal("Resources/Common/Config/descriptors/buildings", model.getGameObjectDescriptorFileName(ErrorLog.descriptorsManager.getDescriptor(S("sawmill"))));
            // Units and buildings map to their own descriptor files, and a descriptor with nothing
            // set falls back to an empty file name.
            Assert.Equal(string.Empty, model.getGameObjectDescriptorFileName(new GameObjectDescriptor()));
            Assert.Equal(5f, ErrorLog.logicManager.getVariable(S("planksGoal")).getValue());

            var level = model.getLevelData(1);
            Assert.Equal(120, level.ThreeStarsLevelTime);
            Assert.Equal(5f, level.getVariable(S("planks")).getValue());
            Assert.Equal(("rain", "fall", 1.5f, 300f, 12f), (level.Weather, level.WeatherSequence, level.WeatherStartSizeY, level.WeatherIntensity, level.WeatherSpeed));
            Assert.True(level.IsLightning && level.IsDarkness);
            Assert.Equal(0.5f, level.DarknessAlpha);
            // Level 2 defines no weather, so Weather is null. Level 7 still carries its own
            // three-star time of 100, against 120 for level 1.
            Assert.Null(model.getLevelData(2).Weather);
            Assert.Equal(100, model.getLevelData(7).ThreeStarsLevelTime);

            Assert.Same(S("Click the worker"), model.getLevelStrings(1).getValue(S("hint")));
            Assert.Same(S("The quarry"), model.getLevelStrings(2).getValue(S("title")));
            Assert.Null(model.getLevelStrings(7).getValue(S("title")));

            Assert.Equal("The sawmill needs planks.", model.getLevelDialogs(1).Single().getText());
            // A level without dialogs yields null, not an empty list.
            Assert.Null(model.getLevelDialogs(2));
            Assert.Equal(new[] { "levelTask.planks", "weather.stop", "weather.stopLightning" }, model.getLevelTriggers(1).Select(t => t.getAction()));
        }

        /// <summary>
        /// unSerialize reads the action before resolving the variable. When the variable is
        /// unknown, the exception carries its name and the action is already stored on the trigger.
        /// </summary>
        [Fact]
        public void TriggerOfAnUnknownVariableIsRefused()
        {
            var json = new ni.serialization.JsonSerializer();
            json.add("action", "levelTask.stones");
            json.add("variable", "noSuchVariable");
            var trigger = new Trigger(ErrorLog.logicManager, false);
            var error = Assert.Throws<LogicManager.VariableNotFoundException>(() => trigger.unSerialize(json));
            Assert.Equal("noSuchVariable", error.myVarName);
            Assert.Equal("levelTask.stones", trigger.getAction());
        }

        /// <summary>
        /// Points Application.persistentDataPath at a unique temporary folder so the mail files
        /// written under ErrorMails can be counted without touching the real player folder. The
        /// original path is restored and the folder deleted afterwards.
        /// </summary>
        [Fact]
        public void ErrorManagerMailsEachNewExceptionOnce()
        {
            string folder = Path.Combine(Path.GetTempPath(), "mails-" + Guid.NewGuid().ToString("N"));
            string mails = Path.Combine(folder, "ErrorMails");
            string playerFolder = Application.persistentDataPath;
            Application.persistentDataPath = folder;
            try
            {
                var errors = new ErrorManager();
                // The same exception type and message reported twice, once through
                // registerException and once through addException with extra text, must produce a
                // single mail file.
                errors.registerException(new InvalidOperationException("no spot"));
                errors.addException(new InvalidOperationException("no spot"), "again", "fix the level");
                Assert.Single(Directory.GetFiles(mails));
                Assert.Matches("To: developers@taltedex.local(.|\n)*Level=3D-1=0Ano spot", File.ReadAllText(Directory.GetFiles(mails)[0]));

                // The global ErrorLog uses its own error manager, which writes into the same
                // redirected folder and adds a second file.
                ErrorLog.Instance.registerException(new ArgumentException("bad row"), "");
                Assert.Equal(2, Directory.GetFiles(mails).Length);
                Assert.Contains(ErrorLog.errorManager.getAllExceptions(), e => e.Message == "bad row");

                // clearExceptions empties only the list of new exceptions, while getAllExceptions
                // keeps both entries.
                Assert.Equal(2, errors.getNewExceptions().Count);
                errors.clearExceptions();
                Assert.Empty(errors.getNewExceptions());
                Assert.Equal(2, errors.getAllExceptions().Count);
            }
            finally
            {
                Application.persistentDataPath = playerFolder;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Drives CameraUtils by setting Screen sizes directly. Each aspect case below starts from
        /// a base size of 5.4.
        /// </summary>
        [Fact]
        public void CameraUtilsFitAspectsClampToThePlayFieldAndZoom()
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            try
            {
                // A 1:1 screen is narrower than 4:3, so the orthographic size grows to 5.4 × 4/3 =
                // 7.2, and the projection's m11 of (4/3)/7.2 works out to 1/5.4.
                Screen.width = 1000;
                Screen.height = 1000;
                CameraUtils.adjustBetween_21x9_And_4x3(camera, 5.4f);
                Assert.Equal(7.2f, camera.orthographicSize, 4);
                Assert.Equal(4f / 3f / 7.2f, camera.projectionMatrix.m11, 4);

                // A 3:1 screen is wider than 21:9, so the size stays 5.4 and m00 reduces to 1 /
                // (5.4 × ASPECT_21_BY_9). The horizontal extent is held at the 21:9 width.
                Screen.width = 3000;
                CameraUtils.adjustBetween_21x9_And_4x3(camera, 5.4f);
                Assert.Equal(5.4f, camera.orthographicSize);
                Assert.Equal(1f / (5.4f * 3f) * (3f / CameraUtils.ASPECT_21_BY_9), camera.projectionMatrix.m00, 4);

                // At 16:9, inside the range, m00 is the plain 1 / (5.4 × 1920/1080), and the
                // screen does not count as 4:3 or narrower.
                Screen.width = 1920;
                Screen.height = 1080;
                CameraUtils.adjustBetween_21x9_And_4x3(camera, 5.4f);
                Assert.Equal(1f / (5.4f * 1920f / 1080f), camera.projectionMatrix.m00, 4);
                Assert.False(CameraUtils.isCurrentAspect_4x3_OrLess());

                // With the main camera set, the field limits come out at ±9.6 by ±5.4. Clamping X
                // with a margin of 2 stops one unit inside the 9.6 edge at 8.6 and leaves 3
                // untouched, while Y clamps to ±9.
                ErrorLog.setMainCamera(camera);
                camera.orthographicSize = 10f;
                camera.ResetProjectionMatrix();
                Assert.Equal((-9.6f, 9.6f, -5.4f, 5.4f), (CameraUtils.getMinX(), CameraUtils.getMaxX(), CameraUtils.getMinY(), CameraUtils.getMaxY()));
                Assert.Equal(8.6f, CameraUtils.getClampedX(9f, 2f), 4);
                Assert.Equal(-8.6f, CameraUtils.getClampedX(-9.5f, 2f), 4);
                Assert.Equal(3f, CameraUtils.getClampedX(3f, 2f));
                Assert.Equal(9f, CameraUtils.getClampedY(9.5f, 2f), 4);
                Assert.Equal(-9f, CameraUtils.getClampedY(-9.5f, 2f), 4);

                // On a 1920×1080 screen, the points (960, 0) and (0, 540) map to viewport 0.5 on
                // each axis. The bounds take per-axis minimum and maximum, and z spans the
                // camera's default near and far planes of 0.3 and 1000.
                var bounds = CameraUtils.getViewportBounds(camera, new Vector3(960f, 0f), new Vector3(0f, 540f));
                Assert.Equal((new Vector3(0f, 0f, 0.3f), new Vector3(0.5f, 0.5f, 1000f)), (bounds.min, bounds.max));

                // Water is Unity's built-in layer 4, so excluding it clears bit 4 of the all-ones
                // mask, and toggling sets it again, giving -1.
                CameraUtils.excludeLayer(camera, "Water");
                Assert.Equal(~(1 << 4), camera.cullingMask);
                CameraUtils.toggleLayer(camera, "Water");
                Assert.Equal(-1, camera.cullingMask);

                // Zooming keeps the given point fixed on screen: new position = point + (old
                // position − point) × new size / old size, e.g. (10, 4) + (−10, −4) × 5/10 = (5,
                // 2).
                camera.transform.position = new Vector3(0f, 0f, -10f);
                CameraUtils.zoomOrthoCameraByPoint(camera, new Vector3(10f, 4f, 0f), 5f);
                Assert.Equal((5f, new Vector3(5f, 2f, -10f)), (camera.orthographicSize, camera.transform.position));
                // An amount of 20 leaves the size at 1, and the same rule gives (0, 2) + (5, 0) ×
                // 1/5 = (1, 2).
                CameraUtils.zoomOrthoCameraByPoint(camera, new Vector3(0f, 2f, 0f), 20f);
                Assert.Equal((1f, new Vector3(1f, 2f, -10f)), (camera.orthographicSize, camera.transform.position));
                // With the size at 1, a further zoom of 0.5 toward (9, 9) leaves the position
                // unchanged.
                CameraUtils.zoomOrthoCameraByPoint(camera, new Vector3(9f, 9f, 0f), 0.5f);
                Assert.Equal(new Vector3(1f, 2f, -10f), camera.transform.position);

                // Saturation is written to and read from the main camera's ColorGrading, stored as
                // the y component of hsvShift.
                var grading = camera.gameObject.AddComponent<ColorGrading>();
                CameraUtils.setMainCameraSaturation(0.25f);
                Assert.Equal(0.25f, CameraUtils.getMainCameraSaturation());
                Assert.Equal(0.25f, grading.hsvShift.y);
            }
            finally
            {
                // Put the screen back to 1920×1080 so later tests start from the same size.
                Screen.width = 1920;
                Screen.height = 1080;
                UnityEngine.Object.Destroy(camera.gameObject);
            }
        }

        [Fact]
        public void CameraEffectMakesItsMaterialWhenStartedAndDestroysItWithItself()
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            var effect = camera.gameObject.AddComponent<TintEffect>();
            Assert.Null(effect.Material);
            // No material exists right after AddComponent. The first frame creates it from the
            // shader chosen in updateOnAwake and applies updateShader.
            FrameLoop.RunFrame(0f);
            var material = effect.Material;
            Assert.Equal("Hidden/Tint", material.shader.name);
            Assert.Equal(Color.white, material.GetColor("_Tint"));
            // Rendering reuses the existing material instead of building a new one.
            effect.OnRenderImage(new RenderTexture(), new RenderTexture());
            Assert.Same(material, effect.Material);

            UnityEngine.Object.Destroy(camera.gameObject);
            // Destroying the camera's GameObject also destroys the effect and its material, and
            // Unity's equality reports both as null.
            Assert.True(material == null && effect == null);
        }
    }
}

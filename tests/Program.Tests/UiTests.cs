/*
 * Drives the game's lobby, map, village HUD and level-failure flow through a booted
 * TaltedexBootManager, using clicks at fixed positions and then checking windows, texts, saved
 * state and the action names raised through ErrorLog.Events. The constructor points
 * Application.dataPath at the project's real assets and persistentDataPath at a fresh temporary
 * folder, boots the game in newbie mode and starts recording ActionEvent names. Dispose tears all
 * of that down after every test, because open windows, clock pause, extra mode and the loaded
 * level are shared static state. The collection attribute keeps these tests from running beside
 * any other test of the "level" collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Work;
using ni.animation.mesh;
using ni.core;
using ni.events;
using ni.game.based;
using ni.game.based.text;
using ni.game.based.ui;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.game.tutorial;
using ni.serialization;
using ni.ui;
using ni.utils.str;
using taltedex;
using taltedex.ui;
using TweenEditor;
using UnityEngine;
using Xunit;
using static Program.Tests.LevelTests;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    [Collection("level")]
    public class UiTests : IDisposable
    {
        private readonly TaltedexBootManager boot;
        /// <summary>
        /// Holds the names of all ActionEvents raised since construction; tests compare it with the
        /// exact action sequence, so each test starts from an empty list.
        /// </summary>
        private readonly List<string> actions = new List<string>();
        /// <summary>
        /// Handle that stops the recording in Dispose.
        /// </summary>
        private readonly IListenerHolder listener;

        public UiTests()
        {
            // Walks up from the test binary's folder until one holds src/Assets; the tests must
            // run beneath such a folder, because at the file-system root GetDirectoryName returns
            // null and Path.Combine then throws.
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Application.dataPath = Path.Combine(dir, "src", "Assets");
            // A GUID-named folder per test keeps each test's saved player file apart; Dispose
            // deletes it.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid());
            // The mode is set before booting so the main menu opens showing Newbie.
            ErrorLog.setGameplayMode(TaltedexStrings.str_newbie, false);
            boot = new GameObject("Boot").AddComponent<TaltedexBootManager>();
            listener = ErrorLog.Events.registerListener<ActionEvent>(evt => actions.Add(evt.name));
            // One frame lets the boot manager open the main menu that the tests look up straight
            // away.
            Frames(1);
        }

        public void Dispose()
        {
            // Each step undoes state a test may leave behind: a loaded level, a paused clock,
            // extra mode, the listener, open windows, the camera and boot object, and finally the
            // saved files.
            LevelObject.unloadLevel();
            GameClock.setPause(false);
            LogicHelper.setExtraMode(false);
            listener.unlisten();
            foreach (var window in Object.FindObjectsOfType<UIWindowBase>())
            {
                window.destroy();
            }
            Object.Destroy(ErrorLog.getMainCamera().gameObject);
            Object.Destroy(boot.gameObject);
            if (Directory.Exists(Application.persistentDataPath))
            {
                Directory.Delete(Application.persistentDataPath, true);
            }
        }

        /// <summary>
        /// SingleOrDefault gives null when no such window is open and throws when more than one is,
        /// so a duplicate window fails the test.
        /// </summary>
        private static T Window<T>() where T : UIWindowBase => Object.FindObjectsOfType<T>().SingleOrDefault();

        private static string Text(BaseObject window, string name) => window.getChildByName<TextObjectTMP>(name).getTextMesh().text;

        /// <summary>
        /// Popup texts sit in an NITextContainer child, one level deeper than window texts.
        /// </summary>
        private static string Holder(BaseObject popup, string name) => popup.getChildByName<NITextContainer>(name).Text.getTextMesh().text;

        private static string Mode() => ErrorLog.getGameplayMode().String;

        /// <summary>
        /// The save file is named after the player's user data plus .json, inside the temporary
        /// persistentDataPath.
        /// </summary>
        private static string Saved() => File.ReadAllText(Path.Combine(Application.persistentDataPath, ErrorLog.player.getUserData() + ".json"));

        private static LobbyInfoPopup Tooltip() => Object.FindObjectsOfType<LobbyInfoPopup>().SingleOrDefault();

        [Fact]
        public void MainMenuGreetsThePlayerAndItsButtonsStepAndPickTheGameplayMode()
        {
            var menu = Window<MainMenuWindow>();
            Assert.Equal("Hello, <color=#16CDEA>" + ErrorLog.player.getUserData(), Text(menu, "UserName"));
            Assert.Equal("Newbie", Text(menu, "GameplayModeText"));
            int changes = 0;
            var changed = ErrorLog.Events.registerListener<GameplayModeChangedEvent>(evt => changes++);
            try
            {
                // The right button steps newbie→expert; two left steps go expert→newbie→relax, and
                // one right step wraps relax→newbie, so the modes cycle newbie, expert, relax and
                // each step raises one change event, four in all.
                Click(3f, -2.2f);
                Assert.Equal(("expert", "Expert"), (Mode(), Text(menu, "GameplayModeText")));
                Click(-3f, -2.2f);
                Click(-3f, -2.2f);
                Assert.Equal(("relax", "Relax"), (Mode(), Text(menu, "GameplayModeText")));
                Click(3f, -2.2f);
                Assert.Equal(("newbie", 4), (Mode(), changes));

                // a mode picked directly locks the mode buttons
                Click(0f, -4f);
                Assert.Equal(("expert", "Expert"), (Mode(), Text(menu, "GameplayModeText")));
                Click(4f, -4f);
                Assert.Equal("expert", Mode());

                // a locked mode button has no tooltip
                Frames(30);
                // == is used instead of Assert.Null because Unity's overloaded operator also
                // treats a destroyed object as null.
                Assert.True(Tooltip() == null);
            }
            finally
            {
                changed.unlisten();
            }
        }

        [Fact]
        public void MainMenuShowsTooltipsAndGreetsThePlayerWhoSignsIn()
        {
            // The tooltip appears only after frames have passed, so ten run before its title is
            // read.
            Click(0f, -2.2f);
            Frames(10);
            Assert.Equal("Newbie: plenty of time for every level", Holder(Tooltip(), "myTitleHolder"));
            // The extra-map button is still locked here, so the click shows the tooltip telling
            // how to open it, and extra mode stays off.
            Click(0f, -0.5f);
            Frames(10);
            Assert.True(Tooltip() != null);
            Assert.Equal("Pass the campaign to open the collector's map", Holder(Tooltip(), "myTitleHolder"));
            Assert.False(LogicHelper.isExtraMode());

            // the mouse leaves: the tooltip hides after its timeout
            Click(-6f, 2f);
            Frames(20);
            Assert.True(Tooltip() == null);

            // Signing in updates the greeting at once, without a frame, and the mode buttons keep
            // working afterwards.
            ErrorLog.player.login("ann");
            Assert.Equal("Hello, <color=#16CDEA>ann", Text(Window<MainMenuWindow>(), "UserName"));
            Click(3f, -2.2f);
            Assert.Equal("expert", Mode());
        }

        /// <summary>
        /// Joins title, descriptor and best time with "/", so an empty part shows as an empty field
        /// such as "title//"; without a popup argument exactly one MapInfoPopup must exist, or
        /// Single throws.
        /// </summary>
        private static string PopupTexts(MapInfoPopup popup = null) => string.Join("/", new[] { "myTitleHolder", "myDescriptorHolder", "myBestTime" }.Select(name => Holder(popup ?? Object.FindObjectsOfType<MapInfoPopup>().Single(), name)));

        [Fact]
        public void PlayOpensTheMapWhoseLevelsTellTheirTextsAndLoadWhenOpenAndBackGoesToTheMainMenu()
        {
            // A best time of 65000 reads as 01:05, that is 65 seconds stored in milliseconds; with
            // two plays the popup reads "Played 2 times".
            ErrorLog.persistentWorld.setState("newbie_PLAY_TIMES_LEVEL_1", 2);
            ErrorLog.persistentWorld.setState("newbie_BEST_TIME_LEVEL_1", 65000);
            Click(0f, 1.5f);
            Assert.Equal(new[] { "GOTO_MAP_FROM_LOBBY" }, actions);
            Assert.Null(Window<MainMenuWindow>());
            Window<MapWindow>().getChildByName<NIButtonMesh>("LevelButton1").hover(true);
            Frames(10);
            Assert.Equal("Level " + EELevelObject.getLevelTitle(1) + "/Played 2 times/Best time: 01:05", PopupTexts());

            // a locked level tells it and loads nothing
            Click(-4.5f, 2f);
            Frames(10);
            Assert.Equal("Level " + EELevelObject.getLevelTitle(2) + "//", PopupTexts());
            Assert.Null(LevelObject.getLevelObject());

            // Back on the map returns to the lobby; playing again and picking level 1 loads it and
            // swaps the map for the village HUD.
            Click(-8.5f, -4.6f);
            Assert.Null(Window<MapWindow>());
            Click(0f, 1.5f);
            Click(-7.5f, 2f);
            Assert.Equal(1, LevelObject.getLevelObject().getLevelNum());
            Assert.Null(Window<MapWindow>());
            Assert.NotNull(Window<OlympicVillageUIWindow>());

            // the level's map button
            Click(-8.5f, -4.6f);
            Assert.Null(LevelObject.getLevelObject());
            Assert.NotNull(Window<MapWindow>());
        }

        [Fact]
        public void OpenedExtraMapIsShownOnceBehindAFogThenItsButtonGoesToTheExtraMap()
        {
            // Marking every main level passed opens the extra map; setting the mode again with
            // true then shows the unlocking: a fog screen and an any-click window, with the fog
            // sprite itself still hidden.
            ErrorLog.persistentWorld.setState("newbie_PASSED_LEVELS", GameModeRules.getMainGameLevelsCount());
            ErrorLog.setGameplayMode(TaltedexStrings.str_newbie, true);
            var fog = Window<FogScreen>();
            var locker = Window<MainMenuWindow>().getChildByName<MeshAnimatorObject>("PlayButtonExtraLocker");
            Assert.NotNull(Window<AnyClickWindow>());
            Assert.False(fog.getChildByName<BaseObject>("FogSprite")._sys_gameObject.activeSelf);

            // Any click closes the any-click window and sets the shown flag, which is written to
            // the player file at once.
            Click(-6f, 2f);
            Assert.Null(Window<AnyClickWindow>());
            Assert.True(ErrorLog.player.getBool("newbie_EXTRA_UNLOCKING_SHOWN"));
            Assert.Contains("\"newbie_EXTRA_UNLOCKING_SHOWN\": true", Saved());

            // the fog takes the clicks until the locker has faded
            Click(0f, -0.5f);
            Assert.Empty(actions);
            // The fog has to be gone within these 200 frames, with the locker hidden along with
            // it; only then does the extra button respond.
            Frames(200, () => fog == null);
            Assert.True(fog == null);
            Assert.False(locker._sys_gameObject.activeSelf);

            Click(0f, -0.5f);
            Assert.Equal(new[] { "GOTO_EXTRA_MAP_FROM_LOBBY" }, actions);
            Assert.True(LogicHelper.isExtraMode());
            Window<MapWindow>().getChildByName<NIButtonMesh>("LevelButton1").hover(true);
            Frames(10);
            // Extra levels are numbered after the main ones: with N main levels the first button
            // on the extra map is level N + 1, never played, so 0 times and 00:00.
            Assert.Equal("Level " + EELevelObject.getLevelTitle(GameModeRules.getMainGameLevelsCount() + 1) + "/Played 0 times/Best time: 00:00", PopupTexts());

            // shown once
            ErrorLog.setGameplayMode(TaltedexStrings.str_newbie, true);
            // The stored flag keeps the any-click window closed and the locker hidden when the
            // mode is set again.
            Assert.Null(Window<AnyClickWindow>());
            Assert.False(locker._sys_gameObject.activeSelf);
        }

        [Fact]
        public void ExitAsksFirstAndOptionsOpenAndClose()
        {
            bool quit = false;
            Action onQuit = () => quit = true;
            // Application.quitting is hooked to see whether Yes really quits; the handler is
            // removed in finally so later tests are not affected.
            Application.quitting += onQuit;
            try
            {
                Click(8.5f, 4.6f);
                var confirmation = Window<ConfirmationWindowMesh>();
                Assert.Equal(("Exit the game?", "Yes", "No"), (Text(confirmation, "FirstText"), Text(confirmation, "ActionButtonText"), Text(confirmation, "CancelButtonText")));
                Assert.NotNull(Window<FogScreen>());
                // On the confirmation the action button sits at (-1.5, -1) and cancel at (1.5,
                // -1); No closes the window and its fog without quitting.
                Click(1.5f, -1f);
                Assert.Null(Window<ConfirmationWindowMesh>());
                Assert.Null(Window<FogScreen>());
                Assert.False(quit);

                Click(8.5f, -4.6f);
                Assert.NotNull(Window<OptionsWindow>());
                Click(3f, 2f);
                Assert.Null(Window<OptionsWindow>());

                Click(8.5f, 4.6f);
                Click(-1.5f, -1f);
                Assert.True(quit);
            }
            finally
            {
                Application.quitting -= onQuit;
            }
        }

        [Fact]
        public void WindowMeshesHaveRenderersAndANewWindowStandsInFrontOfTheOpenOnes()
        {
            var menu = Window<MainMenuWindow>();
            // The locker starts fully opaque, and the extra play button's mesh animator has a
            // material.
            Assert.Equal(1f, menu.getChildByName<MeshAnimatorObject>("PlayButtonExtraLocker").GetComponent<Renderer>().sharedMaterial.GetColor("_Color").a);
            Assert.NotNull(menu.getChildByName<NIButtonMesh>("PlayButtonExtra").myMeshAnimator.GetComponent<Renderer>().sharedMaterial);

            var fog = Str.create("Data/Windows/FogScreen");
            // Destroying the first of two popups lowers the open count, yet the third must still
            // get a smaller z than the second so it stands in front.
            var first = ErrorLog.windowMgr.openWindow<FogScreen>(fog, WindowType.Popup, null, false);
            var second = ErrorLog.windowMgr.openWindow<FogScreen>(fog, WindowType.Popup, null, false);
            first.destroy();
            var third = ErrorLog.windowMgr.openWindow<FogScreen>(fog, WindowType.Popup, null, false);
            Assert.True(third.transform.position.z < second.transform.position.z);
            second.destroy();
            third.destroy();
        }

        [Fact]
        public void VillageHudShowsTheUpgradesAndTheFaithAndGoesWithItsLevel()
        {
            // Sawmill level 2 plus worker base level 1 make 3 upgrades; 3 reads as 20% and 4 as
            // 26%, which fits 15 upgrades in all with the fraction dropped (26.7 → 26). The bar's
            // second part grows 0.4 per upgrade: 1.2, then 1.6.
            ErrorLog.persistentWorld.setState("newbie_sawmill_LEVEL", 2);
            ErrorLog.persistentWorld.setState("newbie_workerBase_LEVEL", 1);
            LevelObject.loadLevel(1, typeof(EELevelObject));
            Assert.Null(Window<MainMenuWindow>());
            var hud = Window<OlympicVillageUIWindow>();
            var bar = hud.getChildByName<Multiline>("olympusprogressbar");
            Assert.Equal("Upgrades made: 20%", Text(hud, "OpenItemsCountText"));
            Assert.Equal(1.2f, bar.getPartWidth(2), 3);

            hud.increaseByOne();
            Assert.Equal("Upgrades made: 26%", Text(hud, "OpenItemsCountText"));
            // The bar width is tweened, so it reaches 1.6 only after frames run, while the text
            // changes at once.
            Frames(60);
            Assert.Equal(1.6f, bar.getPartWidth(2), 3);

            hud.setFaithInGodsValue(7);
            Assert.Equal("7", Text(hud, "FaithValueText"));
            var panel = hud.getChildByName<FaithInGodsPanel>("LevelFaithInGodsPanel");
            var x = panel.transform.position.x;
            // A narrower screen must move the faith panel on the next frame; width goes back to
            // 1920 with one more frame in finally, so later tests see the usual layout.
            Screen.width = 1440;
            try
            {
                Frames(1);
                Assert.NotEqual(x, panel.transform.position.x);
            }
            finally
            {
                Screen.width = 1920;
                Frames(1);
            }

            // a tween still running ends with the level
            hud.increaseByOne();
            // The level is unloaded right after the bar tween starts: the bar keeps its earlier
            // 1.6 and the HUD is destroyed.
            LevelObject.unloadLevel();
            Frames(60);
            Assert.Equal(1.6f, bar.getPartWidth(2), 3);
            Assert.True(hud == null);
        }

        [Fact]
        public void VillageHudSaysAllIsRevivedAtTheLastUpgrade()
        {
            ErrorLog.persistentWorld.setState("newbie_sawmill_LEVEL", 14);
            LevelObject.loadLevel(1, typeof(EELevelObject));
            var hud = Window<OlympicVillageUIWindow>();
            // InfoText stays empty until the last upgrade is made.
            Assert.Equal(string.Empty, Text(hud, "InfoText"));
            hud.increaseByOne();
            Assert.Equal("All the village is revived", Text(hud, "InfoText"));
        }

        [Fact]
        public void MapInfoPopupTellsNoBestTimeOutOfStoryModesTakesFreeTextsAndWaitsForTheTutorial()
        {
            var popup = BaseObject.createObject<MapInfoPopup>();
            popup.initialize(PopupDefaults.getShowTimeout(), PopupDefaults.getHideTimeout(), 0.25f);
            try
            {
                // In relax mode the play count still shows, but the best-time field stays empty.
                ErrorLog.setGameplayMode(TaltedexStrings.str_relax, false);
                ErrorLog.persistentWorld.setState("relax_PLAY_TIMES_LEVEL_1", 1);
                popup.setTexts(1);
                Assert.Equal("Level " + EELevelObject.getLevelTitle(1) + "/Played 1 times/", PopupTexts(popup));
                // Free texts replace title and descriptor and leave the best time empty.
                popup.setTexts("Title", "First");
                Assert.Equal("Title/First/", PopupTexts(popup));

                // While the tutorial logic variable is 1, showPopup leaves the popup inactive; at
                // 0 the popup shows after two frames.
                var tutorial = ErrorLog.logicManager.getVariable(SystemStrings.str_IsTutorialActive);
                tutorial.setValue(1f);
                popup.showPopup(new Vector3(1f, 1f, 0f), 0);
                Frames(2);
                Assert.False(popup._sys_gameObject.activeSelf);
                tutorial.setValue(0f);
                popup.showPopup(new Vector3(1f, 1f, 0f), 0);
                Frames(2);
                Assert.True(popup._sys_gameObject.activeSelf);
            }
            finally
            {
                popup.destroy();
                // The mode goes back to newbie so the next test starts as the constructor left it.
                ErrorLog.setGameplayMode(TaltedexStrings.str_newbie, false);
            }
        }

        [Fact]
        public void FailedLevelPausesAsksAndCountsTheTryThenRestartsOrGoesToTheMap()
        {
            // The action is built from JSON the way features load it: the type name selects
            // OpenFailedMenuAction, and the %level_failed% key becomes the window text "The level
            // is failed".
            var json = new JsonSerializer();
            json.add("type", "OpenFailedMenuAction");
            json.add("description", "%level_failed%");
            var feature = new FeatureBase();
            feature.actions.Add(ActionBase.createAction(json));
            LevelObject.loadLevel(1, typeof(EELevelObject));
            Click(-6f, 2f);
            Frames(10);
            int completed = 0;
            // The completion callback counts how often the feature finishes; it must run once,
            // even while the failure window is still open.
            feature.doActions(new Entity("level"), () => completed++);

            var window = Window<ConfirmationWindowMesh>();
            Assert.Equal(("The level is failed", "Restart", "Map"), (Text(window, "FirstText"), Text(window, "ActionButtonText"), Text(window, "CancelButtonText")));
            // After one frame the game delta is 0, so the failure pauses game time; the play count
            // and an uncompleted last-played flag are saved at once.
            Frames(1);
            Assert.Equal(0f, GameClock.GetGameDeltaTime());
            Assert.Equal(1, completed);
            Assert.Equal(1, ErrorLog.persistentWorld.getStateInt("newbie_PLAY_TIMES_LEVEL_1"));
            Assert.Contains("\"newbie_WAS_LAST_PLAYED_LEVEL_COMPLETED\": false", Saved());

            // Restart, the action button, raises REPLAY_LEVEL, closes the window and keeps a level
            // loaded.
            Click(-1.5f, -1f);
            Assert.Equal(new[] { "REPLAY_LEVEL" }, actions);
            Assert.Null(Window<ConfirmationWindowMesh>());
            Assert.NotNull(LevelObject.getLevelObject());

            // In extra mode the same action counts another play on the same key but writes the
            // extra-level completion flag; a null completion callback is accepted.
            LogicHelper.setExtraMode(true);
            feature.doActions(new Entity("level"), null);
            Assert.Equal(2, ErrorLog.persistentWorld.getStateInt("newbie_PLAY_TIMES_LEVEL_1"));
            Assert.Contains("\"newbie_WAS_LAST_PLAYED_EXTRA_LEVEL_COMPLETED\": false", Saved());
            // Map, the cancel button, raises GOTO_MAP, unloads the level, opens the map and lets
            // game time run again on the next frame.
            Click(1.5f, -1f);
            Assert.Equal(new[] { "REPLAY_LEVEL", "GOTO_MAP" }, actions);
            Assert.Null(LevelObject.getLevelObject());
            Assert.NotNull(Window<MapWindow>());
            Frames(1);
            Assert.True(GameClock.GetGameDeltaTime() > 0f);
        }
    }
}

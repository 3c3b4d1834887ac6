/*
 * Tests level loading, layer editing, saving, triggers, boosters and a worker's walk by stepping
 * the frame loop by hand and queuing screen clicks. Each test gets a fresh instance whose
 * constructor finds the src/Assets folder above the build output, destroys leftover live entities,
 * creates the boot manager and records level lifecycle events into the shared events list. Dispose
 * unloads the level, unpauses the clock, unregisters every listener in listeners and destroys the
 * camera and boot objects. Tests call Load and then Frames(1) before using the spot graph, because
 * the graph is empty right after loading and has its nodes one frame later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Affect;
using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using ni.animation.mesh;
using ni.events;
using ni.game.based;
using ni.game.gameresources.events;
using ni.game.logic;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.game.logic.workqueue;
using ni.game.spots;
using ni.serialization;
using ni.utils;
using ni.utils.str;
using taltedex;
using TweenEditor;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Turning off parallelization keeps this collection from running at the same time as any other
    /// collection, since these tests share static state such as Entity.live, the current
    /// LevelObject, GameClock and ErrorLog.Events.
    /// </summary>
    [CollectionDefinition("level", DisableParallelization = true)]
    public class LevelCollection
    {
    }

    [Collection("level")]
    public class LevelTests : IDisposable
    {
        /// <summary>
        /// Exposes two members of EELevelObject to the booster test, which gets this type by
        /// passing it to Load so that loadLevel creates it instead of the base class.
        /// </summary>
        private class BoostedLevel : EELevelObject
        {
            public void Boost(float coeff, Str label) => applyProductionSpeedBooster(coeff, label);

            public void Blink() => addSpecialSelectorToWorkerBase();
        }

        /// <summary>
        /// Both names match entities in level 1's file: the first test finds workerBase alone in
        /// layer 0 and sawmill alone in layer 1.
        /// </summary>
        private static readonly Str Sawmill = Str.create("sawmill");
        private static readonly Str WorkerBase = Str.create("workerBase");

        private readonly TaltedexBootManager boot;
        /// <summary>
        /// Lifecycle log filled by the constructor's listeners as strings such as "loaded 1" or
        /// "active False", so tests can assert the exact order of events; the first test clears it
        /// before replaying.
        /// </summary>
        private readonly List<string> events = new List<string>();
        /// <summary>
        /// Holds every listener registered here or inside a test, so Dispose can unlisten all of
        /// them and none leaks into the next test.
        /// </summary>
        private readonly List<IListenerHolder> listeners = new List<IListenerHolder>();

        public LevelTests()
        {
            var dir = AppContext.BaseDirectory;
            // Walks up one parent at a time; if no ancestor holds src/Assets, GetDirectoryName
            // returns null at the root and Path.Combine then throws.
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Application.dataPath = Path.Combine(dir, "src", "Assets");
            // Iterates over a copy because destroying entities changes Entity.live, which the
            // first test shows is empty once a level is left.
            foreach (var entity in Entity.live.ToArray())
            {
                entity.destroy();
            }
            boot = new GameObject("Boot").AddComponent<TaltedexBootManager>();
            listeners.Add(ErrorLog.Events.registerListener<LevelPreLoadEvent>(e => events.Add("preload")));
            listeners.Add(ErrorLog.Events.registerListener<LevelLoadedEvent>(e => events.Add("loaded " + e.levelObject.getLevelNum())));
            listeners.Add(ErrorLog.Events.registerListener<LevelSetActiveEvent>(e => events.Add("active " + e.isActive)));
            listeners.Add(ErrorLog.Events.registerListener<LevelUnLoadedEvent>(e => events.Add("unloaded")));
        }

        public void Dispose()
        {
            // Unloads while the listeners are still registered, and unpauses the clock so a paused
            // clock does not carry over to the next test.
            LevelObject.unloadLevel();
            GameClock.setPause(false);
            listeners.ForEach(listener => listener.unlisten());
            UnityEngine.Object.Destroy(ErrorLog.getMainCamera().gameObject);
            UnityEngine.Object.Destroy(boot.gameObject);
        }

        /// <summary>
        /// Always loads level 1; the cast holds because the created object has the requested type,
        /// EELevelObject or a subclass of it.
        /// </summary>
        private static EELevelObject Load(Type type = null) => (EELevelObject)LevelObject.loadLevel(1, type ?? typeof(EELevelObject));

        /// <summary>
        /// Runs at most count frames of 1/60 s and calls until before each frame, stopping as soon
        /// as it returns true. A probe that always returns false acts as a per-frame sampler, so
        /// Frames(60, probe) takes 60 samples, each before its own frame.
        /// </summary>
        internal static void Frames(int count, Func<bool> until = null)
        {
            for (var i = 0; i < count && (until == null || !until()); i++)
            {
                FrameLoop.RunFrame(1f / 60f);
            }
        }

        // a click on the screen point where the main camera shows the world point
        internal static void Click(float x, float y)
        {
            var camera = ErrorLog.getMainCamera();
            var projection = camera.projectionMatrix;
            // Maps a world coordinate to pixels through the camera offset and the projection's
            // diagonal scale, ignoring rotation and the other matrix terms. For example, with the
            // camera at x 0 and m00 = 0.1, world x 2 gives (0.2 + 1) / 2 = 0.6 of Screen.width.
            Input.QueueClick(new Vector3(((x - camera.transform.position.x) * projection.m00 + 1f) / 2f * Screen.width,
                ((y - camera.transform.position.y) * projection.m11 + 1f) / 2f * Screen.height, 0f));
            // The queued click is only handled when a frame runs, so callers can assert its
            // effects straight after Click.
            Frames(1);
        }

        private static Entity Named(Str name) => Game.Units.Named.getNamedObject(name);

        /// <summary>
        /// Keeps list order, which the layer test relies on to check moves within a layer.
        /// </summary>
        private static string Names(IEnumerable<Entity> entities) => string.Join(",", entities.Select(e => e.get<Named>(Game.Units.Named.type).getName()));

        [Fact]
        public void ALevelLoadsFromItsFileFinishesInTheNextFrameAndReplayLoadsItAgain()
        {
            var level = Load();
            // All three events fire inside loadLevel, before any frame runs.
            Assert.Equal(new[] { "preload", "loaded 1", "active True" }, events);
            Assert.Same(level, LevelObject.getLevelObject());
            Assert.Equal("workerBase", Names(level.getEntities(0)));
            Assert.Equal("sawmill", Names(level.getEntities(1)));
            Assert.Empty(level.getEntities(2));
            Assert.Equal(1, Named(Sawmill).get<LayerComponent>(LayerComponent.LayerTypeId).GetLayerNumber());
            Assert.Same(level.GridgroundLayer.transform, Named(Sawmill).get<GraphicComponent>(GraphicComponent.type).getGameObject().transform.parent);
            // The spot graph is still empty at this point and gets its six nodes during the next
            // frame.
            Assert.Equal(0, level.getSpotGraph().getNodesCount());

            Frames(1);
            // Game time does not advance until the first click, as the next test also checks.
            Assert.Equal(0f, GameClock.GetGameDeltaTime());
            Assert.Equal(6, level.getSpotGraph().getNodesCount());
            Assert.Equal(new[] { 1, 2, 2, 2, 2, 1 }, Enumerable.Range(0, 6).Select(i => level.getSpotGraph().getNode(i).getChildren().Count));
            // The sawmill's blackboard lists the spots it blocks; the first one is at x 2, which
            // is where the other tests click to hit the sawmill.
            var blocked = (ArrayList<SpotNode>)Named(Sawmill).get<Blackboard>(Blackboard.BlackboardTypeId).Variables.Get(SystemStrings.str_blockedSpot);
            Assert.Equal(2f, blocked.get(0).x);
            Assert.Contains(Named(Sawmill), blocked.get(0).getBlockers());
            Assert.Same(Named(WorkerBase), level.getSpotGraph().getNode(0).getValue().myBoundEntity);
            Assert.NotNull(GameObject.Find("Technical Layer"));
            Assert.Equal(3, Entity.live.Count);

            events.Clear();
            // A replay deactivates and unloads the current level before loading the same level
            // number again, as the expected event order below shows.
            ErrorLog.Events.fireEvent(new ActionEvent("REPLAY_LEVEL"));
            var replayed = (EELevelObject)LevelObject.getLevelObject();
            Assert.NotSame(level, replayed);
            // The reference is still set, so this holds only through Unity's overloaded equality,
            // which treats a destroyed object as null.
            Assert.True(level == null);
            Assert.Equal(new[] { "active False", "unloaded", "preload", "loaded 1", "active True" }, events);
            Assert.Equal("workerBase", Names(replayed.getEntities(0)));
            Assert.Equal("sawmill", Names(replayed.getEntities(1)));
            // The live entity count after replaying is the same as before, so the old level's
            // entities do not stay alive.
            Assert.Equal(3, Entity.live.Count);

            // Going to the map unloads the level without loading another one, which leaves no
            // current level and no live entities.
            ErrorLog.Events.fireEvent(new ActionEvent("GOTO_MAP"));
            Assert.Null(LevelObject.getLevelObject());
            Assert.Empty(Entity.live);
            Assert.Equal("unloaded", events.Last());
        }

        [Fact]
        public void TheFirstClickStartsTheClockAndAClickOnAnEntityBouncesIt()
        {
            var level = Load();
            Frames(1);
            var sawmill = Named(Sawmill).get<GraphicComponent>(GraphicComponent.type).getGameObject().transform;
            // Thirty frames without any input leave the clock stopped.
            Frames(30);
            Assert.Equal(0f, GameClock.GetGameDeltaTime());

            Click(2f, 0f);
            var scales = new List<float>();
            // Records the sawmill's x scale before each of 60 frames, so both the peak of the
            // bounce and the scale it settles at can be checked.
            Frames(60, () =>
            {
                scales.Add(sawmill.localScale.x);
                return false;
            });
            Assert.True(GameClock.GetGameDeltaTime() > 0f);
            Assert.True(scales.Max() > 1.4f);
            // Checked to three decimal places: the scale peaks above 1.4 and settles back to 1.2.
            Assert.Equal(1.2f, scales.Last(), 3);

            // a click on no entity bounces nothing, and a reloaded level waits for its first click again
            Click(-3f, 3f);
            Frames(5);
            Assert.Equal(1.2f, sawmill.localScale.x, 3);
            // Loading again while a level is loaded replaces it, and the new level's clock waits
            // for a click.
            Load();
            Frames(5);
            Assert.Equal(0f, GameClock.GetGameDeltaTime());
        }

        [Fact]
        public void LayerEditsKeepEachEntityInOneLayerListAndTheLevelSavesAsItLoads()
        {
            var level = Load();
            Frames(1);
            var sawmill = Named(Sawmill);
            var workerBase = Named(WorkerBase);

            // Moves the sawmill from layer 1's list to the end of layer 2's list.
            level.changeEntityLayer(2, sawmill);
            Assert.Empty(level.getEntities(1));
            Assert.Equal("sawmill", Names(level.getEntities(2)));
            // addEntity appends workerBase to layer 2; the list returned for layer 0 is then
            // edited directly to take it out there.
            level.addEntity(2, workerBase);
            level.getEntities(0).Remove(workerBase);
            Assert.Equal("sawmill,workerBase", Names(level.getEntities(2)));
            // Moving up shifts the entity toward the end of its layer's list: sawmill,workerBase
            // becomes workerBase,sawmill.
            level.moveEntityUpOnLayer(sawmill);
            Assert.Equal("workerBase,sawmill", Names(level.getEntities(2)));
            // Starting from workerBase,sawmill, one move up and two moves down end with sawmill
            // first again.
            level.moveEntityUpOnLayer(sawmill);
            level.moveEntityDownOnLayer(sawmill);
            level.moveEntityDownOnLayer(sawmill);
            Assert.Equal("sawmill,workerBase", Names(level.getEntities(2)));
            // Swapping layers 2 and 0 moves the whole list and updates each entity's
            // LayerComponent, so workerBase then reports layer 0. Swapping layer 1 with itself
            // leaves both asserted lists as they were.
            level.swapLayers(2, 0);
            level.swapLayers(1, 1);
            Assert.Equal("sawmill,workerBase", Names(level.getEntities(0)));
            Assert.Empty(level.getEntities(2));
            Assert.Equal(0, workerBase.get<LayerComponent>(LayerComponent.LayerTypeId).GetLayerNumber());
            level.removeEntity(workerBase);
            Assert.Equal("sawmill", Names(level.getEntities(0)));
            // The rebuilt graph still has six nodes after workerBase is removed.
            level.buildGraph();
            Assert.Equal(6, level.getSpotGraph().getNodesCount());

            // a unit moving on its own changes lists through the layer event
            sawmill.get<LayerComponent>(LayerComponent.LayerTypeId).SetLayerNumber(1);
            Assert.Empty(level.getEntities(0));
            Assert.Equal("sawmill", Names(level.getEntities(1)));

            // Sets values other than the defaults so the reload below can show that camera index
            // and frame rate are saved and restored.
            var animator = sawmill.get<MeshAnimatorComponent>(MeshAnimatorComponent.type).getMeshAnimator();
            animator.setCameraIndex(3);
            animator.setCurrentSequenceFPS(24);
            var saved = new JsonSerializer();
            level.serialize(saved);
            var objects = saved.getArray("layers").getItem(1).getArray("objects");
            Assert.Equal(1, objects.size());
            // Checks the saved fields of the only object in layer 1: type, name, locale key, x,
            // layer number, role and the spotBlocker feature flag, with x 2 printed as "2".
            Assert.Equal("meshAnimator sawmill sawmills 2 1 sawmill True", string.Join(" ", objects.getItem(0).getString("type", null), objects.getItem(0).getString("name", null),
                objects.getItem(0).getString("name.locale", null), objects.getItem(0).getFloat("x", 0f), objects.getItem(0).getInt("layerNumber", -1),
                objects.getItem(0).getString("role", null), objects.getItem(0).getObject("features").getBool("spotBlocker")));
            // Units are saved in their own array, not inside the layers.
            Assert.Equal("worker1", saved.getArray("units").getItem(0).getString("name", null));

            // A second level object is created directly instead of through loadLevel, and the
            // finally block destroys it even when an assertion fails.
            var reloaded = BaseObject.createObject<EELevelObject>(null, true);
            try
            {
                reloaded.unSerialize(saved, false);
                animator = reloaded.getEntities(1)[0].get<MeshAnimatorComponent>(MeshAnimatorComponent.type).getMeshAnimator();
                Assert.Equal((3, 24f), (animator.getCameraIndex(), animator.getCurrentSequenceFPS()));
                var again = new JsonSerializer();
                reloaded.serialize(again);
                // Saving the reloaded level must give exactly the same text, so load and save are
                // inverse operations for this level.
                Assert.Equal(saved.serialize(), again.serialize());
            }
            finally
            {
                reloaded.destroy();
            }
        }

        [Fact]
        public void InEditorModeSpotsAreEntitiesWithoutAnUpdateAndTheLevelSavesTheirTypes()
        {
            // Uses reflection to replace the private static settings with the GameModeRules config
            // plus "standalone": false; the finally block always sets the field back to null, even
            // if an assertion fails.
            var settings = typeof(GameModeRules).GetField("mySettings", BindingFlags.NonPublic | BindingFlags.Static);
            var editor = JsonSerializer.createFromTextFile(Str.create("Config/GameModeRules"), false);
            editor.add("standalone", false);
            settings.SetValue(null, editor);
            try
            {
                var level = Load();
                Frames(1);
                new MeshUpdateSystem().update(1f / 60f);
                var saved = new JsonSerializer();
                level.serialize(saved);
                var objects = saved.getArray("layers").getItem(0).getArray("objects");
                // In this mode, layer 0 saves three spot objects whose "t" values are 0, 0 and 1.
                Assert.Equal("spot 0,spot 0,spot 1", string.Join(",", Enumerable.Range(0, 3).Select(i => objects.getItem(i).getString("type", null) + " " + objects.getItem(i).getInt("t", -1))));
                // Removing the first entity of layer 0, a spot here, leaves five nodes after the
                // rebuild instead of six.
                level.removeEntity(level.getEntities(0)[0]);
                level.buildGraph();
                Assert.Equal(5, level.getSpotGraph().getNodesCount());
            }
            finally
            {
                settings.SetValue(null, null);
            }
        }

        [Fact]
        public void LevelTasksComeFromTheirTriggersAndWeatherTriggersStopTheWeather()
        {
            var level = Load();
            Frames(1);
            // The level has one task, which is still incomplete after loading.
            Assert.Equal(1, level.getTasksCount());
            Assert.False(level.getTask(0).isComplete());
            Assert.Equal(0, level.getTaskIndex(level.getTask(0)));
            var fired = new List<string>();
            // Added to listeners so that Dispose removes it.
            listeners.Add(ErrorLog.Events.registerListener<TriggerEvent>(e => fired.Add(e.TRIGGER_ACTION)));
            // Setting the variable fires the task's trigger at once and completes the task.
            ErrorLog.logicManager.getVariable(Str.create("planksMade")).setValue(1f);
            Assert.Equal(new[] { "levelTask.planks" }, fired);
            Assert.True(level.getTask(0).isComplete());
            Assert.NotNull(GameObject.Find("Weather rain"));
            Assert.NotNull(GameObject.Find("Lightning"));

            // The order of these calls matters: trigger 0 keeps the rain, trigger 2 removes only
            // the lightning, and trigger 1 then removes the rain.
            var triggers = level.getTriggers();
            ErrorLog.Events.fireEvent(new TriggerEvent(triggers[0]));
            Assert.NotNull(GameObject.Find("Weather rain"));
            ErrorLog.Events.fireEvent(new TriggerEvent(triggers[2]));
            Assert.NotNull(GameObject.Find("Weather rain"));
            Assert.Null(GameObject.Find("Lightning"));
            ErrorLog.Events.fireEvent(new TriggerEvent(triggers[1]));
            Assert.Null(GameObject.Find("Weather rain"));
        }

        [Fact]
        public void TheBoosterSpeedsUpLabelledEntitiesAndTheSelectorBlinksOnTheWorkerBase()
        {
            var level = (BoostedLevel)Load(typeof(BoostedLevel));
            Frames(1);
            // Unpauses the clock so that the manual GameClock.Update calls below advance game
            // time.
            GameClock.setPause(false);
            var label = Str.create("sawmills");
            var sawmill = Named(Sawmill);
            var production = sawmill.get<CustomFeaturesComponent>(CustomFeaturesComponent.type).features.getFeature(SystemStrings.str_itemProduction);
            // A 10 s timer stored on the blackboard under the production feature's id, where the
            // booster's coefficient applies to it. At coefficient 2 it needs 5 s of game time: it
            // is still running after 4.9 s and complete after 5.1 s.
            var timer = new DelayTween(10f);
            timer.Play();
            sawmill.get<Blackboard>(Blackboard.BlackboardTypeId).Variables.Set(production.id, timer);

            level.Boost(2f, label);
            Assert.Equal(2f, production.timerCoeff);
            var clicks = sawmill.get<ClickControllerComponent>(ClickControllerComponent.type);
            // Boosting also starts a click-controller tween keyed by the label on each labelled
            // entity.
            Assert.True(clicks.getTween(label).IsPlaying());
            GameClock.Update(4.9f);
            timer.update();
            Assert.False(timer.IsComplete());
            GameClock.Update(0.2f);
            timer.update();
            Assert.True(timer.IsComplete());
            var later = EELevelObject.createEntityForAnimator(Sawmill, Str.create("missing"), null);
            // An animator created with an unknown sequence name plays "idle".
            Assert.Equal("idle", later.get<MeshAnimatorComponent>(MeshAnimatorComponent.type).getMeshAnimator().getCurrentSequenceName(false).String);
            // An entity labelled while the boost is active gets the label's tween too.
            EntityHelper.addEntityWithLabel(label, later);
            Assert.NotNull(later.get<ClickControllerComponent>(ClickControllerComponent.type).getTween(label));
            // a second producer labelled while the first is boosted is boosted too
            var json = new JsonSerializer();
            // Copies the sawmill's saved state into a new entity; the GraphicComponent is attached
            // before unSerialize is called.
            EntityUtils.serialize(sawmill, json);
            var second = new Entity("second");
            second.attach(new GraphicComponent());
            EntityUtils.unSerialize(second, json);
            EntityHelper.addEntityWithLabel(label, second);
            Assert.Equal(2f, second.get<CustomFeaturesComponent>(CustomFeaturesComponent.type).features.getFeature(SystemStrings.str_itemProduction).timerCoeff);
            // A coefficient of 1 sets the timer coefficient back to 1 and removes the label's
            // tween, and entities labelled after that get no tween.
            level.Boost(1f, label);
            Assert.Equal(1f, production.timerCoeff);
            Assert.Null(clicks.getTween(label));
            var unboosted = EELevelObject.createEntityForAnimator(Sawmill, null, null);
            EntityHelper.addEntityWithLabel(label, unboosted);
            Assert.Null(unboosted.get<ClickControllerComponent>(ClickControllerComponent.type).getTween(label));

            Assert.Same(Named(WorkerBase), level.myWorkerBase);
            level.Blink();
            // The selector does not exist after 20 frames (about 0.33 s) but does after 40.
            Frames(20);
            var selector = GameObject.Find("effectsphere1rotate");
            Assert.Null(selector);
            Frames(20);
            selector = GameObject.Find("effectsphere1rotate");
            // Compared as strings, so float differences smaller than the printed precision do not
            // fail the check.
            Assert.Equal(new Vector3(0f, 0f, GraphicComponent.zCoordFromLayerAndY(0, 0f) + 0.1f).ToString(), selector.transform.position.ToString());
            Assert.Same(level.GridgroundLayer.transform, selector.transform.parent);
            var material = selector.GetComponent<Renderer>().sharedMaterial;
            var alphas = new List<float>();
            // Samples the selector's alpha before each of 300 frames, which covers 5 s.
            Frames(300, () =>
            {
                alphas.Add(material.GetColor("_Color").a);
                return false;
            });
            // it fades in, stays 2 s, fades out and goes
            Assert.True(alphas[0] < 0.1f && alphas.Skip(50).Take(120).Min() > 0.99f && alphas[230] < 0.01f);
            Assert.Null(GameObject.Find("effectsphere1rotate"));
        }

        [Fact]
        public void ChildrenAreFoundAtAnyDepthThroughPlainObjects()
        {
            var root = BaseObject.createObject<BaseObject>("root");
            // A plain GameObject placed between root and deep, so the search has to pass through
            // an object that is not a BaseObject.
            var group = new GameObject("group");
            group.transform.SetParent(root.transform);
            BaseObject.createObject<BaseObject>("deep").transform.SetParent(group.transform);
            var visited = new List<string>();
            // With the recursive flag set, only deep is visited; group is skipped because it is
            // not a BaseObject, but its children are still searched.
            root.forEachChildren<BaseObject>(child => { visited.Add(child.name); return true; }, true);
            Assert.Equal(new[] { "deep" }, visited);
            Assert.Equal("deep", root.getChildByName<BaseObject>("deep")?.name);
            root.destroy();
        }

        [Fact]
        public void LevelTitlesCountMainGameLevelsAfterTheTutorialAndSpotsHaveTypeNames()
        {
            // Maps level 2 to title 2, 4 to 1, 15 to 12 and 16 to 16.
            Assert.Equal(new[] { 2, 1, 12, 16 }, new[] { 2, 4, 15, 16 }.Select(EELevelObject.getLevelTitle));
            Assert.Equal("spot_blue,spot_yellow,spot_green", string.Join(",", EELevelObject.getSpotTypeNames()));
        }

        [Fact]
        public void TheLevelsWorkerWalksTheSpotsToTheSawmillWorksAndReturns()
        {
            var level = Load();
            Frames(1);
            // A click on an empty point starts the clock without bouncing anything.
            Click(-3f, 3f);
            var worker = Entity.live.Find(e => e.ToString() == "worker1");
            var position = worker.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId);
            var log = new List<string>();
            // Records the worker's x to one decimal when work starts, so the assertion shows where
            // the worker stood.
            listeners.Add(ErrorLog.Events.registerListener<StartWorkOnItemEvent>(e => log.Add("start " + position.X.ToString("F1"))));
            listeners.Add(ErrorLog.Events.registerListener<FinishWorkOnItemEvent>(e => log.Add("finish")));

            Click(2f, 0f);
            // Stops early once both work events have arrived; the 1000-frame limit keeps a stuck
            // worker from hanging the test.
            Frames(1000, () => log.Count == 2);
            Assert.Equal(new[] { "start 2.0", "finish" }, log);
            // Waits for the worker to walk back to x 0.
            Frames(1000, () => position.X == 0f);
            Assert.Equal(0f, position.X);
            Assert.Same(worker, worker.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId).GetOwner().getEntity());
        }
    }
}

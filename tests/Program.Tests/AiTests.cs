/*
 * Tests that run the game's AI, work queue and entity systems in-process on top of the Unity
 * stubs. The constructor runs before every test: it points Application.dataPath at the src/Assets
 * folder, destroys every live Entity and sets up the AI trees only if the idle tree is not
 * registered yet. Because the Registry, GameClock, SpotManager and event listeners are shared
 * statics, all tests sit in one collection that runs serially, and any listener a test registers
 * is removed in a finally block. Place, Walker and Level build entities. Frames moves simulated
 * time forward in fixed 1/60 s steps, optionally stopping early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Affect;
using BehaviorTree.Nodes;
using Hashing;
using ni.animation.mesh;
using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using ni.game.based;
using ni.game.logic;
using ni.game.logic.actions;
using ni.game.logic.features;
using ni.game.logic.workqueue;
using ni.game.spots;
using ni.game.units;
using ni.utils.str;
using taltedex.ai;
using TweenEditor;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Parallel runs are turned off because these tests share static state such as Entity.live, the
    /// Registry, SpotManager and GameClock.
    /// </summary>
    [CollectionDefinition("ai", DisableParallelization = true)]
    public class AiCollection
    {
    }

    [Collection("ai")]
    public class AiTests
    {
        /// <summary>
        /// An action that records the ToString of each entity it is processed for. It calls the
        /// completion callback at once, if one is given. createInstance returns a new Record with
        /// its own empty Seen list, so only calls on the instance added to a feature show up in
        /// that instance.
        /// </summary>
        private class Record : ActionBase
        {
            public readonly List<string> Seen = new List<string>();

            public override void process(FeatureBase feature, Entity entity, SortedSets.ActionCallback complete)
            {
                Seen.Add(entity.ToString());
                complete?.Invoke();
            }

            public override ActionBase createInstance() => new Record();
        }

        /// <summary>
        /// One unit-type key used in several places: createWorker, the feature's actor data, the
        /// worker-specific completion features and the isThereWork queries. The last test also uses
        /// it as a blackboard variable name.
        /// </summary>
        private static readonly Str Worker = Str.create("worker");

        public AiTests()
        {
            var dir = AppContext.BaseDirectory;
            // Walks up the parent directories from the test binary until one contains src/Assets.
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Application.dataPath = Path.Combine(dir, "src", "Assets");
            // Loops over a snapshot, so entity.destroy can change Entity.live without breaking the
            // loop.
            foreach (var entity in Entity.live.ToArray())
            {
                entity.destroy();
            }
            // The constructor runs once per test, but the AI setup runs only while the idle tree
            // is missing from the shared Registry.
            if (Registry.Lookup(SystemStrings.str_idle) == null)
            {
                TaltedexAI.initAI();
            }
        }

        /// <summary>
        /// Builds an entity at (x, y). Its position is owned by a BaseObject of the same name, and
        /// it carries a Blackboard that the work and AI code read from.
        /// </summary>
        private static Entity Place(string name, float x, float y)
        {
            var entity = new Entity(name);
            var position = entity.attach(new PositionComponent());
            position.SetOwner(BaseObject.createObject<BaseObject>(name));
            position.X = x;
            position.Y = y;
            entity.attach(new Blackboard());
            return entity;
        }

        /// <summary>
        /// Each frame first advances GameClock by 1/60 s, then updates the five systems in the
        /// listed order with the same delta. until is checked before each frame, so a condition
        /// that is already true runs no frames; count caps the run. For example, Frames(400, ()
        /// =&gt; log.Count &gt; 0) stops right after the frame in which the first start was logged.
        /// </summary>
        private static void Frames(int count, Func<bool> until = null)
        {
            var systems = new EntitySystem[] { new ExecutionSystem(), new PathFollowSystem(), new MeshUpdateSystem(), new TransformUpdateSystem(), new CameraSwitchSystem() };
            for (var i = 0; i < count && (until == null || !until()); i++)
            {
                GameClock.Update(1f / 60f);
                foreach (var system in systems)
                {
                    system.update(1f / 60f);
                }
            }
        }

        /// <summary>
        /// Builds a walker at the origin that follows path at the given speed. The layerless case
        /// in the path test shows that LayerComponent and DirectionComponent are optional.
        /// </summary>
        private static Entity Walker(float speed, params Vector3[] path)
        {
            var entity = Place("walker", 0f, 0f);
            var follow = entity.attach(new PathFollowComponent());
            follow.Path.AddRange(path);
            follow.IsFollowing = true;
            entity.attach(new SpeedComponent()).Speed = speed;
            entity.attach(new MovementSettings());
            entity.attach(new LayerComponent());
            entity.attach(new DirectionComponent());
            return entity;
        }

        private static T Get<T>(Entity entity, int typeId) => entity.getComponent<T>(typeId);

        /// <summary>
        /// Clears the spots and creates six, at i * 0.4 for i from 0 to 5 (0, 0.4 … 2.0): the first
        /// three get 1 and the last three get 2. It also creates a base at the origin, a worker
        /// tied to that base, and a house at (2, 0) that carries an actor. The feature then maps
        /// Worker to the sequences work and happy.
        /// </summary>
        private static (Entity, Entity, Entity, ActorWorkFeature) Level()
        {
            SpotManager.clear();
            for (var i = 0; i <= 5; i++)
            {
                SpotManager.createSpot(0, i * 0.4f, 0f, i < 3 ? 1 : 2, 0.24f);
            }
            var home = Place("base", 0f, 0f);
            var worker = UnitsManager.createWorker("worker1", Worker, "worker", home, "door", 0.02f);
            var target = Place("house", 2f, 0f);
            target.attach(new ActorComponent()).Actor = new Actor(Str.create("house"));
            target.attach(new MemoryComponent());
            target.attach(new ParticlesComponent());
            var feature = new ActorWorkFeature();
            feature.addActor(Worker, new ActorData { myActorSequence = Str.create("work"), myActorSequenceOnFinish = Str.create("happy"), myInteractionDot = Str.create("front") });
            return (home, worker, target, feature);
        }

        [Fact]
        public void WorkerTakesQueuedWorkWalksWorksFinishesAndParks()
        {
            var (home, worker, target, feature) = Level();
            var done = new Record();
            // One FeatureBase serves as the work-completed feature, the returned-to-base feature
            // and the worker-specific completion feature. That is why done.Seen ends up with three
            // entries.
            feature.workCompletedFeature = new FeatureBase();
            feature.workCompletedFeature.actions.Add(done);
            feature.returnedToBaseFeature = feature.workCompletedFeature;
            feature.workCompletedWorkerFeatures.Set(Worker, feature.workCompletedFeature);
            var animator = Get<MeshComponent>(worker, MeshComponent.MeshComponentTypeId).GetMeshAnimator();
            var log = new List<string>();
            var start = ErrorLog.Events.registerListener<StartWorkOnItemEvent>(e => log.Add("start " + e.myWorker));
            var finish = ErrorLog.Events.registerListener<FinishWorkOnItemEvent>(e => log.Add("finish " + e.myWorker));
            var runner = Get<ExecutionComponent>(worker, ExecutionComponent.ExecutionComponentTypeId).Execution;
            var position = Get<PositionComponent>(worker, PositionComponent.PositionComponentTypeId);
            var targetBoard = Get<Blackboard>(target, Blackboard.BlackboardTypeId);
            try
            {
                // Ten idle frames come first, so the queue is shown to be empty before the event
                // adds the house.
                Frames(10);
                Assert.False(UnitWorkQueue.isThereWork(Worker));
                ErrorLog.Events.fireEvent(new AddEntityToQueueEvent(target, feature));
                Assert.True(UnitWorkQueue.isThereWork(Worker));
                // Runs until the start event is logged, capped at 400 frames. By then the worker
                // has taken the queued item, so the queue is empty again, and it stands at the
                // house.
                Frames(400, () => log.Count > 0);
                Assert.Equal(new[] { "start worker1" }, log);
                Assert.False(UnitWorkQueue.isThereWork(Worker));
                Assert.Equal(new Vector2(2f, 0f).ToString(), ((Vector2)position.GetPosition()).ToString());
                Assert.Equal(2, Get<LayerComponent>(worker, LayerComponent.LayerTypeId).GetLayerNumber());
                var progress = new List<float>();
                // Samples the house's progress bar on every frame while the work runs, and stops
                // once the finish event is logged.
                Frames(400, () =>
                {
                    var bar = UnitWorkNode.GetProgressBar(targetBoard);
                    if (bar != null)
                    {
                        progress.Add(bar.getValue());
                    }
                    return log.Count > 1;
                });
                Assert.Equal("finish worker1", log[1]);
                // One sample per frame at 60 frames a second, so 40 to 70 samples mean the work
                // lasted about 0.67 to 1.17 s of game time.
                Assert.InRange(progress.Count, 40, 70);
                Assert.True(progress[0] < 0.1f && progress[progress.Count - 1] > 0.99f);
                // A list that equals its own sorted copy shows the progress never went down.
                Assert.Equal(progress, progress.OrderBy(p => p));
                Assert.Equal("house", done.Seen[0]);
                // Once the work has finished, the progress bar and the acceptedForWork mark are
                // gone from the house's blackboard.
                Assert.Null(UnitWorkNode.GetProgressBar(targetBoard));
                Assert.Null(targetBoard.Variables.Get(SystemStrings.str_acceptedForWork));
                var sequences = new List<string> { "work" };
                // Records each change of the worker's animation sequence until the runner's root
                // task becomes the registered idle tree. The expected path is work, work6, happy,
                // idle.
                Frames(1000, () =>
                {
                    if (sequences.Last() != animator.getCurrentSequenceName(true).String)
                    {
                        sequences.Add(animator.getCurrentSequenceName(true).String);
                    }
                    return runner.GetRootTask() == Registry.Lookup(SystemStrings.str_idle);
                });
                Assert.Same(Registry.Lookup(SystemStrings.str_idle), runner.GetRootTask());
                Assert.Equal(new[] { "work", "work6", "happy", "idle" }, sequences);
                Assert.Equal("(0.00, 0.00)", ((Vector2)position.GetPosition()).ToString());
                // The house came first, from the completion feature. The two worker1 entries fit
                // the worker-specific completion and the return to base, since both are the same
                // FeatureBase.
                Assert.Equal(new[] { "house", "worker1", "worker1" }, done.Seen);
                Assert.Null(Get<WorkerComponent>(worker, WorkerComponent.WorkerComponentTypeId).CurrentWork);
            }
            finally
            {
                // Removes the listeners, so later tests don't append to this test's log.
                start.unlisten();
                finish.unlisten();
            }
        }

        [Fact]
        public void CancelledWorkSendsTheWorkerBackToBase()
        {
            var (home, worker, target, feature) = Level();
            var runner = Get<ExecutionComponent>(worker, ExecutionComponent.ExecutionComponentTypeId).Execution;
            var position = Get<PositionComponent>(worker, PositionComponent.PositionComponentTypeId);
            var started = 0;
            var start = ErrorLog.Events.registerListener<StartWorkOnItemEvent>(e => started++);
            try
            {
                Frames(10);
                ErrorLog.Events.fireEvent(new AddEntityToQueueEvent(target, feature));
                // After 40 frames the worker is expected to be partway to the house, with x
                // between 0.3 and 1.5, when the cancel flag is set.
                Frames(40);
                Assert.InRange(position.X, 0.3f, 1.5f);
                Get<WorkerComponent>(worker, WorkerComponent.WorkerComponentTypeId).IsCancelled = true;
                Frames(1000, () => runner.GetRootTask() == Registry.Lookup(SystemStrings.str_idle));
                Assert.Same(Registry.Lookup(SystemStrings.str_idle), runner.GetRootTask());
                Assert.Equal("(0.00, 0.00)", ((Vector2)position.GetPosition()).ToString());
                // The worker never reached the house, so StartWorkOnItemEvent never fired. The
                // cancel flag is cleared again once the worker is back at the base.
                Assert.Equal(0, started);
                Assert.False(Get<WorkerComponent>(worker, WorkerComponent.WorkerComponentTypeId).IsCancelled);
            }
            finally
            {
                start.unlisten();
            }
        }

        [Fact]
        public void RunnerResumesRunningNodesAndWalksTheCompositesInOrder()
        {
            var a = Str.create("a");
            var unset = Str.create("unset");
            var signals = new List<string>();
            // The assertions below pin down how these composites behave. SelectorNode runs its
            // children in order and stops at the first failure. SequenceNode stops at the first
            // success, so "never" is skipped once the negated check succeeds. CounterNode(n)
            // reports Running for n ticks. RepeaterNode(child, 2) runs its child once per tick.
            var tree = new SelectorNode("and", new Node2[]
            {
                new SetBoolVarNode(a, true),
                new CounterNode(2),
                new SequenceNode("or", new Node2[] { new IfBoolVarNode(unset), new NegationDecorator(new IfBoolVarNode(unset)), new SignalActorNode("never") }),
                new RepeaterNode(new SignalActorNode("rep"), 2),
                new IfThenElseNode(new IfBoolVarNode(a), new SignalActorNode("then"), new SignalActorNode("else")),
                new IfThenElseNode(new IfBoolVarNode(unset), new SignalActorNode("then2"), new AlwaysSucceedNode(new SignalActorNode("else2"))),
                new SignalActorNode("done")
            });
            var entity = new Entity("brain");
            var runner = new TreeRunner(entity, entity);
            runner.SetRootTask(tree);
            runner.SetSignalHandler(signals.Add);
            // CounterNode(2) keeps the tree Running for the first two ticks, and nothing is
            // signalled yet.
            Assert.Equal(NodeStatus.Running, runner.Tick());
            Assert.Equal(NodeStatus.Running, runner.Tick());
            Assert.Empty(signals);
            // The counter now succeeds and the repeater signals "rep" once. It is still Running,
            // so the tick ends there.
            runner.Tick();
            Assert.Equal(new[] { "rep" }, signals);
            // The second "rep" finishes the repeater. The tree then goes on to "then" (a is true),
            // "else2" (unset is not) and "done".
            runner.Tick();
            Assert.Equal(new[] { "rep", "rep", "then", "else2", "done" }, signals);
            Assert.True(runner.GetBoolVariable(a));

            // The first child fails, so the selector fails and "never" is not signalled.
            var failing = new SelectorNode("and", new Node2[] { new IfBoolVarNode(unset), new SignalActorNode("never") });
            runner.SetRootTask(failing);
            Assert.Equal(NodeStatus.Failure, runner.Tick());
            // The counter is Running on the first tick and succeeds on the second, which ends the
            // sequence. The signal count stays at 5.
            runner.SetRootTask(new SequenceNode("or", new Node2[] { new CounterNode(1), new SignalActorNode("never") }));
            runner.Tick();
            runner.Tick();
            Assert.Equal(5, signals.Count);
        }

        [Fact]
        public void RepeaterAndIfThenElseTakeTheResultOfAChildThatRanOverTicks()
        {
            var a = Str.create("a");
            var signals = new List<string>();
            var entity = new Entity("brain");
            var runner = new TreeRunner(entity, entity);
            runner.SetSignalHandler(signals.Add);
            runner.SetRootTask(new SelectorNode("and", new Node2[]
            {
                new SetBoolVarNode(a, true),
                new RepeaterNode(new CounterNode(1), 2),
                new IfThenElseNode(new IfBoolVarNode(a), new CounterNode(1), new SignalActorNode("else")),
                new SignalActorNode("done")
            }));
            // Up to six ticks, stopping at the first signal. Only "done" arrives, which shows that
            // the repeater and the then-branch each waited for their counter and then passed on
            // its success.
            for (var i = 0; i < 6 && signals.Count == 0; i++)
            {
                runner.Tick();
            }
            Assert.Equal(new[] { "done" }, signals);

            signals.Clear();
            // With -1 as the count, each of three ticks gives one signal.
            runner.SetRootTask(new RepeaterNode(new SignalActorNode("once a tick"), -1));
            for (var i = 0; i < 3; i++)
            {
                runner.Tick();
            }
            Assert.Equal(3, signals.Count);
        }

        [Fact]
        public void SubtreesSwitchThroughTheRegistryAndDelaysWaitForGameTime()
        {
            var name = Str.create("testWait");
            var signals = new List<string>();
            Registry.Register(name, new SelectorNode("wait", new Node2[] { new DelayNode(100), new SignalActorNode("waited") }));
            var entity = new Entity("brain");
            var runner = new TreeRunner(entity, entity);
            runner.SetSignalHandler(signals.Add);
            // SetSubtreeNode swaps the runner's root to the registered tree. That tick returns
            // Failure, and the root is now the registered tree.
            runner.SetRootTask(new SelectorNode("switch", new Node2[] { new SetSubtreeNode(Registry.Store, name), new LookupNode(Registry.Store, Str.create("missing")) }));
            Assert.Equal(NodeStatus.Failure, runner.Tick());
            Assert.Same(Registry.Lookup(name), runner.GetRootTask());
            Assert.Equal(NodeStatus.Running, runner.Tick());
            // A second of game time that passes while paused doesn't count toward the delay. The
            // 0.2 s after unpausing is enough for DelayNode(100) to let "waited" through.
            GameClock.setPause(true);
            GameClock.Update(1f);
            runner.Tick();
            GameClock.setPause(false);
            Assert.Empty(signals);
            GameClock.Update(0.2f);
            runner.Tick();
            Assert.Equal(new[] { "waited" }, signals);
            runner.SetRootTask(new SetSubtreeNode(Registry.Store, Str.create("missing")));
            // Switching to a name that is not registered throws on the tick.
            Assert.Throws<InvalidOperationException>(() => runner.Tick());
        }

        [Fact]
        public void PathFollowingMovesAtItsSpeedTurnsChangesLayerAndFinishes()
        {
            var walker = Walker(0.1f, new Vector3(1f, 0f, 1f), new Vector3(1f, 1f, 3f));
            var follow = Get<PathFollowComponent>(walker, PathFollowComponent.PathFollowComponentTypeId);
            var position = Get<PositionComponent>(walker, PositionComponent.PositionComponentTypeId);
            var direction = Get<DirectionComponent>(walker, DirectionComponent.DirectionComponentTypeId);
            var layer = Get<LayerComponent>(walker, LayerComponent.LayerTypeId);
            var finished = 0;
            follow.OnFinished = () => finished++;
            var system = new PathFollowSystem();
            // After one update at speed 0.1 the walker has moved 0.1 along x toward the first
            // point, is facing angle 0 and is on layer 1, the z of that point.
            system.update(1f / 60f);
            Assert.Equal("(0.10, 0.00)", ((Vector2)position.GetPosition()).ToString());
            Assert.Equal(0f, direction.Angle);
            Assert.Equal(1, layer.GetLayerNumber());
            // After 13 updates the first point, 1 unit away, has been passed after 10 steps. The
            // walker now heads up y, at an angle near pi/2 (about 1.571), on layer 3, the z of the
            // second point.
            for (var i = 0; i < 12; i++)
            {
                system.update(1f / 60f);
            }
            Assert.InRange(direction.Angle, 1.4f, 1.6f);
            Assert.Equal(3, layer.GetLayerNumber());
            // 33 updates in all is more than the 20 steps the two unit legs need. The walker stops
            // on the last point, stops following and calls OnFinished exactly once.
            for (var i = 0; i < 20; i++)
            {
                system.update(1f / 60f);
            }
            Assert.Equal("(1.00, 1.00)", ((Vector2)position.GetPosition()).ToString());
            Assert.False(follow.IsFollowing);
            Assert.Equal(1, finished);

            var fast = Walker(10f, new Vector3(2f, 0f, 0f));
            // This walker uses real time, and update is passed 0, yet it moves 0.25 after the
            // clock advanced 1/60 s. The walker whose StopCondition is true doesn't move and stops
            // following.
            Get<MovementSettings>(fast, MovementSettings.MovementSettingsTypeId).UseRealTime = true;
            var stopped = Walker(0.1f, new Vector3(2f, 0f, 0f));
            Get<PathFollowComponent>(stopped, PathFollowComponent.PathFollowComponentTypeId).StopCondition = () => true;
            GameClock.Update(1f / 60f);
            system.update(0f);
            Assert.Equal(0.25f, Get<PositionComponent>(fast, PositionComponent.PositionComponentTypeId).X);
            Assert.Equal(0f, Get<PositionComponent>(stopped, PositionComponent.PositionComponentTypeId).X);
            Assert.False(Get<PathFollowComponent>(stopped, PathFollowComponent.PathFollowComponentTypeId).IsFollowing);

            // a walker without a layer walks all the same
            var layerless = Place("layerless", 0f, 0f);
            layerless.attach(new PathFollowComponent { IsFollowing = true }).Path.Add(new Vector3(1f, 0f, 1f));
            layerless.attach(new SpeedComponent()).Speed = 0.1f;
            layerless.attach(new MovementSettings());
            system.update(1f / 60f);
            // Compares x to 3 decimal places.
            Assert.Equal(0.1f, Get<PositionComponent>(layerless, PositionComponent.PositionComponentTypeId).X, 3);
        }

        [Fact]
        public void CameraSwitchKeepsTheCurrentCameraWithinTheDeviation()
        {
            var entity = Place("mesh", 0f, 0f);
            var animator = BaseObject.createObject<MeshAnimator>("worker");
            animator.load("worker");
            var mesh = entity.attach(new MeshComponent());
            mesh.MeshAnimator = animator;
            var direction = entity.attach(new DirectionComponent());
            direction.UseAngle = true;
            var system = new CameraSwitchSystem();
            // An angle of 0.42 still gives camera 0, while 0.5 gives camera 1.
            direction.Angle = 0.42f;
            system.update(0f);
            Assert.Equal(0, animator.getCameraIndex());
            direction.Angle = 0.5f;
            system.update(0f);
            Assert.Equal(1, animator.getCameraIndex());
            direction.Angle = -Mathf.PI / 2f;
            system.update(0f);
            Assert.Equal(6, animator.getCameraIndex());
            // With UseAngle off, the direction vector decides: facing -x gives camera 4.
            direction.UseAngle = false;
            direction.SetDirection(new Vector2(-3f, 0f), true);
            system.update(0f);
            Assert.Equal(4, animator.getCameraIndex());
            // A disabled mesh keeps its camera even though the direction changes.
            mesh.IsEnabled = false;
            direction.SetDirection(new Vector2(0f, 1f), true);
            system.update(0f);
            Assert.Equal(4, animator.getCameraIndex());
        }

        /// <summary>
        /// A manual-update system over entities that have a Blackboard. It counts how many times
        /// ProcessEntity is called.
        /// </summary>
        private class Once : ManualUpdateSystemBase
        {
            public int Calls;

            public Once() : base(ErrorLog.Filters.Filter(new[] { typeof(Blackboard) }).compile())
            {
            }

            protected override void ProcessEntity(Game.Systems.SystemContext entity, float deltaTime) => Calls++;
        }

        [Fact]
        public void PerFrameSystemsUpdateTransformsAndAnimatorsAndManualSystemsRunOnce()
        {
            var moved = Place("moved", 3f, 4f);
            // This entity has a position but no owner, so the transform system leaves its
            // NeedsTransformUpdate flag set. The owned entity's transform moves to (3, 4, 0) and
            // its flag is cleared.
            var broken = new Entity("broken");
            broken.attach(new PositionComponent()).X = 1f;
            new TransformUpdateSystem().update(0f);
            var position = Get<PositionComponent>(moved, PositionComponent.PositionComponentTypeId);
            Assert.Equal("(3.00, 4.00, 0.00)", position.GetOwner().transform.position.ToString());
            Assert.False(position.NeedsTransformUpdate);
            Assert.True(Get<PositionComponent>(broken, PositionComponent.PositionComponentTypeId).NeedsTransformUpdate);

            var animator = BaseObject.createObject<MeshAnimator>("worker");
            animator.load("worker");
            var loops = 0;
            animator.setEndAnimationHook(() => loops++);
            var update = moved.attach(new UpdateComponent());
            update.Target = animator;
            // update is passed 0, yet the end hook fires once after GameClock advanced 0.6 s. Once
            // the UpdateComponent is disabled, the hook no longer fires.
            GameClock.Update(0.6f);
            new MeshUpdateSystem().update(0f);
            Assert.Equal(1, loops);
            update.IsEnabled = false;
            GameClock.Update(0.6f);
            new MeshUpdateSystem().update(0f);
            Assert.Equal(1, loops);

            // Place gave moved a Blackboard and broken has none. A count of 1 after two updates
            // shows that the second update processed nothing.
            var once = new Once();
            once.update(0f);
            once.update(0f);
            Assert.Equal(1, once.Calls);
        }

        [Fact]
        public void ComponentsSaveTheirStateFinishStoppingAndReset()
        {
            var animator = BaseObject.createObject<MeshAnimator>("worker");
            animator.load("worker");
            var saved = new AnimatorComponent();
            saved.SetEnabledAtRuntime(false);
            saved.SetStopAnimationOnExit(true);
            var json = new ni.serialization.JsonSerializer();
            saved.serialize(json);
            var loaded = new AnimatorComponent();
            // The loaded component starts with its flags off until unSerialize sets them. Loading
            // stop-on-exit puts it in the finalizing state.
            loaded.Initialize(animator, true);
            loaded.unSerialize(json);
            Assert.False(loaded.GetEnabledAtRuntime());
            Assert.True(loaded.IsFinalizing());
            var stopped = 0;
            // A callback given while finalizing has still not run after finalizing ends. Once
            // finished, StopAnimation calls its callback at once.
            loaded.StopAnimation(() => stopped++);
            loaded.update(0f, 0.6f);
            Assert.False(loaded.IsFinalizing());
            Assert.True(loaded.CanAnimate());
            Assert.Equal(0, stopped);
            loaded.StopAnimation(() => stopped++);
            Assert.Equal(1, stopped);

            var layer = new LayerComponent();
            var changes = new List<string>();
            var listener = ErrorLog.Events.registerListener<LayerChangedEvent>(e => changes.Add(e.OldLayer + ">" + e.NewLayer));
            layer.SetLayerNumber(3);
            layer.SetLayerNumber(3);
            listener.unlisten();
            // The first change reports -1 as the old layer. Setting the same number again fires no
            // event.
            Assert.Equal(new[] { "-1>3" }, changes);
            json = new ni.serialization.JsonSerializer();
            layer.serialize(json);
            var loadedLayer = new LayerComponent();
            loadedLayer.unSerialize(json);
            Assert.Equal(3, loadedLayer.GetLayerNumber());

            var blackboard = new Blackboard();
            blackboard.Variables.Set(Worker, 1);
            // Reset clears the blackboard's variables, and ExecutionComponent.Reset drops its
            // runner.
            blackboard.Reset();
            Assert.Null(blackboard.Variables.Get(Worker));
            var execution = new ExecutionComponent { Execution = new TreeRunner(null, null) };
            execution.Reset();
            Assert.Null(execution.Execution);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using Affect;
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
    [CollectionDefinition("ai", DisableParallelization = true)]
    public class AiCollection
    {
    }

    [Collection("ai")]
    public class AiTests
    {
        private class Record : ActionBase
        {
            public readonly List<string> Seen = new List<string>();

            public override void process(FeatureBase feature, Entity entity, SortedSets.ActionCallback complete)
            {
                Seen.Add(entity.ToString());
                base.process(feature, entity, complete);
            }
        }

        private static readonly Str Worker = Str.create("worker");

        public AiTests()
        {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "src", "Assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Application.dataPath = Path.Combine(dir, "src", "Assets");
            if (Registry.Lookup(SystemStrings.str_idle) == null)
            {
                TaltedexAI.initAI();
            }
        }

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

        [Fact]
        public void WorkerTakesQueuedWorkWalksWorksFinishesAndParks()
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
            var completed = new Record();
            feature.workCompletedFeature = new FeatureBase();
            feature.workCompletedFeature.actions.Add(completed);
            var log = new List<string>();
            ErrorLog.Events.registerListener<StartWorkOnItemEvent>(e => log.Add("start"));
            var finish = ErrorLog.Events.registerListener<FinishWorkOnItemEvent>(e => log.Add("finish " + e.myWorker));
            var runner = worker.getComponent<ExecutionComponent>(ExecutionComponent.ExecutionComponentTypeId).Execution;
            var position = worker.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId);
            var targetBoard = target.getComponent<Blackboard>(Blackboard.BlackboardTypeId);
            try
            {
                Frames(10);
                ErrorLog.Events.fireEvent(new AddEntityToQueueEvent(target, feature));
                Frames(400, () => log.Count > 0);
                Console.WriteLine(string.Join(",", log) + " pos " + position.GetPosition());
                var progress = new List<float>();
                Frames(400, () => { var bar = UnitWorkNode.GetProgressBar(targetBoard); if (bar != null) progress.Add(bar.getValue()); return log.Count > 1; });
                Console.WriteLine(string.Join(",", log) + " progress " + string.Join(" ", progress) + " seen " + string.Join(",", completed.Seen));
                Frames(1000, () => runner.GetRootTask() == Registry.Lookup(SystemStrings.str_idle));
                Console.WriteLine("pos " + position.GetPosition() + " root " + runner.GetRootTask().GetName());
            }
            finally
            {
                worker.destroy();
                target.destroy();
                home.destroy();
                finish.unlisten();
            }
        }
    }
}

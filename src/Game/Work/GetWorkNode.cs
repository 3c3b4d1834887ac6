/*
 * Behavior tree node that tries to give the unit a new job from the work queue. It fails at once
 * if the unit's uncancelled current work has the bag result in its first actor data entry for the
 * unit's role. Searches are throttled per role through a static map of last search times, shared
 * by every unit of that role. Otherwise it calls freeWorker and then acceptWork for the role, and
 * succeeds only when acceptWork returns true.
 */
using Game.Units;
using ni.utils.str;

namespace Game.Work {
    public class GetWorkNode : global::Affect.Node2 {
        private static global::Affect.ValueMap<ni.utils.str.Str, float> lastSearchTimes = new global::Affect.ValueMap<ni.utils.str.Str, float>();

        public GetWorkNode() : base("GetWork") { }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            global::BehaviorTree.Composites.WorkerComponent worker = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);

            Str actorRole = entity.getComponent<ActorComponent>(ActorComponent.ActorComponentTypeId).Actor.getRole();

            // check if we are have cached work
            if(worker.CurrentWork != null && worker.IsCancelled == false) {
                if(worker.CurrentWork.getActorData(actorRole, 0).myResult == ni.game.logic.SystemStrings.str_bagResult) {
                    return global::Hashing.NodeStatus.Failure;
                }
            }

            Str actorRole1 = entity.getComponent<ActorComponent>(ActorComponent.ActorComponentTypeId).Actor.getRole();
            float tNow = global::TweenEditor.GameClock.GetTime();

            float lastFindWTForRole = lastSearchTimes.Get(actorRole1);
            // For example, a search at 10.0 makes every unit of that role fail here until the
            // clock reaches 10.25.
            if(tNow - lastFindWTForRole < 0.25f) {
                return global::Hashing.NodeStatus.Failure;
            }

            // The time is recorded before the queue calls, so a failed accept still starts the
            // cooldown.
            lastSearchTimes.Set(actorRole1, tNow);

            ni.game.logic.workqueue.UnitWorkQueue.freeWorker(actorRole1, entity);

            if(ni.game.logic.workqueue.UnitWorkQueue.acceptWork(actorRole1, entity)) {
                return global::Hashing.NodeStatus.Success;
            }

            return global::Hashing.NodeStatus.Failure;
        }
    }
}

/*
 * Condition node built with an expected result. It succeeds when the worker has current work whose
 * first actor data entry for the entity's role carries that result. With no current work it fails.
 * The role is read before that check, so an ActorComponent is required even then.
 */
using ni.utils.str;

namespace Game.Work {
    public class IsWorkResultNode : global::Affect.Node2 {
        private Str expectedResult;

        public IsWorkResultNode(Str aResult) : base("IsWorkResult") {
            expectedResult = aResult;
        }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            global::BehaviorTree.Composites.WorkerComponent worker = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);
            Str ActorRole = entity.getComponent<global::Game.Units.ActorComponent>(global::Game.Units.ActorComponent.ActorComponentTypeId).Actor.getRole();

            // Index 0 means only the role's first actor data entry is compared.
            if(worker.CurrentWork != null && worker.CurrentWork.getActorData(ActorRole, 0).myResult == expectedResult) {
                return global::Hashing.NodeStatus.Success;
            }

            return global::Hashing.NodeStatus.Failure;
        }
    }
}

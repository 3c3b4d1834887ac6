/*
 * Condition node that succeeds when the work queue reports work for the entity's actor role. An
 * entity without an ActorComponent fails rather than throwing, because the null check comes before
 * the role lookup.
 */
using Game.Units;

namespace Game.Work {
    public class IfThereIsWorkNode : global::Affect.Node2 {
        public IfThereIsWorkNode() : base("IfThereIsWork") { }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            ActorComponent actorComponent = entity.getComponent<ActorComponent>(ActorComponent.ActorComponentTypeId);

            if(actorComponent != null && ni.game.logic.workqueue.UnitWorkQueue.isThereWork(actorComponent.Actor.getRole())) {
                return global::Hashing.NodeStatus.Success;
            }

            return global::Hashing.NodeStatus.Failure;
        }
    }
}

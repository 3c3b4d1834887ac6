/*
 * Condition node that succeeds when the entity's WorkerComponent is marked cancelled and fails
 * otherwise. The component is read without a null check, so the entity must have one. The node
 * never returns Running.
 */
namespace Game.Work {
    public class IfWorkCancelledNode : global::Affect.Node2 {
        public IfWorkCancelledNode() : base("IfWorkCancelled") {
        }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            global::BehaviorTree.Composites.WorkerComponent worker = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);

            if(worker.IsCancelled == true) {
                return global::Hashing.NodeStatus.Success;
            }

            return global::Hashing.NodeStatus.Failure;
        }
    }
}

/*
 * Action node that sends the worker to its base entity at its base dot, but only when both the
 * WorkerComponent and its WorkerBase are set. It returns Success in every case, including when
 * nothing was sent.
 */
namespace Game.Work {
    public class ReturnToBaseNode : global::Affect.Node2 {
        public ReturnToBaseNode() : base("ReturnToBaseNode") { }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            global::BehaviorTree.Composites.WorkerComponent worker = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);

            if(worker != null) {
                if(worker.WorkerBase != null) {
                    ni.game.units.UnitsManager.sendCharacterToBase(entity, worker.WorkerBase.myWorkerBaseEntity, ni.utils.str.Str.create(worker.WorkerBase.myDot));
                }
            }

            return global::Hashing.NodeStatus.Success;
        }
    }
}

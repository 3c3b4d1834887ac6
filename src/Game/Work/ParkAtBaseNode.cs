/*
 * Action node that hands the entity to the work queue's parkWorkerAtBase and always returns
 * Success, whatever that call does.
 */
namespace Game.Work {
    public class ParkAtBaseNode : global::Affect.Node2 {
        public ParkAtBaseNode() : base("ParkAtBaseNode") {
        }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            ni.game.logic.workqueue.UnitWorkQueue.parkWorkerAtBase(entity);

            return global::Hashing.NodeStatus.Success;
        }
    }
}

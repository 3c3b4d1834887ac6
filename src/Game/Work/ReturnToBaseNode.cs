namespace Game.Work {
    public class ReturnToBaseNode : global::Affect.Node2 {
        public ReturnToBaseNode() : base("ReturnToBaseNode") { }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            global::BehaviorTree.Composites.WorkerComponent wt = entity.getComponent<global::BehaviorTree.Composites.WorkerComponent>(global::BehaviorTree.Composites.WorkerComponent.WorkerComponentTypeId);

            if(wt != null) {
                if(wt.WorkerBase != null) {
                    ni.game.units.UnitsManager.sendCharacterToBase(entity, wt.WorkerBase.myWorkerBaseEntity, ni.utils.str.Str.create(wt.WorkerBase.myDot));
                }
            }

            return global::Hashing.NodeStatus.Success;
        }
    }
}

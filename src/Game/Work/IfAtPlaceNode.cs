/*
 * Condition node that succeeds once the entity's PathFollowComponent is no longer following,
 * whether PathFollowSystem ended the path or a node cleared the flag. It fails otherwise and never
 * returns Running.
 */
namespace Game.Work {
    public class IfAtPlaceNode : global::Affect.Node2 {
        public IfAtPlaceNode() : base("IfAtPlace") {
        }
        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            global::Game.Units.PathFollowComponent comp = entity.getComponent<global::Game.Units.PathFollowComponent>(global::Game.Units.PathFollowComponent.PathFollowComponentTypeId);

            if(comp.IsFollowing == false) { // все точки успешно пройдены
                return global::Hashing.NodeStatus.Success;
            }

            return global::Hashing.NodeStatus.Failure;
        }
    }
}

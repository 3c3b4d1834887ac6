/*
 * Action node that writes a true or false value, fixed at construction, into the entity's
 * PathFollowComponent.IsFollowing and always succeeds. Writing false makes IfAtPlaceNode succeed
 * and makes PathFollowSystem skip the entity.
 */
namespace Game.Work {
    public class SetFollowFlagNode : global::Affect.Node2 {
        private bool followFlag;

        public SetFollowFlagNode(bool aFollow) : base("SetFollowFlag") {
            followFlag = aFollow;
        }

        public override global::Hashing.NodeStatus Run(Entity entity, global::Affect.TreeRunner context, global::Hashing.NodeStatus previousState = global::Hashing.NodeStatus.Running) {
            entity.getComponent<global::Game.Units.PathFollowComponent>(global::Game.Units.PathFollowComponent.PathFollowComponentTypeId).IsFollowing = followFlag;

            return global::Hashing.NodeStatus.Success;
        }
    }
}

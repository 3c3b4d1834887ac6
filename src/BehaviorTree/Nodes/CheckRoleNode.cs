/*
 * Succeeds when the role read from the entity's RoleHolder equals the role given at construction
 * and fails otherwise, finishing in one call and ignoring the incoming status.
 */
using ni.utils.str;
using Affect;
using Game.Units;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class CheckRoleNode : Node2
    {
        private Str m_role;

        public CheckRoleNode(Str role) : base("CheckRole")
        {
            m_role = role;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var role = entity.GetFeature<RoleHolder>(RoleHolder.RoleHolderTypeId).RoleInfo.getRole();

            if (role == m_role)
            {
                return NodeStatus.Success;
            }
            else
            {
                return NodeStatus.Failure;
            }
        }
    }
}

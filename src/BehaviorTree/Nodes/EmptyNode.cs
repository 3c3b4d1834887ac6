/*
 * Finishes with Success on the first call, ignoring the entity, the runner and the incoming
 * status.
 */
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class EmptyNode : Node2
    {
        public EmptyNode() : base("EmptyNode")
        {
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            return NodeStatus.Success;
        }
    }
}

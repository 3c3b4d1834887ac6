/*
 * Runs an optional child on its own pushed state and reports Success once the child is done,
 * whatever the child returned; with no child it succeeds at once.
 */
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class AlwaysSucceedNode : Node2
    {
        private Node2 m_child;

        public AlwaysSucceedNode(Node2 child = null) : base("AlwaysSuccess")
        {
            m_child = child;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            if (m_child != null)
            {
                context.PushTask(m_child);

                state = m_child.Evaluate(entity, context, NodeStatus.Running);

                // While the child runs, Running is passed up with the child's state left pushed.
                if (state == NodeStatus.Running)
                {
                    return NodeStatus.Running;
                }

                context.PopTask(m_child);
            }

            return NodeStatus.Success;
        }
    }
}

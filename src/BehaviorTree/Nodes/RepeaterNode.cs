/*
 * Runs its child repeatedly, at most one finished run per call, counting finished runs in the
 * NodeState's childIndex. It succeeds when the count reaches m_count, whatever the child returned.
 */
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;


namespace BehaviorTree.Nodes
{
    public class RepeaterNode : Node2
    {
        private Node2 m_child;
        private int m_count;

        public RepeaterNode(Node2 child, int count) : base("Repeater")
        {
            m_child = child;
            m_count = count;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var ctx = context.GetCurrentState();

            // a resumed child has finished: count it
            if (state != NodeStatus.Running)
            {
                ctx.childIndex++;
                if (ctx.childIndex == m_count)
                {
                    return NodeStatus.Success;
                }
            }

            context.PushTask(m_child);

            // run our child node
            var rtn = m_child.Evaluate(entity, context);

            // run forever
            if (m_count == -1 && rtn == NodeStatus.Running)
            {
                return NodeStatus.Running;
            }

            // A child that finished in this call is counted and popped, and the node still returns
            // Running unless the count is reached. Example: with count 3 and a child that succeeds
            // at once, the calls give Running, Running, then Success. A count below 1 never
            // matches, because the counter is already 1 after the first run.
            if (rtn != NodeStatus.Running)
            {
                ctx.childIndex++;
                context.PopTask(m_child);
            }
            if (ctx.childIndex == m_count)
            {
                return NodeStatus.Success;
            }

            return NodeStatus.Running;
        }
    }
}

/*
 * Runs a condition node, then the then-branch on Success or the else-branch on any other finished
 * status. It resumes across ticks by recording in the NodeState's activeCondition which child it
 * last started.
 */
using UnityEngine;
using Affect;
using BehaviorTree.Nodes;
using Game.Work;
using Hashing;

namespace BehaviorTree.Composites
{
    public class IfThenElseNode : CompositeNode
    {
        private Node2 m_if;
        private Node2 m_then;
        private Node2 m_else;

        public IfThenElseNode(Node2 condition, Node2 thenNode, Node2 elseNode, Node2 extra = null) : base("IfThenElse")
        {
            m_if = condition;
            m_then = thenNode;
            m_else = elseNode;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            // activeCondition is null before the condition starts, m_if while the condition runs
            // or has just finished, and m_then or m_else while a branch runs.
            var ctx = context.GetCurrentState();

            // A finished status that did not come from the condition belongs to a resumed branch,
            // so it becomes this node's own result.
            if (state != NodeStatus.Running && ctx.activeCondition != m_if)
            {
                return state;
            }

            if (ctx.activeCondition == null)
            {
                context.PushTask(m_if);

                state = m_if.Evaluate(entity, context, NodeStatus.Running);

                ctx.activeCondition = m_if;

                // The condition is still running and its state stays pushed. When it finishes,
                // Execute calls back here with its result while activeCondition equals m_if, which
                // goes straight to the branch choice.
                if (state == NodeStatus.Running)
                {
                    return NodeStatus.Running;
                }

                context.PopTask(m_if);
            }

            if (ctx.activeCondition != null)
            {
                if (state == NodeStatus.Success)
                {
                    context.PushTask(m_then);

                    state = m_then.Evaluate(entity, context, NodeStatus.Running);
                    if (state == NodeStatus.Running)
                    {
                        ctx.activeCondition = m_then;
                        return NodeStatus.Running;
                    }
                    context.PopTask(m_then);
                }
                else
                {
                    context.PushTask(m_else);

                    state = m_else.Evaluate(entity, context, NodeStatus.Running);
                    if (state == NodeStatus.Running)
                    {
                        ctx.activeCondition = m_else;
                        return NodeStatus.Running;
                    }
                    context.PopTask(m_else);
                }
            }
            

            return state;
        }
    }
}

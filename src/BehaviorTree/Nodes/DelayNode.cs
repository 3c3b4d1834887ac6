/*
 * Waits a fixed number of milliseconds, converted to seconds in the constructor, and returns
 * Running until the game clock passes a deadline stored in the NodeState. An optional condition
 * that succeeds ends the wait early.
 */
using ni.utils.math;
using Affect;
using Game.Work;
using Hashing;
using TweenEditor;

namespace BehaviorTree.Nodes
{
    public class DelayNode : Node2
    {
        private float m_delay;
        private Node2 m_condition;

        public DelayNode(int delayMs, Node2 condition = null) : base("Delay")
        {
            m_delay = delayMs / 1000f;
            m_condition = condition;
        }

        public override NodeStatus Evaluate(GameContext entity,
                               TreeRunner context,
                               NodeStatus state = NodeStatus.Running)
        {
            if (m_condition != null)
            {
                // The condition is evaluated on every call on this node's own state, with no push,
                // and receives the incoming status.
                var cond = m_condition.Evaluate(entity, context, state);
                if (cond == NodeStatus.Success)
                {
                    return NodeStatus.Success;
                }
            }

            var ctx = context.GetCurrentState();
            // A timer of 0 means no deadline is set yet, so the deadline is armed once per push.
            // Example: 1500 ms at clock 10.0 gives a deadline of 11.5.
            if (ctx.timer == 0)
            {
                ctx.timer = GameClock.GetTime(true) + m_delay;
            }

            if (ctx.timer > GameClock.GetTime(true))
            {
                return NodeStatus.Running;
            }

            return NodeStatus.Success;
        }
    }
}

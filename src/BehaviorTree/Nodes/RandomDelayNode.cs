/*
 * Like a fixed delay, except that the wait is drawn by NIMathUtils.randomNormal between delay
 * minus variance and delay plus variance, in milliseconds. An optional condition that succeeds
 * ends the wait early.
 */
using ni.utils.math;
using Affect;
using Game.Work;
using Hashing;
using TweenEditor;

namespace BehaviorTree.Nodes
{
    public class RandomDelayNode : Node2
    {
        private int m_delay;
        private int m_variance;
        private Node2 m_condition;

        public RandomDelayNode(int delayMs, int varianceMs, Node2 condition = null) : base("Delay")
        {
            m_delay = delayMs;
            m_variance = varianceMs;
            m_condition = condition;
        }

        public override NodeStatus Evaluate(GameContext entity,
                               TreeRunner context,
                               NodeStatus state = NodeStatus.Running)
        {
            if (m_condition != null)
            {
                var cond = m_condition.Evaluate(entity, context, state);
                if (cond == NodeStatus.Success)
                {
                    return NodeStatus.Success;
                }
            }

            var ctx = context.GetCurrentState();
            if (ctx.timer == 0)
            {
                // Example: 2000 and 500 give a draw between 1500 and 2500, that is 1.5 to 2.5 s
                // after the current clock. The draw happens only while timer is 0, so later ticks
                // keep the same deadline.
                float delay = NIMathUtils.randomNormal(m_delay - m_variance, m_delay + m_variance) / 1000f;
                ctx.timer = GameClock.GetTime(true) + delay;
            }

            if (ctx.timer > GameClock.GetTime(true))
            {
                return NodeStatus.Running;
            }

            return NodeStatus.Success;
        }
    }
}

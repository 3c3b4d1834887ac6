/*
 * Turns the entity's heading toward a fixed target angle in steps of AngleStep, waiting m_delay
 * seconds before each step, and succeeds once the heading equals the target. The wait deadline is
 * kept in the NodeState timer and is re-armed after every step.
 */
using UnityEngine;
using ni.utils.math;
using Affect;
using Game.Units;
using Game.Work;
using Hashing;
using TweenEditor;

namespace BehaviorTree.Nodes
{
    public class LookAtUserNode : Node2
    {
        private readonly float m_delay;

        private const float TargetAngle = 4.712389f;

        private const float AngleStep = 0.3926991f;

        public LookAtUserNode(int delayMs) : base("LookAtUserNode")
        {
            m_delay = delayMs / 1000f;
        }

        public override NodeStatus Evaluate(GameContext entity,
                               TreeRunner context,
                               NodeStatus state = NodeStatus.Running)
        {
            var ctx = context.GetCurrentState();
            if (NIMathUtils.zero(ctx.timer))
            {
                ctx.timer = GameClock.GetTime(true) + m_delay;
            }

            var due = ctx.timer;
            var now = GameClock.GetTime(true);
            // The node stays Running up to and including the deadline, and moves on only once the
            // clock is strictly past it.
            if (due - now >= 0.0f)
            {
                return NodeStatus.Running;
            }

            var heading = entity.GetFeature<HeadingComponent>(HeadingComponent.HeadingComponentTypeId);
            var angle = heading.GetHeading();

            // A negative heading is shifted up by 2π so that it can be compared with the positive
            // target.
            if (angle < 0)
            {
                angle += 2.0f * Mathf.PI;
            }

            var target = TargetAngle;
            
            if (NIMathUtils.equal(target, angle))
            {
                return NodeStatus.Success;
            }
            else
            {
                // The direction follows the sign of target minus angle, and the step is clamped so
                // it never overshoots. Example: a heading of 4.0 steps to 4.3927, then 4.7854 is
                // clamped to 4.712389, and the step after the next delay sees equality and
                // succeeds.
                if (target - angle > 0)
                {
                    angle += AngleStep;

                    if (angle > target)
                    {
                        angle = target;
                    }
                }
                else
                {
                    angle -= AngleStep;

                    if (angle < target)
                    {
                        angle = target;
                    }
                }

                heading.SetHeading(angle);
            }

            ctx.timer = GameClock.GetTime(true) + m_delay;

            return NodeStatus.Running;
        }
    }
}

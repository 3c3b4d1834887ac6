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
            if (due - now >= 0.0f)
            {
                return NodeStatus.Running;
            }

            var heading = entity.GetFeature<HeadingComponent>(HeadingComponent.HeadingComponentTypeId);
            var a0 = heading.GetHeading();

            if (a0 < 0)
            {
                a0 += 2.0f * Mathf.PI;
            }

            var a1 = TargetAngle;
            
            if (NIMathUtils.equal(a1, a0))
            {
                return NodeStatus.Success;
            }
            else
            {
                if (a1 - a0 > 0)
                {
                    a0 += AngleStep;

                    if (a0 > a1)
                    {
                        a0 = a1;
                    }
                }
                else
                {
                    a0 -= AngleStep;

                    if (a0 < a1)
                    {
                        a0 = a1;
                    }
                }

                heading.SetHeading(a0);
            }

            ctx.timer = GameClock.GetTime(true) + m_delay;

            return NodeStatus.Running;
        }
    }
}

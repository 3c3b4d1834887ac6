/*
 * Waits the given duration, converted from milliseconds to seconds, using the NodeState timer as a
 * deadline; it returns Running until the game clock is past the deadline and then Success.
 */
using ni.utils.math;
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;
using SortedSets;
using TweenEditor;

namespace BehaviorTree.Nodes
{
    public class TweenNode : Node2
    {
        private readonly float m_duration;

        public TweenNode(int durationMs, TweenParams tweenParams) : base("TweenNode")
        {
            m_duration = durationMs / 1000f;
        }

        public override NodeStatus Evaluate(GameContext entity,
                               TreeRunner context,
                               NodeStatus state = NodeStatus.Running)
        {
            var ctx = context.GetCurrentState();
            // A timer of 0 means the deadline is not armed yet. Example: 250 ms at clock 3.0 sets
            // 3.25, and the node is still Running at exactly 3.25 because the check uses >= 0.
            if (ctx.timer == 0f)
            {
                ctx.timer = m_duration + GameClock.GetTime(true);
            }

            var due = ctx.timer;
            var now = GameClock.GetTime(true);

            if ((due) - now >= 0.0f)
            {
                return NodeStatus.Running;
            }

            return NodeStatus.Success;
        }
    }
}

/*
 * Returns Running for maxCount calls and then Success, using the NodeState's childIndex as its
 * counter, so the count restarts whenever the node is pushed afresh. Example: maxCount 2 gives
 * Running, Running, Success; a value of 0 or less succeeds at once.
 */
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class CounterNode : Node2
    {
        private int maxCount;

        public CounterNode(int maxCount) : base("Counter")
        {
            this.maxCount = maxCount;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var ctx = context.GetCurrentState();

            if (ctx.childIndex < maxCount)
            {
                ctx.childIndex++;
                return NodeStatus.Running;
            }
            return NodeStatus.Success;
        }
    }
}

/*
 * Does nothing and reports Success immediately, so as a child it never holds the tree in Running.
 */
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class IdleNode : Node2
    {
        public IdleNode() : base("IdleNode")
        {
        }

		public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            return NodeStatus.Success;
        }

    }
}

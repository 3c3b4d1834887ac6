/*
 * Runs its node on the decorator's own state without pushing a new one, and swaps Success with
 * Failure; Running and any other status pass through unchanged.
 */
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class NegationDecorator : Node2
    {
        private Node2 m_node;

        public NegationDecorator(Node2 node) : base("NegationDecorator")
        {
            m_node = node;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            // The incoming status is not forwarded; the node always receives Running.
            var result = m_node.Evaluate(entity, context, NodeStatus.Running);

            if (result == NodeStatus.Success) return NodeStatus.Failure;
            else if (result == NodeStatus.Failure) return NodeStatus.Success;
 
          
            return result;
        }
    }
}

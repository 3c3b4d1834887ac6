/*
 * Writes its message to the Unity console through Debug.Log on every call and succeeds at once.
 */
using UnityEngine;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class TraceNode : Node2
    {
        private readonly string m_message;

        public TraceNode(string message) : base("TraceNode")
        {
            m_message = message;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            Debug.Log(m_message);
            return NodeStatus.Success;
        }
    }
}

/*
 * NodeLookup maps names to nodes. LookupNode evaluates the node registered under its name on every
 * call, so a registration made after the LookupNode was built is still found.
 */
using System.Collections.Generic;
using UnityEngine;
using ni.utils.str;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class NodeLookup : INodeLookup
    {
        private Dictionary<Str, Node2> m_nodes = new Dictionary<Str, Node2>();

        public void Register(Str name, Node2 node)
        {
            // Dictionary.Add throws ArgumentException when the name is already registered.
            m_nodes.Add(name, node);
        }

        public Node2 Lookup(Str name)
        {
            Node2 node = null;
            m_nodes.TryGetValue(name, out node);
            return node;
        }
    }
}
namespace BehaviorTree.Nodes
{
    public class LookupNode : Node2
    {
        private INodeLookup m_lookupNode;
        private Str m_name;

        public LookupNode(INodeLookup lookup, Str name) : base("LookupNode")
        {
            m_lookupNode = lookup;
            m_name = name;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var node = m_lookupNode.Lookup(m_name);
            if (node != null)
            {
                // The target runs on the LookupNode's own state, with no push, and always receives
                // Running; an unknown name gives Failure.
                return node.Evaluate(entity, context, NodeStatus.Running);
            }

            return NodeStatus.Failure;
        }
    }
}

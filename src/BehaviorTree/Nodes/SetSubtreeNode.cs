/*
 * Replaces the runner's root with the node registered under the given name and succeeds. The
 * runner stops resuming its current stack and starts the new root on a later Execute, while nodes
 * already inside their Evaluate calls finish them.
 */
using UnityEngine;
using ni.utils.debug;
using ni.utils.str;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class SetSubtreeNode : Node2
    {
        private INodeLookup m_lookupNode;
        private Str m_name;

        public SetSubtreeNode(INodeLookup lookup, Str name) : base("SetB3")
        {
            m_lookupNode = lookup;
            m_name = name;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var node = m_lookupNode.Lookup(m_name);
            Guard.NullLocalVariable(node, "Cannot find subtree: " + m_name);

            context.SetRootTask(node);

            return NodeStatus.Success;
        }
    }
}

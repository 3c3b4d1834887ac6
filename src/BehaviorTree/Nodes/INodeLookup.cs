/*
 * Resolves a Str name to a Node2 for whatever implements it.
 */
using Affect;
using ni.utils.str;

namespace BehaviorTree.Nodes
{
    public interface INodeLookup
    {
        Node2 Lookup(Str name);
    }
}

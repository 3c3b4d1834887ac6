/*
 * A static facade that forwards node registration and lookup by id to the one shared NodeLookup
 * held in the public Store field.
 */
using BehaviorTree.Nodes;
using ni.utils.str;

namespace Affect
{
    public static class Registry
    {
        public static void Register(Str id, Node2 node)
        {
            Store.Register(id, node);
        }

        public static Node2 Lookup(Str id)
        {
            return Store.Lookup(id);
        }

        public static NodeLookup Store = new NodeLookup();
    }
}

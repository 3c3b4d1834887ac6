using BehaviorTree.Nodes;
using ni.utils.str;

namespace Affect
{
    public static class Registry
    {
        public static void Register(Str id, Node2 node)
        {
            Store.put(id, node);
        }

        public static Node2 Lookup(Str id)
        {
            return Store.get(id);
        }

        public static NodeLookup Store = new NodeLookup();
    }
}

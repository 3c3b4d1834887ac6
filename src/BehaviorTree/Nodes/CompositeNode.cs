/*
 * Holds the ordered child list of a composite behaviour-tree node. Subclasses read it through
 * GetChildren, and callers edit it with AddChild and RemoveChild.
 */
using System.Collections.Generic;

namespace BehaviorTree.Nodes
{
    using Affect;

    public abstract class CompositeNode : Node2
    {
        private readonly List<Node2> m_children;

        protected CompositeNode(string name) : base(name)
        {
            m_children = new List<Node2>();
        }

        protected CompositeNode(string name, Node2[] children) : base(name)
        {
            // The array is copied into a new list, so later edits to the array do not reach the
            // children.
            m_children = new List<Node2>(children);
        }

        protected CompositeNode(string name, List<Node2> children) : base(name)
        {
            // The list passed in is kept as it is, so later changes the caller makes to it show up
            // in the children.
            m_children = children;
        }

        protected List<Node2> GetChildren()
        {
            return m_children;
        }

        public void AddChild(Node2 child)
        {
            m_children.Add(child);
        }

        public void RemoveChild(Node2 child)
        {
            m_children.Remove(child);
        }
    }
}

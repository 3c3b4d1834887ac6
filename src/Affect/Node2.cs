using System.Collections.Generic;
using Game.Work;
using Hashing;

namespace Affect
{
    public abstract class Node2
    {
        private readonly string m_name;

        protected Node2(string name)
        {
            m_name = name;
        }

        public virtual NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running) { return Run((Entity)entity, context, state); }
        public virtual NodeStatus Run(Entity entity, TreeRunner context, NodeStatus previousState = NodeStatus.Running) { return NodeStatus.Failure; }

        public string GetName()
        {
            return m_name;
        }
    }
}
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
            m_children = new List<Node2>(children);
        }

        protected CompositeNode(string name, List<Node2> children) : base(name)
        {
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

/*
 * Base for behavior-tree nodes. Evaluate by default casts the context to Entity and forwards to
 * Run, whose default result is Failure, so a subclass overrides one of the two.
 */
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

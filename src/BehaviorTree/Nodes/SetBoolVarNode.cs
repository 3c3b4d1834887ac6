/*
 * Writes a fixed bool into the runner's variables and succeeds at once; writing false removes the
 * name, so IfBoolVarNode then fails.
 */
using ni.utils.str;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class SetBoolVarNode : Node2
    {
        private Str m_name;
        private bool m_value;

        public SetBoolVarNode(Str name, bool value) : base("SetBoolVar")
        {
            m_name = name;
            m_value = value;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            context.SetBoolVariable(m_name, m_value);
            return NodeStatus.Success;
        }
    }
}

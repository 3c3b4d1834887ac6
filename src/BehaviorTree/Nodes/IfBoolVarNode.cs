/*
 * Tests a runner bool variable: Success when it is true, otherwise Failure. A name that was never
 * set also fails, because SetBoolVariable keeps only the true names.
 */
using ni.utils.str;
using Affect;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class IfBoolVarNode : Node2
    {
        private Str m_name;

        public IfBoolVarNode(Str name) : base("IfBoolVar")
        {
            m_name = name;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            if (context.GetBoolVariable(m_name) == true)
            {
                return NodeStatus.Success;
            }
            else
            {
                return NodeStatus.Failure;
            }

        }
    }
}

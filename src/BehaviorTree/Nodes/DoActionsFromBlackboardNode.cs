/*
 * Invokes the callback stored in the entity blackboard under the given name, if there is one, and
 * succeeds at once, including when there is no blackboard or no callback.
 */
using ni.utils.str;
using UnityEngine;
using Affect;
using Game.Units;
using Game.Work;
using Hashing;
using SortedSets;

namespace BehaviorTree.Nodes
{
    public class DoActionsFromBlackboardNode : Node2
    {
        private Str m_name;

        public DoActionsFromBlackboardNode(Str name) : base("DoActionsFromBlackboard")
        {
            m_name = name;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var localBlackboard = entity.GetFeature<Blackboard>(Blackboard.BlackboardTypeId);

            if (localBlackboard != null)
            {
                // The stored value must be an ActionCallback or null; any other type makes this
                // cast throw InvalidCastException.
                var action = (ActionCallback)localBlackboard.Variables.Get(m_name);
                action?.Invoke();
            }

            return NodeStatus.Success;
        }
    }
}

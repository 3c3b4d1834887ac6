/*
 * Drives the entity blackboard's working-process value from stopped to actions-running to
 * ActionsComplete. On the way it runs the work-completed feature that the actor supplies for the
 * entity's role. It reports Running until the value reads complete or is absent.
 * SetRandomAnimationNode starts from the ActionsComplete value that this node leaves in place.
 */
using UnityEngine;
using ni.utils.debug;
using ni.utils.math;
using ni.utils.str;
using ni.game.logic;
using Affect;
using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class AfterWorkNode : Node2
    {
        private static readonly Str s_actionsRunning = Str.create("workerActionsRunning");
        public static readonly Str ActionsComplete = Str.create("workerActionsComplete");

        public AfterWorkNode() : base("AfterWork")
        {
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var localBlackboard = entity.GetFeature<Blackboard>(Blackboard.BlackboardTypeId);

            // Only the stopped value starts the actions, so repeated ticks while the actions run
            // fall through to the status check below.
            if (localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) == ni.game.logic.SystemStrings.str_stopped)
            {
                localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, s_actionsRunning);
                var actorWorkFeature = entity.GetFeature<ActorWorkComponent>(ActorWorkComponent.ActorWorkComponentTypeId).Actor.myActorWorkFeature;
                var role = entity.GetFeature<RoleHolder>(RoleHolder.RoleHolderTypeId).RoleInfo.getRole();
                var feature = actorWorkFeature.getWorkCompletedWorkerFeature(role);
                if (feature != null)
                {
                    // Until the callback fires, the value stays s_actionsRunning and the node
                    // returns Running; if the callback fires synchronously, this same call returns
                    // Success.
                    feature.doActions(entity, () => localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, ActionsComplete));
                }
                else
                {
                    localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, ActionsComplete);
                    return NodeStatus.Success;
                }
            }

            // Any other value, including values written by other nodes, keeps the node Running.
            if (localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) == null || localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) == ActionsComplete)
            {
                return NodeStatus.Success;
            }
            else
            {
                return NodeStatus.Running;
            }
        }
    }
}

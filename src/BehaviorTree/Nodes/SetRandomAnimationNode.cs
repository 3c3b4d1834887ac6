/*
 * Continues the blackboard working-process state machine after AfterWorkNode. When the value is
 * ActionsComplete, it picks a random animation, starts it once the current one has stopped, and
 * counts animation ends until the chosen animation's idleCount is reached. The value moves to
 * s_animationRunning at the start and to s_animationComplete at the end. The node stays Running in
 * between, then removes the value and succeeds.
 */
using System.Collections.Generic;
using UnityEngine;
using ni.utils.debug;
using ni.utils.math;
using ni.utils.str;
using ni.animation.mesh;
using ni.game.logic;
using Affect;
using Game.Units;
using Game.Work;
using Hashing;
using TweenEditor;


namespace BehaviorTree.Nodes
{
    public class SetRandomAnimationNode : Node2
    {
        private static readonly Str s_animationRunning = Str.create("workerAnimationRunning");
        private static readonly Str s_animationComplete = Str.create("workerAnimationComplete ");

        private readonly ni.game.logic.features.IdleAnimationFeature.Animation[] m_animations;

        public SetRandomAnimationNode(ni.game.logic.features.IdleAnimationFeature.Animation[] animations) : base("SetAnimation")
        {
            m_animations = animations;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var localBlackboard = entity.GetFeature<Blackboard>(Blackboard.BlackboardTypeId);
            // Only ActionsComplete starts a new animation, so later ticks while the animation
            // plays skip this block.
            if (localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) == AfterWorkNode.ActionsComplete)
            {
                localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, s_animationRunning);
                var meshFeature = entity.GetFeature<AnimationComponent>(AnimationComponent.AnimationComponentTypeId);
                var meshRenderingFeature = entity.GetFeature<AnimatorComponent>(AnimatorComponent.AnimatorComponentTypeId);

                ni.game.logic.features.IdleAnimationFeature.Animation animation = null;

                // One animation is picked per start. Its sequence, the camera and the sound are
                // applied in the StopAnimation callback below, so they take effect only after the
                // current animation has stopped.
                animation = m_animations[NIMathUtils.randomNormal(0, m_animations.Length)];

                // set break animation
                meshRenderingFeature.StopAnimation(() =>
                {
                    ni.utils.EntityUtils.setCamera(entity, 6);
                    meshFeature.GetMesh().setSequence(animation.name, SequenceSwitchType.Normal);
                    ErrorLog.Instance.PlaySound("worker_happy", false, 3);
                    meshRenderingFeature.MarkIdle();
                }, SequenceSwitchType.Normal);

                // The counter is reset before the hook is installed, so counting starts at 0.
                localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_idleCount, 0);

                meshFeature.GetMesh().setEndAnimationHook(() =>
                {
                    // Each end of the animation increments the count. Example: with idleCount 3,
                    // ends 1 and 2 store the count, and the third end marks completion and removes
                    // the counter.
                    var idleCount = (int)localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_idleCount);

                    idleCount++;

                    if (idleCount >= animation.idleCount)
                    {
                        localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_workingProcess, s_animationComplete);
                        localBlackboard.Variables.Remove(ni.game.logic.SystemStrings.str_idleCount);
                        return;
                    }

                    localBlackboard.Variables.Set(ni.game.logic.SystemStrings.str_idleCount, idleCount);
                });
            }
            
            // A null value also succeeds. Removing the value leaves the blackboard with no
            // working-process entry for the next run.
            if (localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) == null || localBlackboard.Variables.Get(ni.game.logic.SystemStrings.str_workingProcess) == s_animationComplete)
            {
                localBlackboard.Variables.Remove(ni.game.logic.SystemStrings.str_workingProcess);
                return NodeStatus.Success;
            }
            else
            {
                return NodeStatus.Running;
            }
        }
    }
}

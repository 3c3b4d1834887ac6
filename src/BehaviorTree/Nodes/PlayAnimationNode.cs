/*
 * Sets the entity mesh's animation sequence and succeeds at once, without waiting for the
 * animation to play; when no name can be resolved, the mesh's default sequence is used.
 */
using ni.utils.str;
using ni.animation.mesh;
using Affect;
using Game.Units;
using Game.Work;
using Hashing;

namespace BehaviorTree.Nodes
{
    public class PlayAnimationNode : Node2
    {
        private Str m_animation;
        private bool m_fromVariable;

        public PlayAnimationNode(Str animation, bool fromVariable = false) : base("SetAnimation")
        {
            m_animation = animation;
            m_fromVariable = fromVariable;
        }

        public override NodeStatus Evaluate(GameContext entity, TreeRunner context, NodeStatus state = NodeStatus.Running)
        {
            var meshFeature = entity.GetFeature<AnimationComponent>(AnimationComponent.AnimationComponentTypeId);

            if (m_animation != null)
            {
                // With fromVariable, m_animation names a runner string variable whose value is the
                // sequence name.
                if (m_fromVariable)
                {
                    var name = context.GetStringVariable(m_animation);
                    if (name != null)
                    {
                        meshFeature.GetMesh().setSequence(Str.create(name), SequenceSwitchType.Normal);
                        return NodeStatus.Success;
                    }
                }
                else
                {
                    meshFeature.GetMesh().setSequence(m_animation, SequenceSwitchType.Normal);
                    return NodeStatus.Success;
                }
            }

            // Reached when m_animation is null or when the named string variable is unset.
            meshFeature.GetMesh().setSequence(meshFeature.GetMesh().getDefaultSequence(), SequenceSwitchType.Normal);
            return NodeStatus.Success;
        }
    }
}

using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using ni.game.based;
using ni.utils.str;

namespace ni.animation.mesh
{
    public static class AnimatorRegistry
    {
        // the animator of Animators/<name>, with the entity that animates it; the level passes false for the last two
        // flags, which nothing here reads
        public static MeshAnimator createFromResource(Str name, bool withCollider = false, bool flag2 = false, bool flag3 = false)
        {
            var animator = BaseObject.createObject<MeshAnimator>(name.String);
            animator.load(name.String);
            if (withCollider)
            {
                animator.gameObject.AddComponent<UnityEngine.SphereCollider>();
            }
            var entity = new Entity(name.String);
            animator.setEntity(entity);
            entity.attach(new MeshAnimatorComponent()).setMeshAnimator(animator);
            entity.attach(new AnimatorComponent()).Initialize(animator, true);
            var update = entity.attach(new UpdateComponent());
            update.Target = animator;
            entity.attach(new UpdaterComponent()).setUpdate(update);
            return animator;
        }
    }
}

namespace Game.Systems
{
    public abstract class AnimationHandle
    {
        public abstract bool isActive();

        public abstract bool isActiveDeeply();

        public abstract void update(float deltaTime, float deltaTimeForGameplay);

        // true when stopped at once (the callback has run), false when the callback runs at the end of the current loop
        public abstract bool _sys_stopFinalization(SortedSets.ActionCallback onFinalized, ni.animation.mesh.SequenceSwitchType switchType);
    }
}

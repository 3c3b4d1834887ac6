namespace Game.Systems
{
    public interface AnimationHandle
    {
        bool isActive();

        bool isActiveDeeply();

        void update(float deltaTime, float deltaTimeForGameplay);

        // true when stopped at once (the callback has run), false when the callback runs at the end of the current loop
        bool _sys_stopFinalization(SortedSets.ActionCallback onFinalized, ni.animation.mesh.SequenceSwitchType switchType);
    }
}

/*
 * Tracks per-entity animation state around an AnimationHandle: whether updates are enabled, and
 * whether the unit is idle, blocked, halted, or waiting for a stop to finish. Initialize must
 * supply the handle before CanAnimate, update or StopAnimation run, because each of them calls the
 * handle without a null check. StopAnimation passes the handle a completion callback,
 * OnStopFinalized. That callback clears the finalizing flag, marks the component idle and then
 * runs the caller's callback. Only enabledAtRuntime and stopAnimationOnExit go through JSON, and
 * loading with stopAnimationOnExit set requests a stop at once.
 */
namespace Game.Units {
    public class AnimatorComponent : global::D.ComponentBase {
        private bool blocked;
        private global::Game.Systems.AnimationHandle animator;
        private bool enabled = true;
        private bool idle = true;
        /// <summary>
        /// Set by StopAnimation when the handle's stop call returns false. While it is true,
        /// further StopAnimation calls return early until OnStopFinalized or ResetFinalizing clears
        /// it.
        /// </summary>
        private bool finalizing;
        private bool halted;
        private bool enabledAtRuntime = true;
        private bool stopAnimationOnExit;
        private global::SortedSets.ActionCallback onStopped;

        public void Initialize(global::Game.Systems.AnimationHandle animator, bool enabled) {
            this.animator = animator;
            this.enabled = enabled;
        }

        public bool GetEnabled() {
            return this.enabled;
        }

        public void SetEnabled(bool value) {
            this.enabled = value;
        }

        public bool GetHalted() {
            return this.halted;
        }

        public void SetHalted(bool value) {
            this.halted = value;
        }

        public global::Game.Systems.AnimationHandle GetAnimator() {
            return this.animator;
        }

        public bool GetEnabledAtRuntime() {
            return this.enabledAtRuntime;
        }

        public void SetEnabledAtRuntime(bool value) {
            this.enabledAtRuntime = value;
        }

        public bool GetStopAnimationOnExit() {
            return this.stopAnimationOnExit;
        }

        public void SetStopAnimationOnExit(bool value) {
            this.stopAnimationOnExit = value;
        }

        /// <summary>
        /// All three conditions must hold; for example, a unit that is idle but blocked gives
        /// false. Because of short-circuit evaluation, the handle is only asked when the unit is
        /// both unblocked and idle.
        /// </summary>
        public bool CanAnimate() {
            return !this.IsBlocked() && this.IsIdle() && this.animator.isActive();
        }

        public bool IsIdle() {
            return this.idle;
        }

        public bool IsFinalizing() {
            return this.finalizing;
        }

        public void MarkIdle() {
            this.SetIdle(true);
        }

        public void StopAnimation(global::SortedSets.ActionCallback onStopped = null, ni.animation.mesh.SequenceSwitchType switchType = ni.animation.mesh.SequenceSwitchType.Normal) {
            if(this.finalizing) { // avoid multiple calls
                return;
            }
            this.onStopped = onStopped;
            // When _sys_stopFinalization returns false, the component marks itself finalizing and
            // idle right away. When it returns true, both flags are left as they are here.
            if(!this.animator._sys_stopFinalization(new global::SortedSets.ActionCallback(this.OnStopFinalized), switchType)) {
                this.finalizing = true;
                this.idle = true;
            }
        }

        /// <summary>
        /// The flags are reset before the caller's callback runs, so that callback already sees the
        /// component idle and able to accept a new StopAnimation.
        /// </summary>
        void OnStopFinalized() {
            this.finalizing = false;
            this.idle = true;
            if(this.onStopped != null) {
                this.onStopped();
            }
        }

        public void SetIdle(bool value) {
            this.idle = value;
        }

        public bool IsBlocked() {
            return this.blocked;
        }

        public void SetBlocked(bool value) {
            this.blocked = value;
        }

        public void ResetFinalizing() {
            this.finalizing = false;
        }

        public override void Reset() {
            this.animator = null;
            this.enabled = true;
            this.blocked = false;
            this.idle = true;
            this.finalizing = false;
            this.halted = false;
            this.enabledAtRuntime = true;
            this.stopAnimationOnExit = false;
        }

        public override void serialize(ni.serialization.JsonSerializer serializer) {
            base.serialize(serializer);

            // Only non-default values are written, matching the defaults that unSerialize passes
            // for missing keys (true for enableAtRuntime, false for stopAnimation).
            if(!this.GetEnabledAtRuntime()) {
                serializer.add("enableAtRuntime", false);
            }

            if(this.GetStopAnimationOnExit()) {
                serializer.add("stopAnimation", true);
            }
        }

        public override void unSerialize(ni.serialization.JsonSerializer serializer) {
            base.unSerialize(serializer);

            this.SetEnabledAtRuntime(serializer.getBool("enableAtRuntime", true));
            this.SetStopAnimationOnExit(serializer.getBool("stopAnimation", false));
            if(this.GetStopAnimationOnExit() == true) {
                this.StopAnimation(null);
            }
        }
        
        /// <summary>
        /// Halted and blocked are not consulted here; only enabled and the handle's deep activity
        /// gate the update.
        /// </summary>
        public void update(float deltaTime, float deltaTimeForGameplay) {
            if(this.enabled == true && this.animator.isActiveDeeply()) {
                this.animator.update(deltaTime, deltaTimeForGameplay);
            }
        }

        public static readonly int AnimatorComponentTypeId = global::Game.Systems.TypeRegistry.Register(typeof(AnimatorComponent)).GetId();
    }
}

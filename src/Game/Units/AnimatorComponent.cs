namespace Game.Units {
    public class AnimatorComponent : global::D.ComponentBase {
        private bool blocked;
        private global::Game.Systems.AnimationHandle animator;
        private bool enabled = true;
        private bool idle = true;
        private bool finalizing;
        private bool halted;
        private bool enabledAtRuntime = true;
        private bool stopAnimationOnExit;
        private global::SortedSets.ActionCallback onStopped;

        public void Initialize(global::Game.Systems.AnimationHandle dock, bool entity) {
            this.animator = dock;
            this.enabled = entity;
        }

        public bool GetEnabled() {
            return this.enabled;
        }

        public void SetEnabled(bool playerPosition) {
            this.enabled = playerPosition;
        }

        public bool GetHalted() {
            return this.halted;
        }

        public void SetHalted(bool event_) {
            this.halted = event_;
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

        public void SetStopAnimationOnExit(bool stopInStartSequence) {
            this.stopAnimationOnExit = stopInStartSequence;
        }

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

        public void StopAnimation(global::SortedSets.ActionCallback v = null, ni.animation.mesh.SequenceSwitchType msg = ni.animation.mesh.SequenceSwitchType.Normal) {
            if(this.finalizing) { // avoid multiple calls
                return;
            }
            this.onStopped = v;
            if(!this.animator._sys_stopFinalization(new global::SortedSets.ActionCallback(this.OnStopFinalized), msg)) {
                this.finalizing = true;
                this.idle = true;
            }
        }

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

        public override void serialize(ni.serialization.JsonSerializer h) {
            base.serialize(h);

            if(!this.GetEnabledAtRuntime()) {
                h.add("enableAtRuntime", false);
            }

            if(this.GetStopAnimationOnExit()) {
                h.add("stopAnimation", true);
            }
        }

        public override void unSerialize(ni.serialization.JsonSerializer h) {
            base.unSerialize(h);

            this.SetEnabledAtRuntime(h.getBool("enableAtRuntime", true));
            this.SetStopAnimationOnExit(h.getBool("stopAnimation", false));
            if(this.GetStopAnimationOnExit() == true) {
                this.StopAnimation(null);
            }
        }
        
        public void update(float deltaTime, float deltaTimeForGameplay) {
            if(this.enabled == true && this.animator.isActiveDeeply()) {
                this.animator.update(deltaTime, deltaTimeForGameplay);
            }
        }

        public static readonly int AnimatorComponentTypeId = global::Game.Systems.TypeRegistry.Register(typeof(AnimatorComponent)).GetId();
    }
}

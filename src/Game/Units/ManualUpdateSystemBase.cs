/*
 * Entity system that runs one normal update pass and then deactivates itself, so each activation
 * yields a single pass.
 */
namespace Game.Units {
    public abstract class ManualUpdateSystemBase : global::Game.Work.EntitySystem {
        protected ManualUpdateSystemBase(global::Game.Systems.SystemSetup meta, int repeatTickTimes = 0) : base(meta, repeatTickTimes) {
        }
        public override void update(float deltaTime) {
            base.update(deltaTime);

            this.SetActive(false);
        }
    }
}

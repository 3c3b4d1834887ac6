/*
 * Selects entities that have a FixedDirectionComponent but does nothing with them; ProcessEntity
 * has an empty body.
 */
namespace Game.Units {
    public class NoOpSystem : global::Game.Work.EntitySystem {        
        public NoOpSystem() : base(global::TweenEditor.ErrorLog.Filters.Filter(new System.Type[]{typeof(FixedDirectionComponent)}).compile(), 0) {
        }

        protected override void ProcessEntity(global::Game.Systems.SystemContext entity, float deltaTime) {
        }
    }
}

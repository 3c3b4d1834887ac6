/*
 * Abstract action that a subclass applies to a single game entity.
 */
namespace Game.Systems {
    public abstract class EntityAction {
        public abstract void apply(global::Game.Work.Entity entity);
    }
}

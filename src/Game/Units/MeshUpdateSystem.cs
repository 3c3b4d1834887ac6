/*
 * For each entity with an UpdateComponent, calls _update on its target when the component is
 * enabled and the target is deeply active.
 */
namespace Game.Units{
   public class MeshUpdateSystem : global::Game.Work.EntitySystem
    {
        public MeshUpdateSystem() : base(global::TweenEditor.ErrorLog.Filters.Filter(new System.Type[]
        {
            typeof(global::BehaviorTree.Composites.UpdateComponent)
        }).compile(), 0)
        {
        }
        protected override void ProcessEntity(global::Game.Systems.SystemContext entity, float deltaTime)
        {
            global::BehaviorTree.Composites.UpdateComponent component = entity.getComponent<global::BehaviorTree.Composites.UpdateComponent>(global::BehaviorTree.Composites.UpdateComponent.UpdateComponentTypeId);
            // The frame delta is not forwarded, because the target's _update takes no time
            // argument. Entities that fail either check get no call at all.
            if (component.IsEnabled && component.Target.isActiveDeeply())
            {
                component.Target._update(); 
                   
            }
        }
    }
}

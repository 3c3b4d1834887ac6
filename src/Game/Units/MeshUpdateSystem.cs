namespace Game.Units{
   public class MeshUpdateSystem : global::Game.Work.EntitySystem
    {
        public MeshUpdateSystem() : base(global::TweenEditor.ErrorLog.Filters.Filter(new System.Type[]
        {
            typeof(global::BehaviorTree.Composites.UpdateComponent)
        }).compile(), 0)
        {
        }
        protected override void ProcessEntity(global::Game.Systems.SystemContext entities, float dx)
        {
            global::BehaviorTree.Composites.UpdateComponent component = entities.getComponent<global::BehaviorTree.Composites.UpdateComponent>(global::BehaviorTree.Composites.UpdateComponent.UpdateComponentTypeId);
            if (component.IsEnabled && component.Target.isActiveDeeply())
            {
                component.Target._update(); 
                   
            }
        }
    }
}

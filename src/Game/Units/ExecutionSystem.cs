/*
 * Ticks the Execution of each live entity with an ExecutionComponent, once per update, because the
 * base repeat count is 0. A null Execution is skipped.
 */
namespace Game.Units
{
    public class ExecutionSystem : Game.Work.EntitySystem
    {
        public ExecutionSystem() : base(TweenEditor.ErrorLog.Filters.Filter(new System.Type[] { typeof(ExecutionComponent) }).compile(), 0)
        {
        }

        protected override void ProcessEntity(Game.Systems.SystemContext entity, float deltaTime)
        {
            entity.getComponent<ExecutionComponent>(ExecutionComponent.ExecutionComponentTypeId).Execution?.Tick();
        }
    }
}

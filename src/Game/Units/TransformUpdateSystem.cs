/*
 * For each entity with a PositionComponent flagged as needing a transform update, applies that
 * update.
 */
namespace Game.Units {
    public class TransformUpdateSystem : global::Game.Work.EntitySystem {        
        public TransformUpdateSystem() : base(global::TweenEditor.ErrorLog.Filters.Filter(new System.Type[]{typeof(global::BehaviorTree.Composites.PositionComponent)}).compile(), 0) {
        }
        protected override void ProcessEntity(global::Game.Systems.SystemContext entity, float deltaTime) {
            global::BehaviorTree.Composites.PositionComponent comp = entity.getComponent<global::BehaviorTree.Composites.PositionComponent>(global::BehaviorTree.Composites.PositionComponent.PositionComponentTypeId);

            if(comp.NeedsTransformUpdate == true) {
                // An exception is registered and logged with the entity's name instead of
                // propagating out of ProcessEntity, so the remaining entities in the pass are
                // still processed.
                try {
                    comp.UpdateTransform();
                } catch(System.Exception e) {
                    global::TweenEditor.ErrorLog.Exceptions.registerException(e, "");
                    global::TweenEditor.ErrorLog.GetErrorLogger(null)?.Log("Error in positionComponent._system_setUpdateTransform() with entity " + ni.utils.EntityUtils.getEntityNameForLog(entity) + ": " + e);
                }
            }
        }
    }
}

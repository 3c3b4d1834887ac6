/*
 * Moves entities along a list of waypoints while their PathFollowComponent is following. Each tick
 * it skips waypoints already within reach and steps toward the first farther one by a speed-based
 * distance capped at 0.25. It also turns the direction component toward that waypoint and copies
 * the waypoint's z into the layer number. If every remaining waypoint is in reach, the entity
 * snaps to the last one. On the next tick the exhausted path ends following and runs OnFinished,
 * and a true stop condition does the same.
 */
using UnityEngine;

namespace Game.Units {    
    public class PathFollowSystem : global::Game.Work.EntitySystem {
        public PathFollowSystem() : base(global::TweenEditor.ErrorLog.Filters.Filter(new System.Type[]{typeof(PathFollowComponent), typeof(global::BehaviorTree.Composites.PositionComponent), typeof(SpeedComponent), typeof(global::BehaviorTree.Composites.MovementSettings)}).compile(), 0) {
        }
        protected override void ProcessEntity(global::Game.Systems.SystemContext entity, float deltaTime) {
            // The swap happens before the step length is computed, so the whole move for this
            // entity uses the real-clock delta.
            if (entity.getComponent<global::BehaviorTree.Composites.MovementSettings>(global::BehaviorTree.Composites.MovementSettings.MovementSettingsTypeId).UseRealTime == true) {
                deltaTime = global::TweenEditor.GameClock.GetRealDeltaTime();
            }
            PathFollowComponent comp = entity.getComponent<PathFollowComponent>(PathFollowComponent.PathFollowComponentTypeId);
            if(comp.IsFollowing == true) {
                var path = comp.Path;

                int targetNode = comp.CurrentNode;
                if(targetNode >= path.Count || (comp.StopCondition != null && comp.StopCondition())) {
                    comp.IsFollowing = false;

                    if(comp.OnFinished != null) {
                        comp.OnFinished();
                    }

                    return;
                }
                
                LayerComponent layer = entity.getComponent<LayerComponent>(LayerComponent.LayerTypeId);
                global::BehaviorTree.Composites.PositionComponent position = entity.getComponent<global::BehaviorTree.Composites.PositionComponent>(global::BehaviorTree.Composites.PositionComponent.PositionComponentTypeId);

                Vector2 startPos = position.GetPosition();

                // Step = speed * deltaTime * 60, capped at 0.25. For example, speed 0.1 with
                // deltaTime 0.02 gives 0.12, while speed 0.5 gives 0.6 and is clamped to 0.25.
                float minimalMoveStep = entity.getComponent<SpeedComponent>(SpeedComponent.SpeedComponentTypeId).GetSpeed() * deltaTime * 60f;

                if(minimalMoveStep > 0.25f) {
                    minimalMoveStep = 0.25f;
                }

                // The threshold vector (step, step) has squared length 2 * step², so a node counts
                // as reached when it lies within about 1.41 steps. With step 0.12, nodes closer
                // than about 0.17 are skipped.
                Vector2 minimalMoveStepV2 = Vector2.one * minimalMoveStep;

                Vector2 diff;

                bool targetNodeFound = false;

                for(; targetNode < path.Count; targetNode++) {
                    var targetPos = (Vector2)path[targetNode];
                    diff = new Vector2(targetPos.x - startPos.x, targetPos.y - startPos.y);

                    if(diff.sqrMagnitude > minimalMoveStepV2.sqrMagnitude) {
                        targetNodeFound = true;

                        break;
                    }
                }

                // Stores the first node still out of reach, or path.Count when all were reached,
                // which makes the next tick end following.
                comp.CurrentNode = targetNode;

                if(targetNodeFound == true) {
                    var targetPos = path[targetNode];
                    diff = new Vector2(targetPos.x - startPos.x, targetPos.y - startPos.y);

                    // The target lies beyond the threshold, so one step along the normalized
                    // offset never overshoots it.
                    Vector2 diffWithMoveSize = diff.normalized * minimalMoveStep;

                    DirectionComponent dirComp = entity.getComponent<DirectionComponent>(DirectionComponent.DirectionComponentTypeId);
                    if(dirComp != null) {
                        // The angle uses the offset with y doubled, so (1, 1) is measured as (1,
                        // 2). The movement itself uses the undoubled offset.
                        Vector2 zoomWithoutNormalized = new Vector2(targetPos.x - startPos.x, (targetPos.y - startPos.y) * 2f);
                        dirComp.Angle = global::Affect.SteeringMath.GetAngle(zoomWithoutNormalized);

                        // A zero step would make diffWithMoveSize zero, so the unit offset is used
                        // as the direction instead.
                        if(ni.utils.math.NIMathUtils.equal(minimalMoveStep, 0f) == true) {
                            dirComp.SetDirection(diff.normalized, true);
                        } else {
                            dirComp.SetDirection(diffWithMoveSize, true);
                        }
                    }

                    float newX = startPos.x + diffWithMoveSize.x;
                    float newY = startPos.y + diffWithMoveSize.y;

                    position.X = newX;
                    position.Y = newY;

                    layer?.SetLayerNumber((int) targetPos.z);
                } else { // переходим на последнюю ноду
                    // Snaps to the final node even though intermediate nodes were skipped. The
                    // layer follows that node's z truncated to int, and entities without a
                    // LayerComponent skip that step.
                    var targetPos = path[path.Count - 1];

                    position.X = targetPos.x;
                    position.Y = targetPos.y;

                    layer?.SetLayerNumber((int) targetPos.z);
                }
            }
        }
    }
}

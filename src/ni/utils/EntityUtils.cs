using Game.Systems;
using Game.Units;
using Game.Work;
using ni.utils.str;
using UnityEngine;

namespace ni.utils
{
    public static class EntityUtils
    {
        private static readonly Str underConstructionKey = Str.create("underConstruction");

        public static void setCamera(GameContext entity, int camera)
        {
            entity.GetFeature<MeshComponent>(MeshComponent.MeshComponentTypeId)?.GetMeshAnimator()?.setCameraIndex(camera);
        }

        public static void setUnderConstruction(Entity entity, bool value)
        {
            entity.getComponent<Blackboard>(Blackboard.BlackboardTypeId)?.Variables.Set(underConstructionKey, value);
        }

        // turns the worker (and, if asked, the target) to face the other one, or sets the worker's camera
        public static void processRotation(Entity worker, Entity target, int orientationCamera, bool rotateTargetToActor, bool rotateActorToTargetDot, bool rotateTargetToActorDot)
        {
            if (orientationCamera >= 0)
            {
                setCamera(worker, orientationCamera);
            }
            else if (rotateActorToTargetDot)
            {
                face(worker, target);
            }
            if (rotateTargetToActor || rotateTargetToActorDot)
            {
                face(target, worker);
            }
        }

        private static void face(Entity entity, Entity other)
        {
            var direction = entity.getComponent<DirectionComponent>(DirectionComponent.DirectionComponentTypeId);
            var from = entity.getComponent<BehaviorTree.Composites.PositionComponent>(BehaviorTree.Composites.PositionComponent.PositionComponentTypeId);
            var to = other.getComponent<BehaviorTree.Composites.PositionComponent>(BehaviorTree.Composites.PositionComponent.PositionComponentTypeId);
            if (direction != null && from != null && to != null)
            {
                var diff = new Vector2(to.X - from.X, to.Y - from.Y);
                direction.Angle = Affect.SteeringMath.GetAngle(diff);
                direction.SetDirection(diff, true);
            }
        }

        public static string getEntityNameForLog(SystemContext entity)
        {
            return entity.ToString();
        }
    }
}

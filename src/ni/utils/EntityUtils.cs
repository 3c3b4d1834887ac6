/*
 * Helpers for component-built entities: set a mesh camera or a blackboard flag, turn entities
 * toward each other, attach the common component set, and write or read an entity with a
 * JsonSerializer. serialize writes fixed fields and then each component's keys. unSerialize adds
 * components for a role before letting each component read, and links the actor afterwards.
 */
using BehaviorTree.Composites;
using Game.Systems;
using Game.Units;
using Game.Work;
using ni.game.logic;
using ni.game.logic.features;
using ni.game.spots;
using ni.serialization;
using ni.utils.str;
using UnityEngine;

namespace ni.utils
{
    public static class EntityUtils
    {
        private static readonly Str underConstructionKey = Str.create("underConstruction");

        public static void setCamera(GameContext entity, int camera)
        {
            // An entity with no mesh component or no animator is left unchanged;
            // setUnderConstruction likewise skips an entity without a blackboard.
            entity.GetFeature<MeshComponent>(MeshComponent.MeshComponentTypeId)?.GetMeshAnimator()?.setCameraIndex(camera);
        }

        public static void setUnderConstruction(Entity entity, bool value)
        {
            entity.getComponent<Blackboard>(Blackboard.BlackboardTypeId)?.Variables.Set(underConstructionKey, value);
        }

        // turns the worker (and, if asked, the target) to face the other one, or sets the worker's camera
        public static void processRotation(Entity worker, Entity target, int orientationCamera, bool rotateTargetToActor, bool rotateActorToTargetDot, bool rotateTargetToActorDot)
        {
            // A non-negative camera index wins over rotateActorToTargetDot, so the worker either
            // gets the camera or turns, never both. For example, camera 2 with
            // rotateActorToTargetDot true only sets camera 2. The target's turn depends only on
            // its own two flags.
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
            // If either side lacks any of these components, the turn is skipped silently.
            if (direction != null && from != null && to != null)
            {
                // The offset points from this entity to the other; from (1,1) to (4,5) it is
                // (3,4), and both Angle and the direction are set from it.
                var diff = new Vector2(to.X - from.X, to.Y - from.Y);
                direction.Angle = Affect.SteeringMath.GetAngle(diff);
                direction.SetDirection(diff, true);
            }
        }

        // what every entity of a level has: its graphic, updater, name, layer and tracing
        public static Entity createEntityWithCommonComponents(Entity entity)
        {
            entity.attach(new GraphicComponent());
            // An updater that is already attached is kept, so a second call adds no second
            // updater; the new UpdateComponent starts disabled.
            if (entity.get<UpdaterComponent>(UpdaterComponent.type) == null)
            {
                entity.attach(new UpdaterComponent()).setUpdate(entity.attach(new UpdateComponent { IsEnabled = false }));
            }
            entity.attach(new Named()).myEntity = entity;
            entity.attach(new LayerComponent());
            entity.attach(new Traceable());
            return entity;
        }

        // an entity of the level as its file holds it: its type, name, sequence, place and role, then what each component writes
        public static void serialize(Entity entity, JsonSerializer serializer)
        {
            var animator = entity.get<MeshAnimatorComponent>(MeshAnimatorComponent.type)?.getMeshAnimator();
            // An entity with a mesh animator is written as one with its sequence name; any other
            // is written as a spot with its spot type. The entity must already carry Named and
            // GraphicComponent.
            serializer.add("type", animator != null ? SystemStrings.str_meshAnimator : SystemStrings.str_spot);
            serializer.add("name", entity.get<Named>(Named.type).getName());
            if (animator != null)
            {
                serializer.add("sequenceName", animator.getCurrentSequenceName(false));
            }
            else
            {
                serializer.add("t", SpotManager.getSpot(entity).type);
            }
            var graphic = entity.get<GraphicComponent>(GraphicComponent.type);
            serializer.add("x", graphic.myPositionX);
            serializer.add("y", graphic.myPositionY);
            var actor = entity.get<ActorComponent>(ActorComponent.ActorComponentTypeId);
            if (actor != null)
            {
                serializer.add("role", actor.Actor.getRole());
            }
            foreach (var component in entity.getComponents())
            {
                component.serialize(serializer);
            }
        }

        // an entity with a "role" is a place units come to: it gets a position, a memory, a blackboard and its features
        public static void unSerialize(Entity entity, JsonSerializer serializer)
        {
            var role = serializer.getStr("role");
            // These components are attached before the per-component pass, so they read their own
            // fields from the same data; x and y default to 0.
            if (!Str.isNullOrEmpty(role))
            {
                var position = entity.attach(new PositionComponent());
                position.SetOwner(entity.get<GraphicComponent>(GraphicComponent.type).getGameObject());
                position.X = serializer.getFloat("x", 0f);
                position.Y = serializer.getFloat("y", 0f);
                entity.attach(new MemoryComponent());
                entity.attach(new Blackboard());
                entity.attach(new CustomFeaturesComponent());
                entity.attach(new ActorComponent());
            }
            foreach (var component in entity.getComponents())
            {
                component.unSerialize(serializer);
            }
            var actor = entity.get<ActorComponent>(ActorComponent.ActorComponentTypeId);
            if (actor != null)
            {
                // This runs after every component has read its data, so the actor gets the
                // features as loaded; any entity with an ActorComponent here needs a
                // CustomFeaturesComponent too.
                actor.Actor = entity.get<CustomFeaturesComponent>(CustomFeaturesComponent.type).features;
            }
        }

        public static string getEntityNameForLog(SystemContext entity)
        {
            return entity.ToString();
        }
    }
}

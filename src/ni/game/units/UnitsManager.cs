/*
 * Builds worker entities and sends units along paths over the spots. createWorker assembles a
 * worker's components around one mesh animator, places it at its base's position, starts its
 * behavior tree at the idle task and hands it to the work queue to be parked. sendCharacterTo asks
 * SpotManager for a path from the unit's current position and loads it into the unit's path-follow
 * component.
 */
using Affect;
using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using ni.animation.mesh;
using ni.game.based;
using ni.game.logic;
using ni.game.logic.workqueue;
using ni.game.spots;
using ni.utils.str;
using UnityEngine;

namespace ni.game.units
{
    public static class UnitsManager
    {
        // a worker of a role standing at its base, with its components and a brain rooted at the idle tree
        public static Entity createWorker(string name, Str role, string animatorName, Entity workerBase, string dot, float speed)
        {
            var worker = new Entity(name);
            var actor = new Actor(role);
            var animator = BaseObject.createObject<MeshAnimator>(name);
            animator.load(animatorName);
            animator.setEntity(worker);
            // The base must already carry a position component; its X and Y are copied once, so
            // the worker does not follow a base that later moves.
            var basePosition = workerBase.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId);
            var position = worker.attach(new PositionComponent());
            // The animator owns the position, and the layer component below is given that same
            // owner.
            position.SetOwner(animator);
            position.X = basePosition.X;
            position.Y = basePosition.Y;
            worker.attach(new Blackboard());
            worker.attach(new WorkerComponent()).WorkerBase = new WorkerComponent.Base { myWorkerBaseEntity = workerBase, myDot = dot };
            worker.attach(new ActorComponent()).Actor = actor;
            worker.attach(new RoleHolder()).RoleInfo = actor;
            worker.attach(new ActorWorkComponent()).Actor = actor;
            worker.attach(new PathFollowComponent());
            worker.attach(new SpeedComponent()).Speed = speed;
            worker.attach(new MovementSettings());
            worker.attach(new DirectionComponent());
            worker.attach(new LayerComponent()).Owner = position.GetOwner();
            worker.attach(new MeshComponent()).MeshAnimator = animator;
            worker.attach(new AnimationComponent()).Mesh = animator;
            worker.attach(new UpdateComponent()).Target = animator;
            worker.attach(new AnimatorComponent()).Initialize(animator, true);
            var runner = new TreeRunner(worker, worker);
            runner.SetRootTask(Registry.Lookup(SystemStrings.str_idle));
            worker.attach(new ExecutionComponent()).Execution = runner;
            // Runs only after every component and the execution runner are attached.
            UnitWorkQueue.parkWorkerAtBase(worker);
            return worker;
        }

        public static void sendCharacterToBase(Entity unit, Entity workerBase, Str dot)
        {
            // Uses the base's position at the time of the call.
            sendCharacterTo(unit, workerBase.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId).GetPosition());
        }

        // sets the unit walking along the shortest way over the spots; returns the spot it walks to
        public static SpotNode sendCharacterTo(Entity unit, Vector2 destination)
        {
            var position = unit.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId);
            var pathFollow = unit.getComponent<PathFollowComponent>(PathFollowComponent.PathFollowComponentTypeId);
            // The path starts from the spot nearest the unit and is empty when no spots exist.
            pathFollow.Path = SpotManager.findPath(position.GetPosition(), destination);
            // Starts from the first point of the new path, whatever progress had been made on the
            // previous one.
            pathFollow.CurrentNode = 0;
            pathFollow.IsFollowing = true;
            // The end spot findPath searched toward, found again by the same nearest-spot rule;
            // null when there are no spots.
            return SpotManager.findNearestSpot(destination);
        }
    }
}

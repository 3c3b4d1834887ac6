/*
 * Holds the queued work and a set of check-marked entities, both filled by a listener registered
 * in the static constructor, which runs only when the class is first used. acceptWork gives a
 * worker the first work its role needs, links the two through the worker's WorkerComponent and
 * sends it off. freeWorker and parkWorkerAtBase clear that link.
 */
using System.Collections.Generic;
using BehaviorTree.Composites;
using Game.Units;
using Game.Work;
using ni.game.spots;
using ni.game.units;
using ni.utils.str;
using TweenEditor;

namespace ni.game.logic.workqueue
{
    // work fired as AddEntityToQueueEvent waits here until workers of its roles take it
    public static class UnitWorkQueue
    {
        private static readonly List<AddEntityToQueueEvent> queue = new List<AddEntityToQueueEvent>();
        private static readonly HashSet<Entity> checkMarks = new HashSet<Entity>();

        static UnitWorkQueue()
        {
            // Each fired work goes into the queue and its entity into the check-mark set; only
            // removeCheckMark takes an entity out of that set.
            ErrorLog.Events.registerListener<AddEntityToQueueEvent>(work =>
            {
                queue.Add(work);
                checkMarks.Add(work.myEntity);
            });
        }

        public static bool isThereWork(Str role)
        {
            return findWork(role) != null;
        }

        private static AddEntityToQueueEvent findWork(Str role)
        {
            // Work whose entity is no longer alive is dropped on every lookup, before the search.
            queue.RemoveAll(work => !work.myEntity.isAlive());
            // Queue order decides: the earliest added work that needs the role wins.
            return queue.Find(work => work.needsWorker(role));
        }

        // lets the worker go of the work it holds
        public static void freeWorker(Str role, Entity worker)
        {
            var workerComponent = worker.getComponent<WorkerComponent>(WorkerComponent.WorkerComponentTypeId);
            // A worker holding no work only has its cancelled flag cleared.
            if (workerComponent.CurrentWork != null)
            {
                workerComponent.CurrentWork.removeWorker(role, worker);
                workerComponent.CurrentWork = null;
            }
            workerComponent.IsCancelled = false;
        }

        // the worker takes the first work that needs its role and sets off to it over the spots
        public static bool acceptWork(Str role, Entity worker)
        {
            var work = findWork(role);
            if (work == null)
            {
                return false;
            }
            // Counted before the worker is added, so the first worker of a role gets index 0 and
            // the second gets 1; this picks its ActorData.
            var index = work.getWorkers(role) == null ? 0 : work.getWorkers(role).Count;
            work.addWorker(role, worker);
            // The work leaves the queue only once no role still needs a worker; with roles needing
            // 2 and 1, it goes after the third acceptance.
            if (!work.myActorWorkFeature.getActorRoles().Exists(work.needsWorker))
            {
                queue.Remove(work);
            }

            var workerComponent = worker.getComponent<WorkerComponent>(WorkerComponent.WorkerComponentTypeId);
            workerComponent.CurrentWork = work;
            workerComponent.IsCancelled = false;
            worker.getComponent<ActorWorkComponent>(ActorWorkComponent.ActorWorkComponentTypeId).Actor.myActorWorkFeature = work.myActorWorkFeature;
            work.myEntity.getComponent<Blackboard>(Blackboard.BlackboardTypeId).Variables.Set(SystemStrings.str_acceptedForWork, true);

            var target = work.myEntity.getComponent<PositionComponent>(PositionComponent.PositionComponentTypeId);
            // When no spot comes back nothing is remembered, but the worker is still marked as
            // running to work.
            var spot = UnitsManager.sendCharacterTo(worker, target.GetPosition());
            var memory = work.myEntity.getComponent<MemoryComponent>(MemoryComponent.MemoryComponentTypeId);
            if (memory != null && spot != null)
            {
                // getActorData cannot be null here, because findWork only returned work whose
                // actor count for the role exceeds index.
                memory.Remember(work.getActorData(role, index).myInteractionDot, new Dot(Str.create(worker.ToString()), spot));
            }
            worker.getComponent<ExecutionComponent>(ExecutionComponent.ExecutionComponentTypeId).Execution.SetBoolVariable(SystemStrings.str_IsRunningToWork, true);
            return true;
        }

        public static void removeCheckMark(Entity target, bool animated)
        {
            checkMarks.Remove(target);
        }

        // the worker is home: it holds no work and runs the feature kept for its return
        public static void parkWorkerAtBase(Entity worker)
        {
            var workerComponent = worker.getComponent<WorkerComponent>(WorkerComponent.WorkerComponentTypeId);
            workerComponent.CurrentWork = null;
            workerComponent.IsCancelled = false;
            var blackboard = worker.getComponent<Blackboard>(Blackboard.BlackboardTypeId);
            // The feature is removed before it runs, so a second park finds nothing and runs
            // nothing.
            var returnedToBase = blackboard.Variables.Get(SystemStrings.str_returnedToBase) as features.FeatureBase;
            blackboard.Variables.Remove(SystemStrings.str_returnedToBase);
            returnedToBase?.doActions(worker, null);
        }
    }
}

/*
 * An event carrying a worker entity and a target entity, both set once at construction.
 */
using Game.Work;
using ni.events;

namespace ni.game.logic.workqueue
{
    public class WorkerArrivedEvent : AbstractEvent
    {
        public readonly Entity myWorker;
        public readonly Entity myTarget;

        public WorkerArrivedEvent(Entity worker, Entity target)
        {
            myWorker = worker;
            myTarget = target;
        }
    }
}

/*
 * An event carrying a worker and a target; its constructor takes the worker first.
 */
using Game.Work;
using ni.events;

namespace ni.game.logic.workqueue
{
    public class FinishWorkOnItemEvent : AbstractEvent
    {
        public readonly Entity myWorker;
        public readonly Entity myTarget;

        public FinishWorkOnItemEvent(Entity worker, Entity target)
        {
            myWorker = worker;
            myTarget = target;
        }
    }
}

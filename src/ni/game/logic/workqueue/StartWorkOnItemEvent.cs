/*
 * An event carrying a target and a worker; its constructor takes the target first, unlike
 * FinishWorkOnItemEvent.
 */
using Game.Work;
using ni.events;

namespace ni.game.logic.workqueue
{
    public class StartWorkOnItemEvent : AbstractEvent
    {
        public readonly Entity myTarget;
        public readonly Entity myWorker;

        public StartWorkOnItemEvent(Entity target, Entity worker)
        {
            myTarget = target;
            myWorker = worker;
        }
    }
}

/*
 * An event that carries one entity, the target, set once in the constructor.
 */
using Game.Work;
using ni.events;

namespace ni.game.logic.workqueue
{
    public class BeforeWorkOnItemEvent : AbstractEvent
    {
        public readonly Entity myTarget;

        public BeforeWorkOnItemEvent(Entity target)
        {
            myTarget = target;
        }
    }
}

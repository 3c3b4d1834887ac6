/*
 * An event carrying the clicked entity, which is fixed at construction.
 */
using Game.Work;

namespace ni.events
{
    public class EntityClickEvent : AbstractEvent
    {
        public readonly Entity myEntity;

        public EntityClickEvent(Entity entity)
        {
            myEntity = entity;
        }
    }
}

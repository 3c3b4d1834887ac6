/*
 * An event pairing a label Str with the Entity it concerns; both fields are fixed at construction.
 */
using Game.Work;
using ni.events;
using ni.utils.str;

namespace ni.game.logic.actions
{
    public class AddLabelActionEvent : AbstractEvent
    {
        public readonly Str label;
        public readonly Entity entity;

        public AddLabelActionEvent(Str label, Entity entity)
        {
            this.label = label;
            this.entity = entity;
        }
    }
}

/*
 * An event type with no payload that marks a mouse click.
 */
namespace ni.events
{
    public class MouseClickEvent : AbstractEvent
    {
    }
}

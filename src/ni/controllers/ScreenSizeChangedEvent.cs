/*
 * An event type with no payload; its class alone identifies a screen size change.
 */
using ni.events;

namespace ni.controllers
{
    public class ScreenSizeChangedEvent : AbstractEvent
    {
    }
}

/*
 * Empty base class for events; the dispatcher routes each event by its generic type argument.
 */
namespace ni.events
{
    public abstract class AbstractEvent
    {
    }
}

/*
 * Fired by PlayerProfile.login after the profile's values are read; it carries no data.
 */
namespace ni.events
{
    public class ProfileLoadedEvent : AbstractEvent
    {
    }
}

/*
 * Callbacks for entities that start matching a filter or leave.
 */
namespace Game.Systems
{
    public interface EntityListener
    {
        void entityAdded(SystemContext entity);

        void entityRemoved(SystemContext entity);
    }
}

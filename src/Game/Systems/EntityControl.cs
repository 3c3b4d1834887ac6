/*
 * Builds component filters, finds the live entities that match them, and keeps find listeners that
 * hear of current matches and of matching entities being removed. Filters from require and
 * requireAny come back uncompiled, so compile or build must run before they can match anything.
 */
using System;
using System.Collections.Generic;
using Game.Work;

namespace Game.Systems
{
    // the live entities, found by the components they have
    public class EntityControl
    {
        private readonly List<KeyValuePair<SystemSetup, EntityListener>> myFindListeners = new List<KeyValuePair<SystemSetup, EntityListener>>();

        public T get<T>() where T : D.ComponentBase, new()
        {
            // Returns a fresh, unattached instance on every call.
            return new T();
        }

        public SystemSetup require(Type[] types) => new SystemSetup(types);

        public SystemSetup requireAny(Type[] types) => new SystemSetup(types, true);

        public Collection<SystemContext> getControlledEntities(SystemSetup filter)
        {
            var found = new Collection<SystemContext>();
            found.AddRange(Entity.live.FindAll(filter.matches));
            return found;
        }

        // the listener hears of the matching entities there are now, and of each matching entity that goes
        public void createEntityFindListener(SystemSetup filter, EntityListener listener)
        {
            // The listener is registered before the replay, and no call here ever removes it.
            myFindListeners.Add(new KeyValuePair<SystemSetup, EntityListener>(filter, listener));
            foreach (var entity in getControlledEntities(filter))
            {
                listener.entityAdded(entity);
            }
        }

        public void entityRemoved(Entity entity)
        {
            // Each filter checks the entity as it is at this call, so an entity that lost a
            // required component earlier is not reported to that listener.
            foreach (var findListener in myFindListeners)
            {
                if (findListener.Key.matches(entity))
                {
                    findListener.Value.entityRemoved(entity);
                }
            }
        }
    }
}

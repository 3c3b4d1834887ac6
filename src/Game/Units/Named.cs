/*
 * Keeps a static map from names to the entities registered under them, plus each component's
 * entity, name and alias. setName registers the entity, getNamedObject returns the first one
 * registered, and removeEntityFromNamedObjects undoes a registration.
 */
using System.Collections.Generic;
using Affect;
using Game.Work;
using ni.serialization;
using ni.utils;
using ni.utils.str;

namespace Game.Units
{
    // the entity's name, by which the level finds it, and its alias
    public class Named : D.ComponentBase
    {
        private static readonly ValueMap<Str, List<Entity>> ourNamedObjects = new ValueMap<Str, List<Entity>>();

        public Entity myEntity;
        private Str myName;
        private Str myAlias;

        public static Entity getNamedObject(Str name)
        {
            var entities = ourNamedObjects.get(name);
            // An unknown name, or one whose list has been emptied, gives null.
            return entities == null || entities.Count == 0 ? null : entities[0];
        }

        public static void removeEntityFromNamedObjects(Str name, Entity entity)
        {
            ourNamedObjects.get(name)?.Remove(entity);
        }

        public Str getName() => myName;

        public Str get() => myName;

        public void setName(Str name)
        {
            // Set myEntity first, or null gets registered. Setting a new name leaves the old
            // registration in place, and setting the same name twice lists the entity twice.
            myName = name;
            if (Str.isNullOrEmpty(name))
            {
                return;
            }
            if (ourNamedObjects.get(name) == null)
            {
                ourNamedObjects.put(name, new List<Entity>());
            }
            ourNamedObjects.get(name).Add(myEntity);
        }

        public void setAlias(Str alias)
        {
            myAlias = alias;
            EntityHelper.addEntityWithLabel(alias, myEntity);
        }

        /// <summary>
        /// No Traceable, or a Traceable with persistence false, counts as not persistent.
        /// </summary>
        public bool isPersistent() => myEntity.get<Traceable>(Traceable.type)?.persistence == true;

        public override void serialize(JsonSerializer serializer)
        {
            if (!Str.isNullOrEmpty(myAlias))
            {
                serializer.add("name.locale", myAlias);
            }
        }

        public override void Reset()
        {
            // Reset leaves the static map as it is, so remove the entity under its name before
            // resetting.
            myEntity = null;
            myName = myAlias = null;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(Named)).GetId();
    }
}

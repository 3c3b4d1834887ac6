/*
 * Keeps one static table from label to the list of entities carrying it. addEntityWithLabel files
 * an entity and only then fires the event, getEntitiesWithLabel reads a list back, and
 * removeEntityFromNamedObjectsByAlias strips an entity from every list. Labels themselves are
 * never removed.
 */
using System.Collections.Generic;
using Affect;
using Game.Units;
using Game.Work;
using ni.game.logic.actions;
using ni.utils.str;
using TweenEditor;

namespace ni.utils
{
    public static class EntityHelper
    {
        private static readonly ValueMap<Str, List<Entity>> ourLabels = new ValueMap<Str, List<Entity>>();

        // an alias labels its entity; effects on a label reach the entities labelled later through AddLabelActionEvent
        public static void addEntityWithLabel(Str label, Entity entity)
        {
            if (Str.isNullOrEmpty(label))
            {
                return;
            }
            if (ourLabels.get(label) == null)
            {
                ourLabels.put(label, new List<Entity>());
            }
            ourLabels.get(label).Add(entity);
            ErrorLog.Events.fireEvent(new AddLabelActionEvent(label, entity));
        }

        /// <summary>
        /// The fallback list is new and never stored, so adding to it files nothing; a list that is
        /// found is the live one.
        /// </summary>
        public static List<Entity> getEntitiesWithLabel(Str label) => ourLabels.get(label) ?? new List<Entity>();

        public static void removeEntityFromNamedObjectsByAlias(Entity entity)
        {
            foreach (var entities in ourLabels.Values)
            {
                entities.Remove(entity);
            }
        }

        // the entity takes clicks
        public static void setupButtonPlugin(Entity entity)
        {
            entity.attach(new ClickControllerComponent());
        }
    }
}

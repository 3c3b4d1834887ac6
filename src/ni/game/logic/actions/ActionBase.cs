using System.Collections.Generic;
using Game.Work;
using ni.game.logic.features;
using ni.serialization;
using SortedSets;

namespace ni.game.logic.actions
{
    // an action of the data: a copy of the prototype registered under its "type", set up from its json; process calls
    // complete when the action is done
    public abstract class ActionBase
    {
        private static readonly Dictionary<string, ActionBase> myPrototypes = new Dictionary<string, ActionBase>();

        public static void registerAction(string type, ActionBase prototype)
        {
            myPrototypes[type] = prototype;
        }

        public static ActionBase createAction(JsonSerializer json)
        {
            var action = myPrototypes[json.getString("type", null)].createInstance();
            action.loadFromJson(json);
            return action;
        }

        public abstract ActionBase createInstance();

        public virtual void loadFromJson(JsonSerializer json)
        {
        }

        public virtual void process(FeatureBase feature, Entity entity, ActionCallback complete)
        {
        }
    }
}

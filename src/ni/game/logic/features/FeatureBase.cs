using System.Collections.Generic;
using Game.Work;
using ni.game.logic.actions;
using SortedSets;

namespace ni.game.logic.features
{
    public class FeatureBase
    {
        public readonly List<ActionBase> actions = new List<ActionBase>();

        // runs the actions one after another on the entity, then calls onComplete
        public void doActions(GameContext entity, ActionCallback onComplete)
        {
            doAction(0, (Entity)entity, onComplete);
        }

        private void doAction(int index, Entity entity, ActionCallback onComplete)
        {
            if (index == actions.Count)
            {
                onComplete?.Invoke();
                return;
            }
            actions[index].process(this, entity, () => doAction(index + 1, entity, onComplete));
        }
    }
}

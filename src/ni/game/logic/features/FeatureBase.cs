using System.Collections.Generic;
using Game.Units;
using Game.Work;
using ni.game.logic.actions;
using ni.utils.str;
using SortedSets;
using TweenEditor;

namespace ni.game.logic.features
{
    public class FeatureBase
    {
        public readonly List<ActionBase> actions = new List<ActionBase>();

        public Str id;

        // how many times faster than usual the feature's timer runs
        public float timerCoeff { get; set; } = 1f;

        // the timer the feature runs on the entity, kept on its blackboard under the feature's id
        public static BaseTween getTimerTweenForFeature(Blackboard blackboard, Str id) => blackboard.Variables.Get(id) as BaseTween;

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

using Game.Work;
using ni.game.logic.features;
using SortedSets;

namespace ni.game.logic.actions
{
    public abstract class ActionBase
    {
        public virtual void process(FeatureBase feature, Entity entity, ActionCallback complete)
        {
            complete?.Invoke();
        }
    }
}

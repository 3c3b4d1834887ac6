/*
 * Keeps an entity's tweens by name and tears them down. destroyTween ends and unregisters one
 * tween, and Reset does the same for every tween before emptying the map.
 */
using Affect;
using ni.utils.str;
using TweenEditor;

namespace Game.Units
{
    // the tweens that clicks and effects play on the entity, by name
    public class ClickControllerComponent : D.ComponentBase
    {
        private readonly ValueMap<Str, ITween> myTweens = new ValueMap<Str, ITween>();

        public ITween getTween(Str name) => myTweens.get(name);

        public void setTween(Str name, ITween tween)
        {
            myTweens.put(name, tween);
        }

        public void destroyTween(Str name)
        {
            var tween = myTweens.get(name);
            // A name with no tween does nothing. Otherwise the tween is destroyed and unregistered
            // before it leaves the map.
            if (tween != null)
            {
                tween.destroy();
                TweenUtils.removeTween(tween);
                myTweens.Remove(name);
            }
        }

        public override void Reset()
        {
            foreach (var tween in myTweens.Values)
            {
                tween.destroy();
                TweenUtils.removeTween(tween);
            }
            // The map is cleared after the loop, because removing entries while enumerating Values
            // would throw.
            myTweens.clear();
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(ClickControllerComponent)).GetId();
    }
}

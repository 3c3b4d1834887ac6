using Affect;
using Game.Units;
using Game.Work;
using ni.utils;
using ni.utils.str;
using UnityEngine;

namespace ni.game.spots
{
    // the dots by which an entity blocks spots, by name
    public class BlockerSpotComponent : D.ComponentBase
    {
        private readonly ValueMap<Str, ArrayList<Dot>> myDots = new ValueMap<Str, ArrayList<Dot>>();
        private Str myNamedName;

        public void init()
        {
            myDots.clear();
        }

        public void setNamedName(Str name)
        {
            myNamedName = name;
        }

        // fills the list with the dots kept under the name
        public void put(Str name, ArrayList<Dot> dots)
        {
            var kept = myDots.get(name);
            if (kept != null)
            {
                dots.AddRange(kept);
            }
        }

        // where a dot of the entity is: at its spot, or, without a dot, where the entity stands
        public static Vector2 getSpotFromBlockerSpots(Entity entity, Dot dot, Str dotName = null, bool world = true)
        {
            if (dot != null && dot.mySpot != null)
            {
                return new Vector2(dot.mySpot.x, dot.mySpot.y);
            }
            var graphic = entity.get<GraphicComponent>(GraphicComponent.type);
            return new Vector2(graphic.myPositionX, graphic.myPositionY);
        }

        public override void Reset()
        {
            init();
            myNamedName = null;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(BlockerSpotComponent)).GetId();
    }
}

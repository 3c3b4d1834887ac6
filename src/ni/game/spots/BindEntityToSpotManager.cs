using Game.Units;
using Game.Work;

namespace ni.game.spots
{
    // an entity of the level stands on a spot: the given one, or the one nearest to it
    public class BindEntityToSpotManager
    {
        public void bindEntity(Entity entity, SpotNode spot, bool animated)
        {
            var graphic = entity.get<GraphicComponent>(GraphicComponent.type);
            spot = spot ?? SpotManager.findNearestSpot(new UnityEngine.Vector2(graphic.myPositionX, graphic.myPositionY));
            if (spot != null)
            {
                spot.myBoundEntity = entity;
            }
        }
    }
}

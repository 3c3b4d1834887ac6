/*
 * Describes one spot: a circle of fixed centre and radius on a layer, with a type, the entity that
 * shows it, a bound entity and a list of blocking entities.
 */
using System.Collections.Generic;
using Game.Work;

namespace ni.game.spots
{
    public class SpotNode
    {
        public readonly int type;
        public readonly float x;
        public readonly float y;
        public readonly int layer;
        public readonly float radius;
        public Entity myEntity;
        public Entity myBoundEntity;
        private readonly List<Entity> blockers = new List<Entity>();

        public SpotNode(int type, float x, float y, int layer, float radius)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            this.layer = layer;
            this.radius = radius;
        }

        /// <summary>
        /// Plain Euclidean distance in x and y; layer is ignored, so spots on different layers are
        /// measured as if on one plane.
        /// </summary>
        public float distanceTo(float toX, float toY)
        {
            return UnityEngine.Mathf.Sqrt((x - toX) * (x - toX) + (y - toY) * (y - toY));
        }

        /// <summary>
        /// Returns the list itself, so changes made by callers reach this spot.
        /// </summary>
        public List<Entity> getBlockers() => blockers;

        public void addBlocker(Entity blocker)
        {
            blockers.Add(blocker);
        }
    }
}

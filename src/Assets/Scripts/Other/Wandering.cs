/*
 * Produces a wander target for steering: a point ahead of the agent along its heading, plus an
 * offset on a circle that drifts randomly each frame. The offset persists between Jitter calls,
 * and PickRandomDirection resets it to a random angle.
 */
namespace Affect
{
    public class RandomWander
    {
        private UnityEngine.Vector3 circleOffset;
        private float circleOffsetDist = 1.2f;
        private float circleDist = 2.0f;
        private float circleWanderRateXz = 40.0f;

        public RandomWander(float circleOffsetDist, float circleDist, float circleWanderRateXz)
        {
            this.circleOffsetDist = circleOffsetDist;
            this.circleDist = circleDist;
            this.circleWanderRateXz = circleWanderRateXz;
        }

        public void PickRandomDirection()
        {
            float dir = UnityEngine.Random.value * 2.0f * UnityEngine.Mathf.PI;
            circleOffset = new UnityEngine.Vector3(circleOffsetDist * UnityEngine.Mathf.Cos(dir), circleOffsetDist * UnityEngine.Mathf.Sin(dir), 0.0f);
        }

        public UnityEngine.Vector3 Jitter(UnityEngine.Vector3 transformPos, UnityEngine.Vector3 heading, float deltaTime)
        {
            float dist = circleWanderRateXz * deltaTime;

            // The random XY step grows with deltaTime. Normalizing and rescaling then put the
            // offset back on the circle of radius circleOffsetDist, and z stays 0.
            circleOffset += new UnityEngine.Vector3(UnityEngine.Random.Range(-1.0f, 1.0f) * dist, UnityEngine.Random.Range(-1.0f, 1.0f) * dist, 0.0f);
            circleOffset.Normalize();
            circleOffset *= circleOffsetDist;

            // heading is not normalized here, so the look-ahead distance is circleDist times its
            // length.
            return transformPos + heading * circleDist + circleOffset;
        }
    }
}

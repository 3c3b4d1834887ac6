/*
 * Computes a steering target that sways around the heading. The target is a point circleDist ahead
 * along the heading, plus a point on a circle of radius circleRadius whose angle, measured from
 * the heading, shifts by a random step each call.
 */
using UnityEngine;

namespace Affect
{
    public class WobbleSteering
    {
        private float wobbleAngle;
        private float circleDist = 1.5f;
        private float circleRadius = 4f;
        private float wobbleRate = 0.4f;

        public WobbleSteering(float circleRadius, float circleDist, float wobbleRate, float wobbleAngle = 0f)
        {
            this.circleRadius = circleRadius;
            this.wobbleAngle = wobbleAngle;
            this.circleDist = circleDist;
            this.wobbleRate = wobbleRate;
        }

        public Vector3 Wobble(Vector3 position, float heading)
        {
            // The step comes from randomBinomial scaled by wobbleRate, and the angle accumulates
            // across calls, so the sway drifts instead of resetting.
            this.wobbleAngle += ni.utils.math.NIMathUtils.randomBinomial() * this.wobbleRate;
            float angle = this.wobbleAngle + heading;

            return position + SteeringMath.AngleToDirection(heading) * this.circleDist + SteeringMath.AngleToDirection(angle) * this.circleRadius;
        }
    }
}

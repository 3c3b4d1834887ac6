/*
 * Holds a direction vector, (1,0) by default and after Reset, and maps its angle to one of a given
 * number of camera slots.
 */
using UnityEngine;

namespace Game.Units
{
    public class DirectionComponent : D.ComponentBase
    {
        public float Angle;
        public bool UseAngle;
        private Vector2 direction = new Vector2(1f, 0f);

        public void SetDirection(Vector2 dir, bool normalize)
        {
            direction = normalize ? dir.normalized : dir;
        }

        public static int CameraIndexForAngle(float angle, int camerasCount)
        {
            var step = 2f * Mathf.PI / camerasCount;
            // Each slot spans 2π/count radians and the nearest slot is picked. With 8 cameras, π
            // gives 4, and -0.8 gives round(-1.02) = -1, which %8 leaves at -1 and the next line
            // turns into 7.
            var index = (int)System.Math.Round(angle / step) % camerasCount;
            return index < 0 ? index + camerasCount : index;
        }

        public int GetCameraIndex(int camerasCount)
        {
            return CameraIndexForAngle(Affect.SteeringMath.GetAngle(direction), camerasCount);
        }

        public override void Reset()
        {
            Angle = 0f;
            UseAngle = false;
            direction = new Vector2(1f, 0f);
        }

        public static readonly int DirectionComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(DirectionComponent)).GetId();
    }
}

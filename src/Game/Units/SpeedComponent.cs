/*
 * Component holding one speed value, read through GetSpeed and set to 0 by Reset.
 */
namespace Game.Units
{
    public class SpeedComponent : D.ComponentBase
    {
        public float Speed;

        public float GetSpeed()
        {
            return Speed;
        }

        public override void Reset()
        {
            Speed = 0f;
        }

        public static readonly int SpeedComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(SpeedComponent)).GetId();
    }
}

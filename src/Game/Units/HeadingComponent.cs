/*
 * Component storing one heading value behind a getter and a setter, reset to 0; the value is
 * neither wrapped nor range-checked.
 */
namespace Game.Units
{
    public class HeadingComponent : D.ComponentBase
    {
        private float heading;

        public float GetHeading()
        {
            return heading;
        }

        public void SetHeading(float value)
        {
            heading = value;
        }

        public override void Reset()
        {
            heading = 0f;
        }

        public static readonly int HeadingComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(HeadingComponent)).GetId();
    }
}

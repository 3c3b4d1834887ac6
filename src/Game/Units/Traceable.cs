/*
 * Component with a persistence flag, which Named.isPersistent reads and Reset turns off.
 */
namespace Game.Units
{
    public class Traceable : D.ComponentBase
    {
        public bool persistence;

        public override void Reset()
        {
            persistence = false;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(Traceable)).GetId();
    }
}

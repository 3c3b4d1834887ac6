/*
 * Component holding an Actor reference in RoleInfo, which Reset clears.
 */
namespace Game.Units
{
    public class RoleHolder : D.ComponentBase
    {
        public Actor RoleInfo;

        public override void Reset()
        {
            RoleInfo = null;
        }

        public static readonly int RoleHolderTypeId = Game.Systems.TypeRegistry.Register(typeof(RoleHolder)).GetId();
    }
}

/*
 * Component with no state, so only its presence on an entity, under its type id, can be checked.
 */
namespace Game.Units
{
    public class FixedDirectionComponent : D.ComponentBase
    {
        public override void Reset()
        {
        }

        public static readonly int FixedDirectionComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(FixedDirectionComponent)).GetId();
    }
}

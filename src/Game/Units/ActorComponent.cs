/*
 * Component linking an entity to an Actor; Reset clears the link.
 */
namespace Game.Units
{
    public class ActorComponent : D.ComponentBase
    {
        public Actor Actor;

        public override void Reset()
        {
            Actor = null;
        }

        public static readonly int ActorComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(ActorComponent)).GetId();
    }
}

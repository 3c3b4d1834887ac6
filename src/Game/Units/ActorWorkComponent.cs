/*
 * Component holding an Actor reference under its own type id; Reset clears it.
 */
namespace Game.Units
{
    public class ActorWorkComponent : D.ComponentBase
    {
        public Actor Actor;

        public override void Reset()
        {
            Actor = null;
        }

        public static readonly int ActorWorkComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(ActorWorkComponent)).GetId();
    }
}

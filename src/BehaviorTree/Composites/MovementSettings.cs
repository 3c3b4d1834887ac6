/*
 * Component with one flag, UseRealTime, which Reset clears; its type id is taken from TypeRegistry
 * once, when the class initialises.
 */
namespace BehaviorTree.Composites
{
    public class MovementSettings : D.ComponentBase
    {
        public bool UseRealTime;

        public override void Reset()
        {
            UseRealTime = false;
        }

        public static readonly int MovementSettingsTypeId = Game.Systems.TypeRegistry.Register(typeof(MovementSettings)).GetId();
    }
}

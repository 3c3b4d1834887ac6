/*
 * Component holding the entity's behavior tree runner; Reset clears the reference so a reused
 * component starts with none.
 */
namespace Game.Units {
    public class ExecutionComponent : global::D.ComponentBase
    {
        public global::Affect.TreeRunner Execution;

        public override void Reset()
        {
            this.Execution = null;
        }

        public static readonly int ExecutionComponentTypeId = global::Game.Systems.TypeRegistry.Register(typeof(ExecutionComponent)).GetId();
    }
}

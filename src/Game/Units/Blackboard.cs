/*
 * Component holding a per-entity map from Str keys to arbitrary objects, which the work nodes read
 * and write; Reset empties it.
 */
namespace Game.Units
{
    public class Blackboard : global::D.ComponentBase
    {
        public override void Reset()
        {
            this.Variables.Clear();
        }
        public readonly global::Affect.ValueMap<ni.utils.str.Str, object> Variables = new global::Affect.ValueMap<ni.utils.str.Str, object>();
        public static readonly int BlackboardTypeId = global::Game.Systems.TypeRegistry.Register(typeof(Blackboard)).GetId();
    }
}

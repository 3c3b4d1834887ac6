/*
 * Keeps particle objects by name in a map that stays attached to the component; GetParticles looks
 * a name up in it, and Reset empties it in place instead of replacing it.
 */
using ni.game.based;
using ni.utils.str;

namespace Game.Units
{
    public class ParticlesComponent : D.ComponentBase
    {
        public readonly Affect.ValueMap<Str, ParticlesObject> Particles = new Affect.ValueMap<Str, ParticlesObject>();

        public ParticlesObject GetParticles(Str name)
        {
            return Particles.Get(name);
        }

        public override void Reset()
        {
            Particles.Clear();
        }

        public static readonly int ParticlesComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(ParticlesComponent)).GetId();
    }
}

using System.Collections.Generic;
using ni.game.based;
using ni.utils.str;

namespace Game.Units
{
    public class ParticlesComponent : D.ComponentBase
    {
        public readonly Dictionary<Str, ParticlesObject> Particles = new Dictionary<Str, ParticlesObject>();

        public ParticlesObject GetParticles(Str name)
        {
            ParticlesObject particles;
            Particles.TryGetValue(name, out particles);
            return particles;
        }

        public override void Reset()
        {
            Particles.Clear();
        }

        public static readonly int ParticlesComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(ParticlesComponent)).GetId();
    }
}

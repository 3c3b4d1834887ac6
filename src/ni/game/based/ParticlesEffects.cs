/*
 * Builds an upward-spray ParticlesObject from one string: "upwardSpray", the texture and the
 * sequence, joined by spaces.
 */
using ni.utils.str;

namespace ni.game.based
{
    public static class ParticlesEffects
    {
        public static ParticlesObject upwardSpray(Str texture, Str sequence)
        {
            return BaseObject.createObject<ParticlesObject>("upwardSpray " + texture + " " + sequence);
        }
    }
}

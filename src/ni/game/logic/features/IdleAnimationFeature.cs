/*
 * Defines only a nested Animation pairing a name Str with an idle count, both set by its
 * constructor.
 */
using ni.utils.str;

namespace ni.game.logic.features
{
    public class IdleAnimationFeature
    {
        public class Animation
        {
            public Str name;
            public int idleCount;

            public Animation(Str name, int idleCount)
            {
                this.name = name;
                this.idleCount = idleCount;
            }
        }
    }
}

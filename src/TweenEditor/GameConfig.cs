/*
 * Holds tunable game settings with defaults. getWorkTimeCoeff ignores its target and returns the
 * single shared coefficient.
 */
using ni.utils.str;

namespace TweenEditor
{
    public class GameConfig
    {
        public float workTimeCoeff = 1f;
        public Str particleTexture = Str.create("particles");
        public Str particleSequence = Str.create("spray");

        public float getWorkTimeCoeff(Game.Work.Entity target)
        {
            return workTimeCoeff;
        }
    }
}

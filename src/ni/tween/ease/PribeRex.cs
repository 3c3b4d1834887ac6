/*
 * Quadratic easing from start toward start + change over duration.
 */
namespace ni.tween.ease
{
    public static class PribeRex
    {
        public static float easeInQuadratic(float time, float start, float change, float duration)
        {
            // Time becomes a fraction of duration: 1 of 4 gives 0.25, so ease-in returns start +
            // change * 0.0625.
            time /= duration;
            return change * time * time + start;
        }

        public static float easeOutQuadratic(float time, float start, float change, float duration)
        {
            time /= duration;
            // Ease-out at half time with start 0 and change 10: -10 * 0.5 * (0.5 - 2) = 7.5, past
            // the linear 5.
            return -change * time * (time - 2f) + start;
        }
    }
}

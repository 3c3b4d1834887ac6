/*
 * Quadratic ease-out, passing its arguments unchanged to PribeRex.easeOutQuadratic.
 */
namespace ni.tween.ease
{
    public static class EaseFunctions
    {
        public static float easeOut(float time, float start, float change, float duration) => PribeRex.easeOutQuadratic(time, start, change, duration);
    }
}

/*
 * Straight-line interpolation: with start 10, change 8 and duration 4, time 1 gives 12.
 */
namespace ni.tween.ease
{
    public static class LinearEase
    {
        public static float EaseNone(float time, float start, float change, float duration)
        {
            return change * time / duration + start;
        }
    }
}

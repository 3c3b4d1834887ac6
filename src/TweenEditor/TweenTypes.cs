/*
 * Declares the tween contract: ITween, its callback delegates, a list of ease types and the
 * signature of an easing function, with no implementation.
 */
using ni.utils.str;

namespace TweenEditor
{
    public delegate void Callback();

    public interface ITween
    {
        Str GetKey();
        void SetKey(Str key);
        void Play();
        bool IsComplete();
        float GetProgress();
        void update(bool suppressCompletedDelegate = false);
        void Complete(bool suppressCompletedDelegate = false);
        void destroy(bool suppressCompletedDelegate = false);
        /// <summary>
        /// Setup returns ITween, as SetLoop does, so configuration calls can be chained.
        /// </summary>
        ITween Setup(float duration, object target, EaseFunction ease = null, TweenCallback onUpdate = null);
        void SetOnComplete(Callback callback);
        void SetDelay(float delay);
        bool IsPlaying();
        ITween SetLoop(bool loop);
        void play();
        void start();
        void stop(bool suppressCompletedDelegate = false);
        void setOnComplete(Callback callback);
        void setFinishListener(Callback callback);
        void SetOnFinish(Callback callback);
        void setPlaying(bool playing);
    }

    public enum EaseType
    {
        Linear = 0,
        QuadIn = 1,
        QuadOut = 2,
        QuadInOut = 3,
        CubicIn = 4,
        CubicOut = 5,
        CubicInOut = 6,
    }

    public delegate void TweenCallback(object target);

    /// <summary>
    /// Takes elapsed time, start value, change and duration, in the shape of the common
    /// easing-equation signature, and returns a float.
    /// </summary>
    public delegate float EaseFunction(float time, float start, float change, float duration);
}

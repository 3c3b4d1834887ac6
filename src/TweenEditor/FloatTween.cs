/*
 * Moves a float from a start value to a finish value over its duration, passing the eased value to
 * a setter on each advance, and passes the exact finish value when it finishes.
 */
namespace TweenEditor
{
    public class FloatTween : BaseTween
    {
        private readonly float myStartValue;
        private readonly float myFinishValue;
        private EaseFunction myEase;
        private TweenCallback mySetter;

        public FloatTween(float duration, float startValue, float finishValue, EaseFunction ease, TweenCallback setter, bool isCycle)
            : base(duration, isCycle)
        {
            myStartValue = startValue;
            myFinishValue = finishValue;
            myEase = ease;
            mySetter = setter;
        }

        public float GetDuration() => myDuration;

        public float GetStartValue() => myStartValue;

        public float GetFinishValue() => myFinishValue;

        public EaseFunction GetEaseFunction() => myEase;

        public TweenCallback GetSetter() => mySetter;

        protected override bool advance()
        {
            if (myTime >= myDuration)
            {
                return true;
            }
            // The ease receives elapsed time, start, change and duration: with start 1 and finish
            // 1.2 the change is 0.2, and a linear ease at half the duration gives 1.1.
            mySetter(myEase(myTime, myStartValue, myFinishValue - myStartValue, myDuration));
            return false;
        }

        protected override void finish()
        {
            // Needed because advance returns before calling the setter once time reaches the
            // duration.
            mySetter(myFinishValue);
        }

        public override ITween Setup(float duration, object target, EaseFunction ease = null, TweenCallback onUpdate = null)
        {
            // A null argument keeps the current ease or setter rather than clearing it.
            myEase = ease ?? myEase;
            mySetter = onUpdate ?? mySetter;
            return base.Setup(duration, target, ease, onUpdate);
        }
    }
}

/*
 * Reports itself done once elapsed time reaches the delay, and does nothing else.
 */
namespace TweenEditor
{
    public class DelayTween : BaseTween
    {
        public DelayTween(float delay)
            : base(delay, false)
        {
        }

        protected override bool advance() => myTime >= myDuration;
    }
}

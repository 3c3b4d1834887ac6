namespace TweenEditor
{
    // plays its tweens once, in order; the flag is not read here
    public class SequentialTween : TweenChain
    {
        /// <summary>
        /// the base chain always receives false, whatever the caller passes
        /// </summary>
        public SequentialTween(ITween[] tweens, bool flag) : base(tweens, false) { }
    }
}

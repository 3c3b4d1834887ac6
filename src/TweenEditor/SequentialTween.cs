namespace TweenEditor
{
    public class SequentialTween : TweenChain
    {
        public SequentialTween(ITween[] tweens, bool loop) : base(tweens, loop) { }
    }
}

/*
 * Plays a list of tweens in order as one tween, starting each one only after the previous one
 * reports complete.
 */
using System.Collections.Generic;

namespace TweenEditor
{
    // plays its tweens one after another
    public class TweenChain : BaseTween
    {
        private readonly List<ITween> myTweens;
        /// <summary>
        /// Position of the running tween; it equals the count once every tween is done.
        /// </summary>
        private int myIndex;

        public TweenChain(bool loop)
            : this(new ITween[0], loop)
        {
        }

        public TweenChain(ITween[] tweens, bool loop)
            : base(0f, loop)
        {
            myTweens = new List<ITween>(tweens);
        }

        public void Add(ITween tween)
        {
            myTweens.Add(tween);
        }

        public List<ITween> GetTweens() => myTweens;

        protected override void onPlay()
        {
            myIndex = 0;
            // An empty chain starts nothing and completes on its first advance.
            if (myTweens.Count > 0)
            {
                myTweens[0].Play();
            }
        }

        protected override bool advance()
        {
            if (myIndex >= myTweens.Count)
            {
                return true;
            }
            // The chain updates its children itself, one child per advance.
            myTweens[myIndex].update();
            if (!myTweens[myIndex].IsComplete())
            {
                return false;
            }
            // The next tween is started in this same advance, but it is first updated on the
            // following one.
            if (++myIndex >= myTweens.Count)
            {
                return true;
            }
            myTweens[myIndex].Play();
            return false;
        }

        protected override void finish()
        {
            // Finishing early completes the current tween and all later ones, passing true to
            // each.
            for (; myIndex < myTweens.Count; myIndex++)
            {
                myTweens[myIndex].Complete(true);
            }
        }
    }
}

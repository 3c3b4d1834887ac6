/*
 * Keeps a list of active tweens with no duplicates, advances each once per update, and drops the
 * tweens that complete.
 */
using System.Collections.Generic;

namespace TweenEditor
{
    // the running tweens, advanced once a frame
    public static class TweenUtils
    {
        private static readonly List<ITween> myTweens = new List<ITween>();

        public static void addTween(ITween tween)
        {
            if (!myTweens.Contains(tween))
            {
                myTweens.Add(tween);
            }
        }

        public static void removeTween(ITween tween)
        {
            myTweens.Remove(tween);
        }

        public static void Play(ITween tween)
        {
            // Plays the tween before registering it; a tween already in the list is played again
            // but not added twice.
            tween.Play();
            addTween(tween);
        }

        public static void Stop(ITween tween)
        {
            tween.stop();
            removeTween(tween);
        }

        public static void update()
        {
            // Iterates a snapshot so callbacks can add or remove tweens; tweens added during this
            // pass first run on the next update.
            foreach (var tween in myTweens.ToArray())
            {
                // a callback earlier in this frame may have removed it
                if (!myTweens.Contains(tween))
                {
                    continue;
                }
                tween.update();
                if (tween.IsComplete())
                {
                    myTweens.Remove(tween);
                }
            }
        }
    }
}

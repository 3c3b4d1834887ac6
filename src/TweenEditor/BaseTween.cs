/*
 * Base for time-driven tweens: each update adds the real frame delta to the elapsed time, and the
 * subclass's advance reports when the end is reached. Play starts the time at minus the delay, so
 * advance is not called until the delay has passed. At the end, a looping tween runs finish and
 * then Play again, delay included. Otherwise Complete runs finish, stops the tween, marks it
 * complete and fires the completion callback unless told not to. The lowercase and alias methods
 * forward to Play or SetOnComplete.
 */
using ni.utils.str;
using UnityEngine;

namespace TweenEditor
{
    public abstract class BaseTween : ITween
    {
        private Str myKey;
        protected float myDuration;
        protected float myTime;
        private float myDelay;
        private bool myLoop;
        private bool myPlaying;
        private bool myComplete;
        private Callback myOnComplete;

        /// <summary>
        /// A new tween is not playing; update does nothing until Play is called.
        /// </summary>
        protected BaseTween(float duration, bool loop)
        {
            myDuration = duration;
            myLoop = loop;
        }

        // true once the tween has reached its end at myTime
        protected abstract bool advance();

        protected virtual void onPlay()
        {
        }

        protected virtual void finish()
        {
        }

        public Str GetKey() => myKey;

        public void SetKey(Str key)
        {
            myKey = key;
        }

        public void Play()
        {
            // With a delay of 0.5 the time starts at -0.5, so the first half second is spent
            // waiting.
            myTime = -myDelay;
            myPlaying = true;
            myComplete = false;
            onPlay();
        }

        public void play() => Play();

        public void start() => Play();

        public bool IsComplete() => myComplete;

        public bool IsPlaying() => myPlaying;

        public void setPlaying(bool playing)
        {
            myPlaying = playing;
        }

        /// <summary>
        /// With a duration of 2 and a time of 0.5 this gives 0.25. A negative time during the delay
        /// clamps to 0, and a zero duration reports 0 or 1 from the complete flag.
        /// </summary>
        public float GetProgress() => myDuration > 0f ? Mathf.Clamp01(myTime / myDuration) : (myComplete ? 1f : 0f);

        public void update(bool suppressCompletedDelegate = false)
        {
            if (!myPlaying)
            {
                return;
            }
            myTime += GameClock.GetRealDeltaTime();
            // The delta is added before the check, so the delay counts down. advance runs only
            // once the time is non-negative.
            if (myTime < 0f || !advance())
            {
                return;
            }
            if (myLoop)
            {
                finish();
                // A looping tween restarts here with the delay and onPlay again, and its
                // completion callback never fires.
                Play();
            }
            else
            {
                Complete(suppressCompletedDelegate);
            }
        }

        public void Complete(bool suppressCompletedDelegate = false)
        {
            finish();
            myPlaying = false;
            myComplete = true;
            if (!suppressCompletedDelegate && myOnComplete != null)
            {
                myOnComplete();
            }
        }

        // what is left to play takes coeff times as long
        public void setCoeffForRemainingTime(float coeff)
        {
            // With a duration of 4, a time of 1 and a coeff of 0.5, the duration becomes 1 + 3 ×
            // 0.5 = 2.5. The time is kept, so the progress jumps.
            myDuration = myTime + (myDuration - myTime) * coeff;
        }

        public void stop(bool suppressCompletedDelegate = false)
        {
            // Leaves the time and the complete flag as they are, so setPlaying(true) resumes from
            // the same point, while Play starts over.
            myPlaying = false;
        }

        public void destroy(bool suppressCompletedDelegate = false)
        {
            myPlaying = false;
            // Drops the callback as well, so a later Complete fires nothing.
            myOnComplete = null;
        }

        public virtual ITween Setup(float duration, object target, EaseFunction ease = null, TweenCallback onUpdate = null)
        {
            // The base version stores only the duration and returns the tween for chaining.
            myDuration = duration;
            return this;
        }

        public void SetOnComplete(Callback callback)
        {
            myOnComplete = callback;
        }

        public void setOnComplete(Callback callback) => SetOnComplete(callback);

        public void setFinishListener(Callback callback) => SetOnComplete(callback);

        public void SetOnFinish(Callback callback) => SetOnComplete(callback);

        public void SetDelay(float delay)
        {
            // Takes effect at the next Play, the only place the delay is read.
            myDelay = delay;
        }

        public ITween SetLoop(bool loop)
        {
            // The flag is read only when the end is reached, so a change during play applies to
            // the current cycle.
            myLoop = loop;
            return this;
        }
    }
}

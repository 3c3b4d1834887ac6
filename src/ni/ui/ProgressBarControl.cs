/*
 * Hands out progress bars per resource name, reusing bars returned to a static pool before
 * creating new ones, and stores each bar's value. Bars created here remember their resource name,
 * which pushToPool uses as the key. The pool keeps bars as they were pushed, with their value
 * unchanged.
 */
using System.Collections.Generic;
using ni.game.based;
using ni.utils.str;

namespace ni.ui
{
    public class ProgressBarControl : BaseObject
    {
        public const float PROGRESSBAR_Z = -10f;

        private static readonly Dictionary<Str, Stack<ProgressBarControl>> pool = new Dictionary<Str, Stack<ProgressBarControl>>();

        private Str resourceName;
        private float value;

        public static ProgressBarControl getFromPool(Str resourceName)
        {
            // a bar pooled under an unloaded level went with it
            Stack<ProgressBarControl> free;
            while (pool.TryGetValue(resourceName, out free) && free.Count > 0)
            {
                var pooled = free.Pop();
                // Unity's equality treats destroyed objects as null, so such entries are dropped
                // and the next one is tried.
                if (pooled != null)
                {
                    return pooled;
                }
            }
            var progressBar = createObject<ProgressBarControl>(resourceName.String);
            // A bar made some other way keeps a null name, and pushToPool then throws, since a
            // Dictionary rejects a null key.
            progressBar.resourceName = resourceName;
            return progressBar;
        }

        public static void pushToPool(ProgressBarControl progressBar)
        {
            Stack<ProgressBarControl> free;
            if (!pool.TryGetValue(progressBar.resourceName, out free))
            {
                free = new Stack<ProgressBarControl>();
                pool.Add(progressBar.resourceName, free);
            }
            free.Push(progressBar);
        }

        public void setValue(float newValue, bool animated)
        {
            value = newValue;
        }

        public float getValue()
        {
            return value;
        }
    }
}

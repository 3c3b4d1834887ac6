/*
 * Base for observable calculation values: each listener is stored under an increasing int id,
 * which addValueListener returns and removeValueListener takes, and subclasses call valueChanged
 * to notify all of them.
 */
using System.Collections.Generic;
using System.Linq;

namespace ni.utils.calc
{
    // a variable of calculations that tells its listeners when its value changes
    public class CalcVarBase
    {
        private readonly Dictionary<int, ValueListener> myListeners = new Dictionary<int, ValueListener>();
        private int myLastListenerId;

        public int addValueListener(ValueListener listener)
        {
            myListeners.Add(++myLastListenerId, listener);
            return myLastListenerId;
        }

        public void removeValueListener(int listenerId)
        {
            myListeners.Remove(listenerId);
        }

        protected void valueChanged(object oldValue, object newValue)
        {
            // The listeners are copied first, so a listener may add or remove listeners during
            // notification without breaking the loop.
            foreach (var listener in myListeners.Values.ToArray())
            {
                listener(this, oldValue, newValue);
            }
        }
    }
}

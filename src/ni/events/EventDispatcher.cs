/*
 * Routes events to callbacks registered per event type. Each registration returns a holder that
 * can detach the callback and attach it again.
 */
using System;
using System.Collections.Generic;

namespace ni.events
{
    public class EventDispatcher
    {
        private readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

        public IListenerHolder registerListener<T>(EventCallback<T> callback)
        {
            var holder = new Holder(this, typeof(T), callback);
            holder.listen();
            return holder;
        }

        public void fireEvent<T>(T evt)
        {
            List<Delegate> list;
            // Lookup uses T, not the event's runtime type, so firing a subclass as its base type
            // reaches only the base-type listeners.
            if (listeners.TryGetValue(typeof(T), out list))
            {
                // Iterates a copy, so callbacks may register or unlisten during dispatch; those
                // changes apply from the next fire.
                foreach (EventCallback<T> callback in list.ToArray())
                {
                    callback(evt);
                }
            }
        }

        private class Holder : IListenerHolder
        {
            private readonly EventDispatcher dispatcher;
            private readonly Type type;
            private readonly Delegate callback;

            public Holder(EventDispatcher dispatcher, Type type, Delegate callback)
            {
                this.dispatcher = dispatcher;
                this.type = type;
                this.callback = callback;
            }

            public void listen()
            {
                List<Delegate> list;
                if (!dispatcher.listeners.TryGetValue(type, out list))
                {
                    list = new List<Delegate>();
                    dispatcher.listeners.Add(type, list);
                }
                // Equal delegates count as one: registering the same method twice gives one call
                // per event, and either holder's unlisten removes it.
                if (!list.Contains(callback))
                {
                    list.Add(callback);
                }
            }

            public void unlisten()
            {
                List<Delegate> list;
                if (dispatcher.listeners.TryGetValue(type, out list))
                {
                    // Removes at most one entry; calling it when nothing is registered does
                    // nothing.
                    list.Remove(callback);
                }
            }
        }
    }
}

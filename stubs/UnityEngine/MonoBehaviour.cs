// Stands in for Unity's UnityEngine.MonoBehaviour: a script component; its messages (Awake, Start, Update, OnGUI, OnDestroy) are called by reflection, as Unity does,
// and an exception thrown by one is logged and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

        internal bool started;

        internal void added()
        {
            lock (live)
            {
                live.Add(this);
            }
            send("Awake");
        }

        internal override void destroy()
        {
            send("OnDestroy");
            lock (live)
            {
                live.Remove(this);
            }
            base.destroy();
        }

        internal void send(string message)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogError(exception);
                    }
                    return;
                }
            }
        }
    }
}

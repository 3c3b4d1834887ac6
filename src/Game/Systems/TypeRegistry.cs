/*
 * Gives each Type a small integer id on its first registration, counting from 0 in the order types
 * first appear, and returns the same entry after that.
 */
using System;
using System.Collections.Generic;

namespace Game.Systems
{
    public static class TypeRegistry
    {
        private static readonly Dictionary<Type, Entry> entries = new Dictionary<Type, Entry>();

        public static Entry Register(Type type)
        {
            // The lock stops two threads that register at once from taking the same count or
            // adding a type twice.
            lock (entries)
            {
                Entry entry;
                if (!entries.TryGetValue(type, out entry))
                {
                    entry = new Entry(entries.Count);
                    entries.Add(type, entry);
                }
                return entry;
            }
        }

        public class Entry
        {
            private readonly int id;

            public Entry(int id)
            {
                this.id = id;
            }

            public int GetId()
            {
                return id;
            }
        }
    }
}

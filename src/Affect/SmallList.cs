/*
 * Wraps a List<T> created with a starting capacity and exposes add, indexed get, count and clear.
 */
using System.Collections.Generic;

namespace Affect
{
    public class SmallList<T>
    {
        private readonly List<T> items;

        public SmallList(int capacity)
        {
            items = new List<T>(capacity);
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        /// <summary>
        /// An index outside 0 to Count()-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public T Get(int index)
        {
            return items[index];
        }

        public int Count()
        {
            return items.Count;
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}

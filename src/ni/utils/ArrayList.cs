/*
 * A List<T> with lower-case size, get, add and clear that forward to its own members; it is built
 * only with a capacity.
 */
using System.Collections.Generic;

namespace ni.utils
{
    public class ArrayList<T> : List<T>
    {
        public ArrayList(int capacity)
            : base(capacity)
        {
        }

        public int size() => Count;

        public T get(int index) => this[index];

        public void add(T item) => Add(item);

        public void clear() => Clear();
    }
}

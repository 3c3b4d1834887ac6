/*
 * A List<T> with size() and get(index) as aliases for Count and the indexer.
 */
using System.Collections.Generic;

namespace Game.Systems
{
    public class Collection<T> : List<T>
    {
        public int size() => Count;

        public T get(int index) => this[index];
    }
}

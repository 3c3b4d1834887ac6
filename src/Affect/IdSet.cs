/*
 * Keeps a list of integer ids that may hold repeats in any order until Normalize sorts it and
 * drops them; Clone and Intersect build new sets and leave their inputs unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Affect
{
    public class IdSet : IEnumerable, ICloneable
    {
        private List<int> ids = new List<int>();

        public IdSet()
        {
        }

        /// <summary>
        /// Each element is unboxed to int, so a collection holding anything but boxed ints throws
        /// InvalidCastException.
        /// </summary>
        public IdSet(ICollection ids)
        {
            foreach (object id in ids)
            {
                this.ids.Add((int)id);
            }
        }

        public int Count => this.ids.Count;

        public void Add(int id) => this.ids.Add(id);

        /// <summary>
        /// List.Remove drops only the first matching copy of the id.
        /// </summary>
        public void Remove(int id) => this.ids.Remove(id);

        public int ItemAt(int index) => this.ids[index];

        public IEnumerator GetEnumerator() => this.ids.GetEnumerator();

        public object Clone()
        {
            IdSet copy = new IdSet();
            copy.ids.AddRange(this.ids);
            return copy;
        }

        public void Normalize()
        {
            this.ids.Sort();
            // Walking from the end means RemoveAt never shifts an unvisited item: [3,1,3,2] sorts
            // to [1,2,3,3] and loses its last 3.
            for (int i = this.ids.Count - 1; i > 0; i--)
            {
                if (this.ids[i] == this.ids[i - 1])
                {
                    this.ids.RemoveAt(i);
                }
            }
        }

        public static IdSet Intersect(IdSet first, IdSet second, object binding = null)
        {
            // Keeps the ids of first that second holds, in first's order and with its repeats:
            // [5,2,5] against [5] gives [5,5].
            HashSet<int> inSecond = new HashSet<int>(second.ids);
            IdSet result = new IdSet();
            foreach (int id in first.ids)
            {
                if (inSecond.Contains(id))
                {
                    result.Add(id);
                }
            }
            return result;
        }
    }
}

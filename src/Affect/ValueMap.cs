/*
 * Wraps a Dictionary so lookups tolerate null and missing keys: get returns the value type's
 * default instead of throwing, and hasKey and Remove treat a null key as absent. The capitalised
 * and lower-case aliases forward to get, put, hasKey or clear.
 */
using System.Collections.Generic;

namespace Affect
{
    public class ValueMap<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> map = new Dictionary<TKey, TValue>();

        public TValue get(TKey key)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key. For
            // ValueMap<string, int>, a missing key yields 0, which cannot be told apart from a
            // stored 0.
            return key != null && this.map.TryGetValue(key, out var value) ? value : default(TValue);
        }

        public void put(TKey key, TValue value)
        {
            // Indexer assignment overwrites an existing key instead of throwing as Dictionary.Add
            // would.
            this.map[key] = value;
        }

        public bool hasKey(TKey key)
        {
            return key != null && this.map.ContainsKey(key);
        }

        public void Remove(TKey key)
        {
            if (key != null)
            {
                this.map.Remove(key);
            }
        }

        public void clear()
        {
            this.map.Clear();
        }

        public TValue Get(TKey key) => this.get(key);

        public TValue getValue(TKey key) => this.get(key);

        public void Put(TKey key, TValue value) => this.put(key, value);

        public void Set(TKey key, TValue value) => this.put(key, value);

        public void add(TKey key, TValue value) => this.put(key, value);

        public void Add(TKey key, TValue value) => this.put(key, value);

        public bool Contains(TKey key) => this.hasKey(key);

        public bool ContainsKey(TKey key) => this.hasKey(key);

        public void Clear() => this.clear();

        public ICollection<TKey> Keys => this.map.Keys;

        public ICollection<TValue> Values => this.map.Values;
    }
}

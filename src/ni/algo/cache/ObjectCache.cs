/*
 * Caches objects by integer key up to a size limit and evicts them in first-inserted order.
 * Storing an existing key again replaces its value but does not move its place in the order.
 */
using System.Collections.Generic;

namespace ni.algo.cache {
   internal class ObjectCache {
      private int size;
      private Dictionary<int, object> objects = new Dictionary<int, object>();
      private Queue<int> order = new Queue<int>();

      internal ObjectCache(int size) {
        this.size = size;
      }

      internal object TryKey(int key) {
        objects.TryGetValue(key, out object value);
        return value;
      }

      internal void CacheObject(int key, object value) {
        if(!objects.ContainsKey(key)) {
          order.Enqueue(key);
        }
        objects[key] = value;
        // With size 0, each object is evicted as soon as it is stored.
        while(objects.Count > size) {
          objects.Remove(order.Dequeue());
        }
      }

      internal void Clear() {
        objects.Clear();
        order.Clear();
      }
   }
}

/*
 * Collects integer ids in the order added, keeping duplicates, and returns that same list rather
 * than a copy.
 */
using System.Collections;

namespace Game.Work {
   internal class RowQuery {
      private ArrayList ids = new ArrayList();

      internal void Add(int id) {
        ids.Add(id);
      }

      public ICollection Results() {
        return ids;
      }
   }
}

/*
 * Holds one shared instance that maps ids to type ids and link numbers to names, plus two handler
 * lists that callers join and leave through += and -=.
 */
using System.Collections.Generic;
using Game.Work;

namespace BehaviorTree.Composites {
   internal class IndexStore {
      private static IndexStore instance = new IndexStore();
      private Dictionary<int, int> typeIds = new Dictionary<int, int>();
      private Dictionary<int, string> linkNames = new Dictionary<int, string>();
      private RowHandler updated;
      private RowHandler removed;

      internal static IndexStore Instance() {
        return instance;
      }

      internal void AddUpdateListener(RowHandler handler) {
        updated += handler;
      }

      internal void AddStructureListener(RowHandler handler) {
        removed += handler;
      }

      internal void RemoveUpdateListener(RowHandler handler) {
        updated -= handler;
      }

      internal void RemoveStructureListener(RowHandler handler) {
        removed -= handler;
      }

      internal bool HasReverse(int link) {
        // Looks up the negated link: for link 4 it checks whether -4 has a name.
        return linkNames.ContainsKey(-link);
      }

      internal int GetTypeId(int id) {
        // An unknown id gives -1.
        return typeIds.TryGetValue(id, out int typeId) ? typeId : -1;
      }

      internal string GetLinkName(int link) {
        // An unknown link falls back to its number as text, e.g. "12".
        return linkNames.TryGetValue(link, out string name) ? name : link.ToString();
      }
   }
}

/*
 * Wraps an id that is fixed at construction and read through GetId.
 */
namespace BehaviorTree.Composites {
   internal class TableInfo {
      private int id;

      internal TableInfo(int id) {
        this.id = id;
      }

      internal int GetId() {
        return id;
      }
   }
}

/*
 * Tracks rows of one table reached through a given link, optionally restricted to one type id, and
 * seeded from an id set. When live, it is kept current by update and structure events from the
 * shared index store. Events are accepted through Matches, which checks the table, the link or
 * reverse link, and the type filter.
 */
using Game.Work; using SortedSets;
namespace BehaviorTree.Composites {
   internal class LinkedRowList: ResourceList {
      private IndexStore store;
      private int tableId;
      private int filterId;
      private int link;
      private int reverseLink;

      internal LinkedRowList(TableInfo table, int filter, int link, bool live, bool strict, Affect.IdSet ids): base(live) {
        tableId = table.GetId();
        store = IndexStore.Instance();
        if(live) {
          store.AddUpdateListener(new RowHandler(this.OnRowUpdated));
          store.AddStructureListener(new RowHandler(this.OnRowRemoved));
        }
        this.link = link;
        // reverseLink equals link unless the list is not strict and the store knows a reverse, in
        // which case it is the negated link: link 5 gives -5, and Matches then accepts either
        // value.
        reverseLink = link;
        if(!strict && store.HasReverse(this.link)) {
          reverseLink = -link;
        }
        filterId = filter;
        if(ids != null) {
          // A filter of -1 means no type filter, so all ids are added at once; otherwise each id's
          // type id is checked while the set is locked.
          if(filterId == -1) {
            base.AddAll(ids);
          } else {
            lock(ids) {
              foreach(int id in ids) {
                if(store.GetTypeId(id) == filterId) {
                  this.AddId(id);
                }
              }
            }
          }
        }
        binding = new ResourceList.ColumnBinding(this, "ID", true);
      }

      public override void Dispose() {
        // New delegate instances remove the ones added earlier because delegates compare equal by
        // target and method.
        store.RemoveUpdateListener(new RowHandler(this.OnRowUpdated));
        store.RemoveStructureListener(new RowHandler(this.OnRowRemoved));
      }

      private void OnRowUpdated(object sender, RowEventArgs args) {
        if(this.Matches(args) && !this.Contains(args.GetRow())) {
          this.AddRow(args.GetRow());
        }
      }

      private void OnRowRemoved(object sender, RowEventArgs args) {
        if(this.Matches(args) && this.Contains(args.GetRow())) {
          this.RemoveRow(args.GetRow());
        }
      }

      private bool Matches(RowEventArgs args) {
        if(args.GetTable().GetId() == tableId) {
          if(args.GetLink() == this.link || args.GetLink() == this.reverseLink) {
            return filterId == -1 || filterId == args.GetRow().GetTypeId();
          }
        }
        return false;
      }

      protected internal override string Describe() {
        return "LinkedResourceList(" + tableId + "," + store.GetLinkName(this.link) + "," + filterId + ")";
      }
   }
}

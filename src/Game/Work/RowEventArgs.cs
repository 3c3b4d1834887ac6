/*
 * Event data carrying a table, an integer link and a row. All three are fixed at construction and
 * read back through getters; only the row getter is public.
 */
using System;
using BehaviorTree.Composites;

namespace Game.Work {
   public class RowEventArgs: EventArgs {
      private TableInfo table;
      private int link;
      private Schema.IActorBlackboard row;

      internal RowEventArgs(TableInfo table, int link, Schema.IActorBlackboard row) {
        this.table = table;
        this.link = link;
        this.row = row;
      }

      internal TableInfo GetTable() {
        return table;
      }

      internal int GetLink() {
        return link;
      }

      public Schema.IActorBlackboard GetRow() {
        return row;
      }
   }
}

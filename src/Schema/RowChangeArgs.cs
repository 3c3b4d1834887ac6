/*
 * Event data carrying one row, set at construction and read through GetRow.
 */
using System;

namespace Schema {
   public class RowChangeArgs: EventArgs {
      private IActorBlackboard row;

      public RowChangeArgs(IActorBlackboard row) {
        this.row = row;
      }

      public IActorBlackboard GetRow() {
        return row;
      }
   }
}

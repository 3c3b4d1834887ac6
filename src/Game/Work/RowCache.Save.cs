/*
 * Commits or drops a row's pending edits. Save writes changedValues to the table and reloads
 * values from it. Revert discards the edits.
 */
namespace Game.Work {
   internal partial class RowCache {
      /// <summary>
      /// Copies one value per table column. A column missing from the source is written as null.
      /// </summary>
      private void CopyValues(Affect.ValueMap<string, object> from, Affect.ValueMap<string, object> to) {
        foreach(Schema.Column column in table.GetColumns()) {
          to.Put(column.GetName(), from.Get(column.GetName()));
        }
      }

      public void Save() {
        if(changed) {
          table.SaveRow(rowId, changedValues);
          values = new Affect.ValueMap<string, object>();
          table.LoadRow(rowId, values);
          changed = false;
        }
      }

      public void Revert() {
        changed = false;
        changedValues = null;
      }
   }
}

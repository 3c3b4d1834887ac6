/*
 * Finds the ids of the rows in a TableStore that match a test on one column, then serves those
 * rows by position as a collection. One constructor handles equality, prefix and substring tests,
 * one handles null tests, and one handles inclusive ranges. Each converts the search values to the
 * column's type and compares them with the column's comparer. Only an equal, exact match on a
 * column with a ColumnIndexJob index uses the index; every other search scans each row through
 * table.Select. The indexer, CopyTo and the enumerator turn positions into row ids, then into
 * rows.
 */
using System;
using System.Collections;

namespace Game.Work {
   internal class SearchResult: Schema.ActionDelegate {
      private TableStore table;
      private Affect.IdSet ids;

      internal SearchResult(TableStore table, Affect.IdSet ids) {
        this.table = table;
        this.ids = ids;
      }

      internal SearchResult(TableStore table, string column, object value, Schema.ComparisonOperator op, Schema.MatchMode mode): this(table, new Affect.IdSet()) {
        Schema.Column target = table.GetColumn(column);
        object key = target.GetKeyType().Convert(value);
        IComparer comparer = target.GetComparer();
        ColumnIndexJob index = target.GetIndex() as ColumnIndexJob;
        // The index shortcut needs all three conditions; a prefix, substring or non-equal search
        // on an indexed column still scans every row.
        if(index != null && op == Schema.ComparisonOperator.Equal && mode == Schema.MatchMode.Exact) {
          index.FindRange(ids, key, null, key, null);
          return;
        }
        table.Select(ids, column, found => {
          bool match;
          // A null on either side always uses comparer equality, even in Prefix or substring mode,
          // so a null key matches only rows that store no value in the column.
          if(mode == Schema.MatchMode.Exact || found == null || key == null) {
            match = comparer.Compare(found, key) == 0;
          } else if(mode == Schema.MatchMode.Prefix) {
            match = found.ToString().StartsWith(key.ToString(), StringComparison.Ordinal);
          } else {
            match = found.ToString().Contains(key.ToString());
          }
          // Any operator other than Equal inverts the test, so it returns every row that failed
          // the match, including rows with no value.
          return match == (op == Schema.ComparisonOperator.Equal);
        });
      }

      /// <summary>
      /// Searches with a null key. On a scan this matches rows with no value in the column; with op
      /// Equal on an indexed column it calls FindRange with a null key instead.
      /// </summary>
      internal SearchResult(TableStore table, string column, Schema.ComparisonOperator op): this(table, column, null, op, Schema.MatchMode.Exact) {
      }

      internal SearchResult(TableStore table, string column, object from, object to, Schema.ComparisonOperator op): this(table, new Affect.IdSet()) {
        Schema.Column target = table.GetColumn(column);
        object low = target.GetKeyType().Convert(from);
        object high = target.GetKeyType().Convert(to);
        IComparer comparer = target.GetComparer();
        table.Select(ids, column, found => {
          // Both bounds are inclusive: from 3 to 5 with Equal matches 3, 4 and 5. Null values are
          // never inside, so any other operator includes them.
          bool inside = found != null && comparer.Compare(found, low) >= 0 && comparer.Compare(found, high) <= 0;
          return inside == (op == Schema.ComparisonOperator.Equal);
        });
      }

      internal Affect.IdSet GetIds() {
        return ids;
      }

      /// <summary>
      /// The index is a position within the id set, not a row id.
      /// </summary>
      public Schema.IStorage this[int index] {
        get {
          return table.GetRow(ids.ItemAt(index));
        }
      }

      public int Count {
        get {
          return ids.Count;
        }
      }

      public bool IsSynchronized {
        get {
          return false;
        }
      }

      public object SyncRoot {
        get {
          return table;
        }
      }

      public void CopyTo(Array array, int index) {
        for(int i = 0; i < ids.Count; i++) {
          array.SetValue(this[i], index + i);
        }
      }

      public IEnumerator GetEnumerator() {
        for(int i = 0; i < ids.Count; i++) {
          yield return this[i];
        }
      }

      public void Dispose() {
        // Hands the table back through AccessGuard.Release.
        AccessGuard.Release(table);
      }
   }
}

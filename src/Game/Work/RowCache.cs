/*
 * Provides per-row value access and the table-level store behind it. RowCache loads one row's
 * column values from its table when created and keeps edits in a separate copy made on the first
 * write, so reads return either the loaded values or the edited copy. TableStore owns the table's
 * data file, its column and index maps, and a cache of RowCache objects keyed by row id. It
 * answers searches by wrapping id sets in SearchResult objects. Its search methods acquire the
 * table's AccessGuard on entry, and several release it themselves before rethrowing a failure.
 */
using System; using System.IO;
using TweenEditor;
namespace Game.Work {
   using System.Collections;
   using SortedSets;
   using BehaviorTree.Composites;

   internal partial class RowCache: Schema.IStorage {
      private TableStore table;
      private int rowId;
      /// <summary>
      /// Values as loaded from the table; SetValue never writes here.
      /// </summary>
      private Affect.ValueMap<string, object> values;
      /// <summary>
      /// Created on the first SetValue as a copy of values; null until then.
      /// </summary>
      private Affect.ValueMap<string, object> changedValues;
      private bool changed = false;

      internal RowCache(TableStore table, int rowId) {
        this.table = table;
        this.rowId = rowId;
        values = new Affect.ValueMap<string, object>();
        this.table.LoadRow(this.rowId, values);
      }

      /// <summary>
      /// A column the table reports as removed reads as null. Once any value has been set, all
      /// reads come from changedValues, which holds the copied originals plus edits. A
      /// StreamReference is resolved to its stream before being returned.
      /// </summary>
      public object GetValue(string column) {
         object value;
         if(table.IsRemoved(column)) {
            return null;
         }
         if(changed) {
            value = changedValues.Get(column);
         } else {
            value = values.Get(column);
         }
         if(value is Schema.StreamReference) {
            return ((Schema.StreamReference)value).GetStream();
         } else {
            return value;
         }
      }

      /// <summary>
      /// Copy-on-write: the first call sets changed and copies every loaded value, so later reads
      /// still see the unedited columns. Following calls only overwrite the one column.
      /// </summary>
      public void SetValue(string column, object value) {
        if(!changed) {
          changed = true;
          changedValues = new Affect.ValueMap<string, object>();
          this.CopyValues(values, changedValues);
        }
        changedValues.Put(column, value);
      }

      string Schema.IStorage.GetString(string column) {
        return (string)this.GetValue(column);
      }

      /// <summary>
      /// Unboxing a null value, such as a removed column, to int throws NullReferenceException, and
      /// a value of another boxed type throws InvalidCastException; GetDouble and GetDate behave
      /// the same way.
      /// </summary>
      int Schema.IStorage.GetInt(string column) {
        return (int)this.GetValue(column);
      }

      double Schema.IStorage.GetDouble(string column) {
        return (double)this.GetValue(column);
      }

      Stream Schema.IStorage.GetStream(string column) {
        return (Stream)this.GetValue(column);
      }

      DateTime Schema.IStorage.GetDate(string column) {
        return (DateTime)this.GetValue(column);
      }

      internal int RowId {
        get {
          return rowId;
        }
      }
   }

   internal partial class TableStore: Schema.IActionTarget, Schema.ITableHost {
      private WorkDatabase database;
      /// <summary>
      /// Column objects by name; AddColumn fills this map and every lookup by column name goes
      /// through it.
      /// </summary>
      private Affect.ValueMap<string, object> columns = new Affect.ValueMap<string, object>();
      private Affect.ValueMap<string, object> blobColumns = new Affect.ValueMap<string, object>();
      /// <summary>
      /// Single-column indexes keyed by column name.
      /// </summary>
      private Affect.ValueMap<string, object> columnIndexes = new Affect.ValueMap<string, object>();
      /// <summary>
      /// Pair indexes keyed "first#second". reversePairIndexes holds the same index objects keyed
      /// by each index's ReverseName, and AddPairIndex and RemoveIndex update both maps together.
      /// </summary>
      private Affect.ValueMap<string, object> pairIndexes = new Affect.ValueMap<string, object>();
      private Affect.ValueMap<string, object> reversePairIndexes = new Affect.ValueMap<string, object>();
      private enum SortState: int {Unsorted, Sorted,}
      private FileStream file;
      private BinaryReader reader;
      private BinaryWriter writer;
      /// <summary>
      /// Holds RowCache objects by row id, so GetRow returns the same object for a repeated id
      /// while it stays cached.
      /// </summary>
      private ni.algo.cache.ObjectCache cache;
      private RowQuery query;
      /// <summary>
      /// One search state shared by every pair-index lookup in SearchByColumns. Each call
      /// overwrites First and Second before querying through query, which wraps this state.
      /// </summary>
      private Schema.SearchState searchState;
      private Schema.TableSchema schema;
      private Schema.Column idColumn;
      private int firstRowId = -1;
      private int lastRowId = -1;
      private Affect.IdSet emptySet = new Affect.IdSet();
      private Affect.ValueMap<string, object> openStreams = new Affect.ValueMap<string, object>();

      internal TableStore(WorkDatabase database, Schema.TableSchema schema) {
        this.database = database;
        this.schema = schema;
        cache = new ni.algo.cache.ObjectCache(database.GetCacheSize());
        // The data file sits under the database folder and base name and is named after the table;
        // reader and writer share one buffered stream over it.
        Schema.FileHelper.OpenFile(Schema.FileHelper.CombinePath(this.database.GetFolder(), this.database.GetBaseName(), this.Name), FileMode.OpenOrCreate, out file, out System.IO.BufferedStream buffer);
        reader = new BinaryReader(buffer);
        writer = new BinaryWriter(buffer);
        searchState = new Schema.SearchState();
        query = new SearchFilter(searchState);
      }

      public Schema.RecordFormat Layout {
        get {
          return schema.Layout;
        }
      }

      public int Version {
        get {
          return database.GetVersion();
        }
      }

      public string Name {
        get {
          return schema.Name;
        }
      }

      public Schema.IDatabase Database {
        get {
          return database;
        }
      }

      public bool HasErrors {
        get {
          return schema.HasErrors;
        }
      }

      /// <summary>
      /// Column indexes are checked first, and removing a pair index also removes its reverse
      /// entry. A name found in neither map throws PairIndexMissingException, even if a column
      /// index was meant.
      /// </summary>
      internal void RemoveIndex(string name) {
        if(columnIndexes.ContainsKey(name)) {
          columnIndexes.Remove(name);
          return;
        }
        if(pairIndexes.ContainsKey(name)) {
          reversePairIndexes.Remove(((Schema.IFeatureAccess)pairIndexes.Get(name)).ReverseName());
          pairIndexes.Remove(name);
          return;
        }
        throw new Schema.PairIndexMissingException(name);
      }

      /// <summary>
      /// Both index maps are written under the table's access guard. The schema's error flag is
      /// cleared only after both writes succeed; an exception skips the clear but still releases
      /// the guard.
      /// </summary>
      public void SaveIndexes() {
        AccessGuard.Acquire(this);
        try {
          this.SaveIndexMap(columnIndexes);
          this.SaveIndexMap(pairIndexes);
          schema.SetHasErrors(false);
        } finally {
          AccessGuard.Release(this);
        }
      }

      /// <summary>
      /// Streams are grouped per column so that CloseStreams can close every stream opened for one
      /// column at once.
      /// </summary>
      internal void AddStream(string column, Stream stream) {
        ArrayList streams = (ArrayList)openStreams.Get(column);
        if(streams == null) {
          streams = new ArrayList();
          openStreams.Put(column, streams);
        }
        streams.Add(stream);
      }

      internal void CloseStreams(string column) {
        ArrayList streams = (ArrayList)openStreams.Get(column);
        if(streams != null) {
          this.CloseAll(streams);
          openStreams.Remove(column);
        }
      }

      /// <summary>
      /// Each close failure is swallowed so that one bad stream does not stop the rest from
      /// closing.
      /// </summary>
      private void CloseAll(ArrayList streams) {
        foreach(Stream stream in streams) {
          try {
            stream.Close();
          } catch(Exception) {
          }
        }
      }

      /// <summary>
      /// Rows are flushed and indexes saved while the file is still open. The writer is flushed
      /// before closing so its buffered bytes reach the file.
      /// </summary>
      internal void Close() {
        lock(this) {
          this.FlushRows();
          this.SaveIndexes();
          writer.Flush();
          writer.Close();
          file.Close();
        }
      }

      /// <summary>
      /// The column must already be registered. The index is attached both to the column object and
      /// to columnIndexes, and then the table is marked changed.
      /// </summary>
      public void AddColumnIndex(string column, Schema.IFeatureAccess index) {
        object found = columns.Get(column);
        if(found == null) {
          throw new Schema.ColumnMissingException("Column does not exist", column);
        }
        ((Schema.Column)found).SetIndex(index);
        columnIndexes.Put(column, index);
        this.MarkChanged();
      }

      public void AddPairIndex(string name, Schema.IFeatureAccess index) {
        pairIndexes.Add(name, index);
        reversePairIndexes.Add(index.ReverseName(), index);
        this.MarkChanged();
      }

      public Schema.Column GetColumn(string column) {
        object found = columns.Get(column);
        if(found != null) {
          return (Schema.Column)found;
        }
        throw new Schema.ColumnMissingException("Column does not exist", column);
      }

      /// <summary>
      /// Only a column named exactly "Id" (case-sensitive) becomes the id column read by CurrentId.
      /// Binary columns are also recorded in blobColumns and must be BlobColumn instances, or the
      /// cast throws.
      /// </summary>
      public void AddColumn(Schema.Column column) {
        if(column.GetName() == "Id") {
          idColumn = column;
        }
        columns.Put(column.GetName(), column);
        if(column.GetColumnType() == Schema.ColumnType.Binary) {
          blobColumns.Put(column.GetName(), (BlobColumn)column);
        }
      }

      public int LastRowId() {
        return lastRowId;
      }

      /// <summary>
      /// A blob column receives the value wrapped in a StreamReference bound to this table, so the
      /// value must be a Stream; other columns take it as is.
      /// </summary>
      public void SetColumnValue(string column, object value) {
        object found = columns.Get(column);
        if(found != null) {
          Schema.Column target = (Schema.Column)found;
          if(target is BlobColumn) {
            target.SetValue(new Schema.StreamReference(this, (Stream)value));
          } else {
            target.SetValue(value);
          }
        } else {
          throw new Schema.ColumnMissingException("'" + this.Name + "' table does not contain '" + column + "' field.", column);
        }
      }

      /// <summary>
      /// On a cache miss, a new RowCache loads the row from this table and is cached under its id.
      /// </summary>
      public RowCache GetRow(int id) {
        RowCache row = (RowCache)cache.TryKey(id);
        if(row == null) {
          row = new RowCache(this, id);
          cache.CacheObject(id, row);
        }
        return row;
      }

      internal object GetColumnValue(string column) {
        object found = columns.Get(column);
        if(found != null) {
          return ((Schema.Column)found).GetValue();
        }
        throw new Schema.ColumnMissingException("'" + this.Name + "' table does not contain '" + column + "' field.", column);
      }

      /// <summary>
      /// Returns 0 when no Id column was added; otherwise returns the id column's current value,
      /// which must unbox as int.
      /// </summary>
      public int CurrentId() {
        if(idColumn == null) {
          return 0;
        }
        return (int)idColumn.GetValue();
      }

      /// <summary>
      /// Runs an exact equality search, keeps the first row and disposes the result in every case.
      /// It returns null when nothing matches.
      /// </summary>
      public Schema.IStorage FindFirst(string column, object value) {
        Schema.ActionDelegate result = null;
        Schema.IStorage first = null;
        try {
          result = this.SearchColumn(column, value, Schema.ComparisonOperator.Equal, Schema.MatchMode.Exact);
          if(result.Count > 0) {
            first = result[0];
          }
        } finally {
          if(result != null) {
            result.Dispose();
          }
        }
        return first;
      }

      /// <summary>
      /// forSearch ids are copied into a list and sorted (skipped for a single id), and each
      /// forCycle id is kept if binary search finds it. For example, forSearch {7,3} sorts to
      /// [3,7], and forCycle {3,5} then yields {3}. Both inputs are disposed in the finally block
      /// whether or not the loop throws.
      /// </summary>
      private SearchResult Intersect(SearchResult forCycle, SearchResult forSearch) {
        if(forCycle == null) {
          throw new System.ArgumentNullException("forCycle");
        }
        if(forSearch == null) {
          throw new System.ArgumentNullException("forSearch");
        }
        try {
          ArrayList searchIds = new ArrayList();
          int i;
          for(i = 0; i < forSearch.Count; i++) {
            searchIds.Add(forSearch.GetIds().ItemAt(i));
          }
          if(searchIds.Count != 1) {
            searchIds.Sort();
          }
          Affect.IdSet result = new Affect.IdSet();
          IEnumerator ids = forCycle.GetIds().GetEnumerator();
          while(ids.MoveNext()) {
            int id = (int)ids.Current;
            if(searchIds.BinarySearch(id) >= 0) {
              result.Add(id);
            }
          }
          return new SearchResult(this, result);
        } finally {
          forCycle.Dispose();
          forSearch.Dispose();
        }
      }

      /// <summary>
      /// There are three strategies, tried in order. The same column given twice runs one search
      /// when the values are equal, or returns an empty result, since one column cannot hold two
      /// different values. A pair index named "first#second" answers in one lookup. Otherwise two
      /// single-column searches are intersected. The guard is released here only when an exception
      /// escapes the same-column search or the fallback searches.
      /// </summary>
      public Schema.ActionDelegate SearchByColumns(string firstColumn, object firstValue, string secondColumn, object secondValue) {
        AccessGuard.Acquire(this);
        if(firstColumn == secondColumn) {
          if(firstValue.Equals(secondValue)) {
            try {
              return new SearchResult(this, firstColumn, firstValue, Schema.ComparisonOperator.Equal, Schema.MatchMode.Exact);
            } catch(Exception) {
              AccessGuard.Release(this);
              throw;
            }
          } else {
            return new SearchResult(this, emptySet);
          }
        }
        // Only the "first#second" order is looked up, so a pair index registered with the columns
        // the other way round is not found here.
        object found = pairIndexes.Get(firstColumn + "#" + secondColumn);
        SearchResult firstResult;
        if(found != null) {
          Schema.IFeatureAccess index = (Schema.IFeatureAccess)found;
          searchState.First = index.FirstKey();
          searchState.First.Assign(firstValue);
          searchState.Second = index.SecondKey();
          searchState.Second.Assign(secondValue);
          RowQuery hit = index.Find(query);
          if(hit != null) {
            return new SearchResult(this, new Affect.IdSet(hit.Results()));
          } else {
            return new SearchResult(this, emptySet);
          }
        }
        firstResult = null;
        try {
          firstResult = new SearchResult(this, firstColumn, firstValue, Schema.ComparisonOperator.Equal, Schema.MatchMode.Exact);
          int firstCount = firstResult.Count;
          // An empty first result returns at once, without running the second search.
          if(firstCount == 0) {
            firstResult.Dispose();
            firstResult = null;
            return new SearchResult(this, emptySet);
          }
          SearchResult secondResult = new SearchResult(this, secondColumn, secondValue, Schema.ComparisonOperator.Equal, Schema.MatchMode.Exact);
          int secondCount = secondResult.Count;
          if(secondCount == 0) {
            secondResult.Dispose();
            firstResult.Dispose();
            firstResult = null;
            return new SearchResult(this, emptySet);
          }
          // The smaller result is passed as forCycle so it is the one iterated, while the larger
          // is sorted once and binary-searched. With counts of 3 and 1000, only 3 ids are
          // iterated.
          if(firstCount < secondCount) {
            return this.Intersect(firstResult, secondResult);
          }
          return this.Intersect(secondResult, firstResult);
        } catch(Exception ex) {
          ErrorLog.Instance.registerException(ex, "");
          if(firstResult != null) {
            firstResult.Dispose();
          }
          AccessGuard.Release(this);
          throw;
        }
      }

      public Schema.ActionDelegate FromIdList(System.Collections.ArrayList ids) {
        AccessGuard.Acquire(this);
        return new SearchResult(this, new Affect.IdSet(ids));
      }

      public Schema.ActionDelegate SearchColumn(string column, object value, Schema.ComparisonOperator op, Schema.MatchMode mode) {
        AccessGuard.Acquire(this);
        if(columns.ContainsKey(column)) {
          return new SearchResult(this, column, value, op, mode);
        } else {
          AccessGuard.Release(this);
          throw new Schema.ColumnMissingException("Column does not exist", column);
        }
      }

      public Schema.ActionDelegate SearchByOperator(string column, Schema.ComparisonOperator op) {
        AccessGuard.Acquire(this);
        try {
          return new SearchResult(this, column, op);
        } catch(Exception) {
          AccessGuard.Release(this);
          throw;
        }
      }

      /// <summary>
      /// With a pair index, the lower and upper bounds are built from fresh key objects via Create
      /// rather than the shared searchState, and FindRange collects the ids between them. Without
      /// one, an exact search on the first column is intersected with a range search on the second,
      /// and an empty result from either is returned directly.
      /// </summary>
      public Schema.ActionDelegate SearchRange(string firstColumn, object firstValue, string secondColumn, object from, object to) {
        AccessGuard.Acquire(this);
        object found = pairIndexes.Get(firstColumn + "#" + secondColumn);
        SearchResult firstResult;
        if(found != null) {
          Affect.IdSet ids = new Affect.IdSet();
          Schema.IFeatureAccess index = (Schema.IFeatureAccess)found;
          Schema.SearchState lower = new Schema.SearchState();
          lower.First = index.FirstKey().Create(firstValue);
          lower.Second = index.SecondKey().Create(from);
          Schema.SearchState upper = new Schema.SearchState();
          upper.First = index.FirstKey().Create(firstValue);
          upper.Second = index.SecondKey().Create(to);
          index.FindRange(ids, new SearchFilter(lower), new SearchFilter(upper));
          return new SearchResult(this, ids);
        }
        firstResult = null;
        try {
          firstResult = new SearchResult(this, firstColumn, firstValue, Schema.ComparisonOperator.Equal, Schema.MatchMode.Exact);
          if(firstResult.Count == 0) {
            return firstResult;
          }
          SearchResult rangeResult = new SearchResult(this, secondColumn, from, to, Schema.ComparisonOperator.Equal);
          if(rangeResult.Count == 0) {
            firstResult.Dispose();
            firstResult = null;
            return rangeResult;
          }
          return this.Intersect(firstResult, rangeResult);
        } catch(Exception ex) {
          ErrorLog.Instance.registerException(ex, "");
          if(firstResult != null) {
            firstResult.Dispose();
          }
          AccessGuard.Release(this);
          throw;
        }
      }

      public Schema.ActionDelegate SearchWithOperator(string column, object from, object to, Schema.ComparisonOperator op) {
        AccessGuard.Acquire(this);
        try {
          // Equal bounds become a single-value exact search; otherwise a from-to range search with
          // the given operator runs.
          if(from.Equals(to)) {
            return new SearchResult(this, column, from, op, Schema.MatchMode.Exact);
          } else {
            return new SearchResult(this, column, from, to, op);
          }
        } catch(Exception) {
          AccessGuard.Release(this);
          throw;
        }
      }

      /// <summary>
      /// The lookup order is column index, then pair index, then reverse pair index. reversed is
      /// set true only for a hit in the reverse map.
      /// </summary>
      public Schema.IFeatureAccess FindIndex(string name, out bool reversed) {
        reversed = false;
        object found = columnIndexes.Get(name);
        if(found != null) {
          return (Schema.IFeatureAccess)found;
        }
        found = pairIndexes.Get(name);
        if(found != null) {
          return (Schema.IFeatureAccess)found;
        }
        found = reversePairIndexes.Get(name);
        if(found != null) {
          reversed = true;
          return (Schema.IFeatureAccess)found;
        }
        throw new Schema.IndexMissingException("Column '" + name + "' has not index");
      }
   }
}

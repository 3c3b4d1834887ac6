/*
 * Keeps an in-memory index over one column of a table's rows, or over a pair of columns named
 * "first#second". Entries stay sorted by the comparers and, among equal keys, by ascending row id.
 * Build fills the index from table.Rows, and Add and Remove keep it current. The range lookups
 * binary-search for a starting point and then scan forward. Save writes only the row ids, in index
 * order. The cursor, sort and positional members throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BehaviorTree.Composites;

namespace Game.Work {
   internal class ColumnIndexJob: Schema.IFeatureAccess {
      /// <summary>
      /// One index row: the column values read from a table row (null when a column is absent) and
      /// that row's id.
      /// </summary>
      private class Entry {
        internal object First;
        internal object Second;
        internal int Id;
      }

      private TableStore table;
      private string name;
      private string firstColumn;
      private string secondColumn;
      private Schema.KeyDescriptor firstKey;
      private Schema.KeyDescriptor secondKey;
      private IComparer firstComparer;
      private IComparer secondComparer;
      private List<Entry> entries = new List<Entry>();

      /// <summary>
      /// In the single-column form the index name is the column name, and secondComparer stays
      /// null, so only the first value is compared.
      /// </summary>
      internal ColumnIndexJob(TableStore table, string name, Schema.KeyDescriptor key, IComparer comparer, IComparer unused, IComparer unused2) {
        this.table = table;
        this.name = name;
        firstColumn = name;
        firstKey = key;
        firstComparer = comparer;
      }

      internal ColumnIndexJob(TableStore table, string name, PairKey key, SearchFilter filter, IComparer firstComparer, IComparer secondComparer) {
        this.table = table;
        this.name = name;
        // "owner#kind" gives the columns owner and kind; a name without '#' throws
        // IndexOutOfRangeException at parts[1].
        string[] parts = name.Split('#');
        firstColumn = parts[0];
        secondColumn = parts[1];
        firstKey = key.First;
        secondKey = key.Second;
        this.firstComparer = firstComparer;
        this.secondComparer = secondComparer;
      }

      public void Build() {
        // A binary first column is rejected before the old entries are cleared, so a failed build
        // keeps them.
        if(table.GetColumn(firstColumn).GetColumnType() == Schema.ColumnType.Binary) {
          throw new Schema.ValidationException("Column '" + firstColumn + "' can not be indexed");
        }
        entries.Clear();
        foreach(KeyValuePair<int, Dictionary<string, object>> row in table.Rows) {
          this.Add(row.Key, row.Value);
        }
      }

      internal void Add(int id, Dictionary<string, object> row) {
        Entry entry = new Entry();
        row.TryGetValue(firstColumn, out entry.First);
        if(secondColumn != null) {
          row.TryGetValue(secondColumn, out entry.Second);
        }
        entry.Id = id;
        // Finds the first entry not below the key, then steps past equal keys with smaller ids:
        // inserting key A with id 5 among A(3) and A(7) lands between them.
        int at = this.LowerBound(entry.First, entry.Second);
        while(at < entries.Count && this.Compare(entries[at], entry.First, entry.Second) == 0 && entries[at].Id < id) {
          at++;
        }
        entries.Insert(at, entry);
      }

      internal void Remove(int id) {
        // Drops every entry for the id; an unknown id changes nothing.
        entries.RemoveAll(entry => entry.Id == id);
      }

      private int Compare(Entry entry, object first, object second) {
        // Negative when the entry sorts before the given values. The comparers must accept null,
        // which Add stores for missing columns.
        int result = firstComparer.Compare(entry.First, first);
        if(result == 0 && secondComparer != null) {
          result = secondComparer.Compare(entry.Second, second);
        }
        return result;
      }

      private int LowerBound(object first, object second) {
        int low = 0;
        int high = entries.Count;
        // Returns 0 on an empty index and Count when every entry is smaller.
        while(low < high) {
          int middle = (low + high) / 2;
          if(this.Compare(entries[middle], first, second) < 0) {
            low = middle + 1;
          } else {
            high = middle;
          }
        }
        return low;
      }

      internal void FindRange(Affect.IdSet ids, object firstFrom, object secondFrom, object firstTo, object secondTo) {
        // Both ends are inclusive, and ids are appended without clearing the set. For keys
        // [1,3,3,5], a range from 3 to 4 adds both 3 rows and stops at 5; a from key above the to
        // key adds nothing.
        for(int i = this.LowerBound(firstFrom, secondFrom); i < entries.Count && this.Compare(entries[i], firstTo, secondTo) <= 0; i++) {
          ids.Add(entries[i].Id);
        }
      }

      public void FindRange(Affect.IdSet ids, RowQuery from, RowQuery to) {
        // Both queries must be SearchFilter instances or the cast throws; an absent Second state
        // passes null as the second value.
        Schema.SearchState lower = ((SearchFilter)from).State;
        Schema.SearchState upper = ((SearchFilter)to).State;
        this.FindRange(ids, lower.First.Value, lower.Second?.Value, upper.First.Value, upper.Second?.Value);
      }

      public RowQuery Find(RowQuery query) {
        Affect.IdSet ids = new Affect.IdSet();
        // An exact match is a range from the query to itself; no hits give null, not an empty
        // query.
        this.FindRange(ids, query, query);
        if(ids.Count == 0) {
          return null;
        }
        RowQuery hit = new RowQuery();
        foreach(int id in ids) {
          hit.Add(id);
        }
        return hit;
      }

      public string ReverseName() {
        // Swaps the halves, so "owner#kind" becomes "kind#owner"; with no second column, the null
        // concatenates as empty and gives "#name".
        return secondColumn + "#" + firstColumn;
      }

      public Schema.KeyDescriptor FirstKey() {
        return firstKey;
      }

      public Schema.KeyDescriptor SecondKey() {
        return secondKey;
      }

      internal void Save() {
        // File.Create replaces any existing file, and BinaryWriter writes the count and each id as
        // 4-byte little-endian ints, with no keys.
        using(BinaryWriter writer = new BinaryWriter(File.Create(this.Path))) {
          writer.Write(entries.Count);
          foreach(Entry entry in entries) {
            writer.Write(entry.Id);
          }
        }
      }

      public void Open() {
        // Opening and Refresh both rebuild the index from scratch.
        this.Build();
      }

      public void Close() {
        entries.Clear();
      }

      public void Lock() {
        // Locks the table object; Monitor is re-entrant, so each Lock needs its own Unlock.
        AccessGuard.Acquire(table);
      }

      public void Unlock() {
        AccessGuard.Release(table);
      }

      public void Refresh() {
        this.Build();
      }

      public void Compact() {
        // Frees spare list capacity, which Capacity then reflects.
        entries.TrimExcess();
      }

      public int Count {
        get {
          return entries.Count;
        }
      }

      public int Capacity {
        get {
          return entries.Capacity;
        }
      }

      public string Name {
        get {
          return name;
        }
      }

      public string Path {
        get {
          return table.IndexPath(name);
        }
      }

      public string Description {
        get {
          return table.Name + " index " + name;
        }
      }

      public int Version {
        get {
          return table.Version;
        }
      }

      public Schema.ResolvedPath First() {
        throw new NotSupportedException();
      }

      public Schema.ResolvedPath Last() {
        throw new NotSupportedException();
      }

      public Schema.ResolvedPath Current() {
        throw new NotSupportedException();
      }

      public Schema.ResolvedPath Next(Schema.ResolvedPath current) {
        throw new NotSupportedException();
      }

      public void Sort(Affect.IdSet ids, Schema.ResolvedPath from, Schema.ResolvedPath to) {
        throw new NotSupportedException();
      }

      public void Sort(Affect.IdSet ids, Schema.ResolvedPath from, IComparer comparer) {
        throw new NotSupportedException();
      }

      public void Sort(Affect.IdSet ids) {
        throw new NotSupportedException();
      }

      public int IndexOf(object value, int start) {
        throw new NotSupportedException();
      }

      public void Insert(Schema.ResolvedPath item, int index) {
        throw new NotSupportedException();
      }
   }
}

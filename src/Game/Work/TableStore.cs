/*
 * Holds one table's rows in memory as a sorted map from row id to a column-name-to-value
 * dictionary. The map is read from a binary stream on first access and written back whole only
 * after a change. Each record holds the row id, its column count and then, for each column, its
 * name, a type byte and the value. SaveRow converts values to their column types, turns streams
 * into byte arrays and updates every column and pair index. LoadRow turns the bytes back into
 * stream references. Commit gathers the values pending in each column into a new row with an id
 * from the schema.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Game.Work {
   internal partial class TableStore {
      private SortedDictionary<int, Dictionary<string, object>> rows;
      private bool changed;

      internal SortedDictionary<int, Dictionary<string, object>> Rows {
        get {
          // The dictionary is created before ReadRows runs, because ReadRows writes straight into
          // the rows field.
          if(rows == null) {
            rows = new SortedDictionary<int, Dictionary<string, object>>();
            this.ReadRows();
          }
          return rows;
        }
      }

      private void ReadRows() {
        reader.BaseStream.Position = 0;
        // Reads records from the start to the end of the stream. A stream that ends partway
        // through a record makes the BinaryReader throw.
        while(reader.BaseStream.Position < reader.BaseStream.Length) {
          int id = reader.ReadInt32();
          int count = reader.ReadInt32();
          Dictionary<string, object> row = new Dictionary<string, object>();
          for(int i = 0; i < count; i++) {
            string column = reader.ReadString();
            switch((Schema.ColumnType)reader.ReadByte()) {
              case Schema.ColumnType.Integer: row[column] = reader.ReadInt32(); break;
              case Schema.ColumnType.Double: row[column] = reader.ReadDouble(); break;
              case Schema.ColumnType.Text: row[column] = reader.ReadString(); break;
              case Schema.ColumnType.Date: row[column] = DateTime.FromBinary(reader.ReadInt64()); break;
              // Any type byte not listed above is read as a length-prefixed byte array, the same
              // layout FlushRows writes for binary values.
              default: row[column] = reader.ReadBytes(reader.ReadInt32()); break;
            }
          }
          rows[id] = row;
          // Ends as the id of the last record read. FlushRows writes rows in ascending id order,
          // so for a file it wrote this is the highest id.
          lastRowId = id;
        }
      }

      private void FlushRows() {
        // Does nothing unless MarkChanged ran since the last flush.
        if(!changed) {
          return;
        }
        // Truncates the stream and rewrites every row from position 0; columns marked removed are
        // deleted from the in-memory rows first, so their data is gone for good.
        writer.BaseStream.SetLength(0);
        writer.Seek(0, SeekOrigin.Begin);
        foreach(KeyValuePair<int, Dictionary<string, object>> row in this.Rows) {
          // ToList copies the keys first, because removing entries while enumerating the
          // dictionary would throw.
          foreach(string column in row.Value.Keys.Where(this.IsRemoved).ToList()) {
            row.Value.Remove(column);
          }
          writer.Write(row.Key);
          writer.Write(row.Value.Count);
          foreach(KeyValuePair<string, object> value in row.Value) {
            writer.Write(value.Key);
            switch(value.Value) {
              case int number: writer.Write((byte)Schema.ColumnType.Integer); writer.Write(number); break;
              case double number: writer.Write((byte)Schema.ColumnType.Double); writer.Write(number); break;
              case string text: writer.Write((byte)Schema.ColumnType.Text); writer.Write(text); break;
              case DateTime date: writer.Write((byte)Schema.ColumnType.Date); writer.Write(date.ToBinary()); break;
              // Any value that is not an int, double, string or DateTime is cast to a byte array,
              // the form Stored gives to stream values.
              default: writer.Write((byte)Schema.ColumnType.Binary); writer.Write(((byte[])value.Value).Length); writer.Write((byte[])value.Value); break;
            }
          }
        }
        writer.Flush();
        changed = false;
      }

      private void MarkChanged() {
        changed = true;
      }

      internal void LoadRow(int id, Affect.ValueMap<string, object> values) {
        // An unknown id leaves values untouched. Columns that are unknown or removed are skipped,
        // and stored bytes come back wrapped in a read-only MemoryStream.
        if(this.Rows.TryGetValue(id, out Dictionary<string, object> row)) {
          foreach(KeyValuePair<string, object> value in row) {
            Schema.Column column = (Schema.Column)columns.Get(value.Key);
            if(column != null && !column.IsRemoved()) {
              values.Put(value.Key, value.Value is byte[] bytes ? new Schema.StreamReference(this, new MemoryStream(bytes, false)) : value.Value);
            }
          }
        }
      }

      /// <summary>
      /// A StreamReference is first resolved to its copied stream. Any stream is then read from its
      /// current position into a byte array; other values pass through unchanged.
      /// </summary>
      private static object Stored(object value) {
        if(value is Schema.StreamReference reference) {
          value = reference.GetStream();
        }
        if(value is Stream stream) {
          MemoryStream copy = new MemoryStream();
          stream.CopyTo(copy);
          return copy.ToArray();
        }
        return value;
      }

      internal void SaveRow(int id, Affect.ValueMap<string, object> values) {
        // Builds a fresh row from every known column, so columns that are removed, missing or null
        // are left out and the whole stored row is replaced.
        Dictionary<string, object> row = new Dictionary<string, object>();
        foreach(Schema.Column column in columns.Values) {
          object value = column.IsRemoved() ? null : column.GetKeyType().Convert(values.Get(column.GetName()));
          if(value != null) {
            row[column.GetName()] = Stored(value);
          }
        }
        // Each index forgets the id before adding it again, so re-saving an existing row leaves no
        // entry under its old key.
        foreach(object index in this.Indexes()) {
          ((ColumnIndexJob)index).Remove(id);
          ((ColumnIndexJob)index).Add(id, row);
        }
        this.Rows[id] = row;
        lastRowId = Math.Max(lastRowId, id);
        this.MarkChanged();
      }

      public void Commit() {
        int id = schema.NextId();
        Affect.ValueMap<string, object> values = new Affect.ValueMap<string, object>();
        // The id column gets the new id before values are gathered, so the saved row includes it.
        // Every other column is reset to null afterwards.
        if(idColumn != null) {
          idColumn.SetValue(id);
        }
        foreach(Schema.Column column in columns.Values) {
          values.Put(column.GetName(), column.GetValue());
          if(column != idColumn) {
            column.SetValue(null);
          }
        }
        cache.CacheObject(id, null);
        this.SaveRow(id, values);
      }

      private IEnumerable<object> Indexes() {
        List<object> indexes = new List<object>(columnIndexes.Values);
        indexes.AddRange(pairIndexes.Values);
        return indexes;
      }

      internal bool IsRemoved(string column) {
        Schema.Column found = (Schema.Column)columns.Get(column);
        return found != null && found.IsRemoved();
      }

      internal void Select(Affect.IdSet ids, string column, Func<object, bool> test) {
        // Rows run in ascending id order. A missing value is passed to the test as null, and a
        // removed column adds no ids.
        if(this.IsRemoved(column)) {
          return;
        }
        foreach(KeyValuePair<int, Dictionary<string, object>> row in this.Rows) {
          row.Value.TryGetValue(column, out object value);
          if(test(value)) {
            ids.Add(row.Key);
          }
        }
      }

      public int Count {
        get {
          return this.Rows.Count;
        }
      }

      public ArrayList GetAll() {
        ArrayList all = new ArrayList();
        foreach(int id in this.Rows.Keys) {
          all.Add(this.GetRow(id));
        }
        return all;
      }

      /// <summary>
      /// Empties the rows and the cache, rebuilds every index, resets lastRowId to -1 and marks the
      /// store changed, so the next flush empties the file.
      /// </summary>
      public void Clear() {
        this.Rows.Clear();
        cache.Clear();
        foreach(object index in this.Indexes()) {
          ((ColumnIndexJob)index).Build();
        }
        lastRowId = -1;
        this.MarkChanged();
      }

      public ArrayList GetColumns() {
        return new ArrayList(new List<object>(columns.Values));
      }

      private void SaveIndexMap(Affect.ValueMap<string, object> indexes) {
        foreach(object index in indexes.Values) {
          ((ColumnIndexJob)index).Save();
        }
      }

      internal string IndexPath(string index) {
        // For folder "data", base "game", table "Items" and index "name", this gives
        // Path.Combine("data", "game.Items.name").
        return Schema.FileHelper.CombinePath(database.GetFolder(), database.GetBaseName(), this.Name, index);
      }
   }
}

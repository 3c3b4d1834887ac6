/*
 * Holds one table's schema: its columns, its pair indexes mapped from first column to second, an
 * id counter and an error flag, read from and written to a binary schema stream. Changes set the
 * error flag through SetHasErrors, which marks the owning store dirty whenever the value changes.
 * Attach builds the runtime table from this schema, creating each column and building each index,
 * and throws if the flag ends up set.
 */
using System;
using System.Collections.Specialized;

namespace Schema {
   using System.IO;

   public class TableSchema {
      private string name;
      private bool hasErrors = false;
      private ListDictionary columns = new ListDictionary();
      private ListDictionary pairIndexes = new ListDictionary();
      private SchemaStore store;
      private Game.Work.TableStore table;
      private int nextId;

      internal TableSchema(BinaryReader reader, SchemaStore store) {
        this.store = store;
        name = reader.ReadString();
        // nextId is present only in file version 3 and later, so older files leave it at 0. Save
        // always writes it, so a saved schema uses the newer layout.
        if(this.store.FileVersion() >= 3) {
          nextId = reader.ReadInt32();
        }
        hasErrors = reader.ReadBoolean();
        {
          int columnCount = reader.ReadInt32();
          for(int i = 0; i < columnCount; i++) {
            ColumnSchema column = new ColumnSchema(reader);
            columns.Add(column.GetName(), column);
          }
        }
        {
          int pairCount = reader.ReadInt32();
          for(int i = 0; i < pairCount; i++) {
            string first = reader.ReadString();
            string second = reader.ReadString();
            // Each pair index is stored as a first-to-second column entry, so one first column can
            // head at most one pair index.
            pairIndexes.Add(first, second);
          }
        }
      }

      internal TableSchema(string name, SchemaStore store) {
        this.store = store;
        this.name = name;
      }

      public void ResetNextId() {
        nextId = 0;
        this.SetHasErrors(true);
      }

      /// <summary>
      /// Returns the current value and then increments it: with nextId at 4 this returns 4 and
      /// leaves 5. Setting the error flag marks the store dirty.
      /// </summary>
      public int NextId() {
        this.SetHasErrors(true);
        return nextId++;
      }

      public string Name {
        get {
          return name;
        }
      }

      /// <summary>
      /// An indexed column cannot be removed. A removable column is only marked removed, so its
      /// entry stays in columns and is still written by Save.
      /// </summary>
      public void RemoveColumn(string column) {
        if(!columns.Contains(column)) {
          throw new ColumnMissingException("", column);
        }
        ColumnSchema columnSchema = (ColumnSchema)columns[column];
        if(columnSchema.IsIndexed()) {
          throw new ColumnInUseException(column);
        }
        columnSchema.MarkRemoved();
        this.SetHasErrors(true);
      }

      public RecordFormat Layout {
        get {
          return store.GetLayout();
        }
      }

      /// <summary>
      /// The index is removed from the attached table, if any, and from the column schema, and then
      /// its file is deleted; a failed delete is ignored.
      /// </summary>
      public void DropIndex(string column) {
        if(!columns.Contains(column)) {
          throw new ColumnMissingException("", column);
        }
        ColumnSchema columnSchema = (ColumnSchema)columns[column];
        if(!columnSchema.IsIndexed()) {
          throw new IndexMissingException(column);
        }
        if(table != null) {
          table.RemoveIndex(column);
        }
        columnSchema.DropIndex();
        string path = FileHelper.CombinePath(store.GetFolder(), store.GetBaseName(), this.Name, columnSchema.GetName());
        try {
          File.Delete(path);
        } catch(System.Exception) {
        }
        this.SetHasErrors(true);
      }

      public bool IsIndexed(string column) {
        if(!columns.Contains(column)) {
          throw new ColumnMissingException("", column);
        }
        return ((ColumnSchema)columns[column]).IsIndexed();
      }

      /// <summary>
      /// True only when first heads a pair index whose second column is exactly second.
      /// </summary>
      public bool HasPairIndex(string first, string second) {
        if(!pairIndexes.Contains(first)) {
          return false;
        }
        if(!((string)pairIndexes[first]).Equals(second)) {
          return false;
        }
        return true;
      }

      public void RemovePairIndex(string first, string second) {
        if(!this.HasPairIndex(first, second)) {
          throw new PairIndexMissingException(first + "#" + second);
        }
        pairIndexes.Remove(first);
        if(table != null) {
          table.RemoveIndex(first + "#" + second);
        }
        string path = FileHelper.CombinePath(store.GetFolder(), store.GetBaseName(), this.Name, first + "#" + second);
        try {
          File.Delete(path);
        } catch(System.Exception) {
        }
        this.SetHasErrors(true);
      }

      public ColumnSchema AddColumn(string column, ColumnType type, bool indexed) {
        if(!columns.Contains(column)) {
          ColumnSchema columnSchema = new ColumnSchema(column, type, indexed);
          columns.Add(column, columnSchema);
          return columnSchema;
        } else {
          throw new DuplicateColumnException("Column with this name already exists", column);
        }
      }

      public ColumnSchema GetColumn(string column) {
        if(!columns.Contains(column)) {
          throw new ColumnMissingException("", column);
        }
        return (ColumnSchema)columns[column];
      }

      private void RequireColumn(string column) {
        if(!columns.Contains(column)) {
          throw new ColumnMissingException("Column does not exist", column);
        }
      }

      /// <summary>
      /// Both columns must exist, and first must not already head a pair index. The error flag is
      /// set only when the store layout is not RecordFormat.Default.
      /// </summary>
      public void AddPairIndex(string first, string second) {
        this.RequireColumn(first);
        this.RequireColumn(second);
        if(pairIndexes.Contains(first)) {
          throw new ColumnInUseException(first + "#" + (string)pairIndexes[first]);
        }
        pairIndexes.Add(first, second);
        if(store.GetLayout() != RecordFormat.Default) {
          this.SetHasErrors(true);
        }
      }

      internal bool HasErrors {
        get {
          return hasErrors;
        }
      }

      /// <summary>
      /// The store is marked dirty only when the value actually changes, so setting the same value
      /// again does nothing.
      /// </summary>
      internal void SetHasErrors(bool value) {
        if(hasErrors != value) {
          hasErrors = value;
          store.MarkDirty();
        }
      }

      internal void Save(BinaryWriter writer) {
        writer.Write(name);
        writer.Write(nextId);
        writer.Write(hasErrors);
        writer.Write(columns.Count);
        foreach(object column in columns.Values) {
          ((ColumnSchema)column).Save(writer);
        }
        writer.Write(pairIndexes.Count);
        foreach(string first in pairIndexes.Keys) {
          writer.Write(first);
          writer.Write((string)pairIndexes[first]);
        }
      }

      /// <summary>
      /// Failures while building or registering an index set the field directly rather than through
      /// SetHasErrors, so the store is not marked dirty here. hasErrors may already be true from
      /// the loaded schema, and in that case the final check throws as well, after all columns and
      /// indexes have been processed.
      /// </summary>
      internal void Attach(IDatabase database) {
        Game.Work.TableStore tableStore = (Game.Work.TableStore)database.GetTable(this.Name, this);
        table = tableStore;
        foreach(ColumnSchema columnSchema in columns.Values) {
          Column column = columnSchema.CreateColumn(tableStore, columnSchema.GetName());
          tableStore.AddColumn(column);
          if(columnSchema.IsIndexed()) {
            IFeatureAccess index = new Game.Work.ColumnIndexJob(tableStore, columnSchema.GetName(), column.GetKeyType(), column.GetComparer(), null, null);
            try {
              index.Build();
            } catch(IntegrityException) {
              hasErrors = true;
            } catch(ValidationException) {
              hasErrors = true;
            }
            try {
              tableStore.AddColumnIndex(columnSchema.GetName(), index);
            } catch(IntegrityException) {
              hasErrors = true;
            } catch(ValidationException) {
              hasErrors = true;
            }
          }
        }
        foreach(string first in pairIndexes.Keys) {
          Column firstColumn = tableStore.GetColumn(first);
          string second = (string)pairIndexes[first];
          Column secondColumn = tableStore.GetColumn(second);
          KeyDescriptor firstKey = firstColumn.GetKeyType();
          KeyDescriptor secondKey = secondColumn.GetKeyType();
          string indexName = first + "#" + second;
          // A pair index keys on both columns' key types together and compares each part with that
          // column's own comparer.
          IFeatureAccess index = new Game.Work.ColumnIndexJob(tableStore, indexName, new Game.Work.PairKey(firstKey, secondKey), new BehaviorTree.Composites.SearchFilter(), firstColumn.GetComparer(), secondColumn.GetComparer());
          try {
            index.Build();
          } catch(IntegrityException) {
            hasErrors = true;
          } catch(ValidationException) {
            hasErrors = true;
          }
          try {
            tableStore.AddPairIndex(indexName, index);
          } catch(IntegrityException) {
            hasErrors = true;
          } catch(ValidationException) {
            hasErrors = true;
          }
        }
        if(hasErrors) {
          throw new IntegrityException("");
        }
      }
   }
}

/*
 * Opens a schema store in a folder and hands out one TableStore per table name, created on first
 * request and kept in a ListDictionary. GetTarget asks the store to attach the named table to this
 * database. The attach comes back through IDatabase.GetTable, which creates the TableStore and
 * saves its indexes. Close closes and forgets every table, then saves the store. Open must
 * therefore run before GetTarget, Close or GetVersion, since they use store.
 */
using System.Collections.Specialized;
using System.IO;

namespace Game.Work {
   public class WorkDatabase: Schema.IDatabase, Schema.IEventSource {
      private const int CacheSize = 256;
      private string folder;
      private string baseName;
      private Schema.SchemaStore store;
      private ListDictionary tables = new ListDictionary();

      public WorkDatabase(string folder, string baseName) {
        this.folder = folder;
        this.baseName = baseName;
      }

      public Schema.SchemaStore Store {
        get {
          return store;
        }
      }

      public void Open() {
        // CreateDirectory does nothing when the folder already exists, so opening an existing
        // database works.
        Directory.CreateDirectory(folder);
        store = new Schema.SchemaStore(folder, baseName);
      }

      public void Close() {
        foreach(TableStore table in tables.Values) {
          table.Close();
        }
        tables.Clear();
        store.Save();
      }

      public Schema.IActionTarget GetTarget(string name) {
        if(!tables.Contains(name)) {
          store.GetTable(name).Attach(this);
        }
        // The cast relies on Attach having registered the table under this same name.
        return (Schema.IActionTarget)tables[name];
      }

      Schema.ITableHost Schema.IDatabase.GetTable(string name, Schema.TableSchema schema) {
        if(!tables.Contains(name)) {
          tables.Add(name, new TableStore(this, schema));
          ((TableStore)tables[name]).SaveIndexes();
        }
        return (TableStore)tables[name];
      }

      public int GetCacheSize() {
        return CacheSize;
      }

      public string GetFolder() {
        return folder;
      }

      public string GetBaseName() {
        return baseName;
      }

      public int GetVersion() {
        return store.FileVersion();
      }

      public string Name {
        get {
          return baseName;
        }
      }

      public string Path {
        get {
          return folder;
        }
      }

      public int Version {
        get {
          return this.GetVersion();
        }
      }
   }
}

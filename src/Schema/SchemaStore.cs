/*
 * Loads the schema file folder/baseName.schema when it exists: a version, a layout, a table count
 * and then each table's schema in turn. Without the file, the default version and layout stay in
 * place. GetTable creates missing tables on demand, and MarkDirty saves at once, so each new table
 * rewrites the file.
 */
using System.Collections.Specialized;

namespace Schema {
   using System.IO;

   public class SchemaStore {
      private const int Version = 3;
      private string folder;
      private string baseName;
      private int fileVersion = Version;
      private RecordFormat layout = RecordFormat.Default;
      private ListDictionary tables = new ListDictionary();

      public SchemaStore(string folder, string baseName) {
        this.folder = folder;
        this.baseName = baseName;
        string path = FileHelper.CombinePath(folder, baseName, "schema");
        if(File.Exists(path)) {
          using(BinaryReader reader = new BinaryReader(File.OpenRead(path))) {
            // Keeps the version found on disk. Save always writes the Version constant, so
            // FileVersion reports what was loaded until the store is read again.
            fileVersion = reader.ReadInt32();
            layout = (RecordFormat)reader.ReadInt32();
            int tableCount = reader.ReadInt32();
            for(int i = 0; i < tableCount; i++) {
              TableSchema table = new TableSchema(reader, this);
              tables.Add(table.Name, table);
            }
          }
        }
      }

      public TableSchema GetTable(string name) {
        // ListDictionary looks the name up with a linear search; a new table is saved before it is
        // returned.
        if(!tables.Contains(name)) {
          tables.Add(name, new TableSchema(name, this));
          this.MarkDirty();
        }
        return (TableSchema)tables[name];
      }

      public void Save() {
        // The folder is created if needed, and File.Create replaces the whole schema file on each
        // save.
        Directory.CreateDirectory(folder);
        using(BinaryWriter writer = new BinaryWriter(File.Create(FileHelper.CombinePath(folder, baseName, "schema")))) {
          writer.Write(Version);
          writer.Write((int)layout);
          writer.Write(tables.Count);
          foreach(TableSchema table in tables.Values) {
            table.Save(writer);
          }
        }
      }

      internal int FileVersion() {
        return fileVersion;
      }

      internal RecordFormat GetLayout() {
        return layout;
      }

      internal string GetFolder() {
        return folder;
      }

      internal string GetBaseName() {
        return baseName;
      }

      internal void MarkDirty() {
        // Every change rewrites the full schema file at once instead of deferring the write.
        this.Save();
      }
   }
}

/*
 * Describes one column: its name, its type, and whether it is indexed or removed. It is read from
 * and written to a binary schema stream in one fixed order: name, type as Int32, indexed, then
 * removed. Within the shown code both flags only ever change one way, removed to true and indexed
 * to false. CreateColumn makes a BlobColumn for Binary columns and a plain Column for any other
 * type.
 */
using System.IO;

namespace Schema {
   public class ColumnSchema {
      private string name;
      private ColumnType type;
      private bool indexed;
      private bool removed;

      internal ColumnSchema(BinaryReader reader) {
        // Reads the fields in exactly the order Save writes them, so any change to one must be
        // made to the other.
        name = reader.ReadString();
        type = (ColumnType)reader.ReadInt32();
        indexed = reader.ReadBoolean();
        removed = reader.ReadBoolean();
      }

      internal ColumnSchema(string name, ColumnType type, bool indexed) {
        this.name = name;
        this.type = type;
        this.indexed = indexed;
      }

      public string GetName() {
        return name;
      }

      public ColumnType GetColumnType() {
        return type;
      }

      public bool IsIndexed() {
        return indexed;
      }

      internal bool IsRemoved() {
        return removed;
      }

      internal void MarkRemoved() {
        removed = true;
      }

      internal void DropIndex() {
        indexed = false;
      }

      internal void Save(BinaryWriter writer) {
        writer.Write(name);
        writer.Write((int)type);
        writer.Write(indexed);
        writer.Write(removed);
      }

      internal Column CreateColumn(Game.Work.TableStore table, string name) {
        if(type == ColumnType.Binary) {
          // The column gets the name passed here, not the stored name.
          return new Game.Work.BlobColumn(this, name);
        }
        return new Column(this, name);
      }
   }
}

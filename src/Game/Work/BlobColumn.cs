/*
 * A column type that passes its definition and name straight to Schema.Column.
 */
namespace Game.Work {
   internal class BlobColumn: Schema.Column {
      internal BlobColumn(Schema.ColumnSchema definition, string name): base(definition, name) {
      }
   }
}

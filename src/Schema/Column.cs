/*
 * Pairs a shared ColumnSchema with a name, a pending value and an optional index. Type, removal
 * and indexing are read from the schema on each call, so changes there show at once. Every value
 * set is converted to the column's type.
 */
using System.Collections;

namespace Schema {
   internal class Column {
      private ColumnSchema definition;
      private string name;
      private object value;
      private IFeatureAccess index;

      internal Column(ColumnSchema definition, string name) {
        this.definition = definition;
        this.name = name;
      }

      public string GetName() {
        return name;
      }

      public ColumnType GetColumnType() {
        return definition.GetColumnType();
      }

      public KeyDescriptor GetKeyType() {
        return new KeyDescriptor(this.GetColumnType());
      }

      public IComparer GetComparer() {
        // Text columns compare ordinally, which is case-sensitive and culture-independent. Other
        // types use Comparer.Default, which needs the values to be IComparable.
        if(this.GetColumnType() == ColumnType.Text) {
          return System.StringComparer.Ordinal;
        }
        return Comparer.Default;
      }

      internal bool IsRemoved() {
        return definition.IsRemoved();
      }

      internal void SetIndex(IFeatureAccess index) {
        this.index = index;
      }

      internal IFeatureAccess GetIndex() {
        // While the schema is not indexed this returns null, even though the field still holds the
        // index.
        return definition.IsIndexed() ? index : null;
      }

      public void SetValue(object value) {
        this.value = this.GetKeyType().Convert(value);
      }

      public object GetValue() {
        return value;
      }
   }
}

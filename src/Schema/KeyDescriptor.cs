/*
 * Holds a column type and an optional value, and converts any value to that type using the
 * invariant culture. Assign stores the converted value. Create returns a new descriptor of the
 * same type holding a value, and leaves this one unchanged.
 */
using System;
using System.Globalization;

namespace Schema {
   internal class KeyDescriptor {
      private ColumnType type;
      private object value;

      internal KeyDescriptor(ColumnType type) {
        this.type = type;
      }

      internal object Value {
        get {
          return value;
        }
      }

      public void Assign(object value) {
        this.value = this.Convert(value);
      }

      public KeyDescriptor Create(object value) {
        KeyDescriptor key = new KeyDescriptor(type);
        key.Assign(value);
        return key;
      }

      internal object Convert(object value) {
        // Null always stays null. Integer conversion rounds to even, so 41.6 becomes 42 and 42.5
        // becomes 42. A string that does not parse throws a FormatException, and Binary values
        // pass through unchanged.
        if(value == null) {
          return null;
        }
        switch(type) {
          case ColumnType.Integer:
            return System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
          case ColumnType.Double:
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
          case ColumnType.Text:
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
          case ColumnType.Date:
            return System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
          default:
            return value;
        }
      }
   }
}

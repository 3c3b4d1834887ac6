/*
 * Exception whose message quotes the named column as being in use.
 */
using System;

namespace Schema {
   public class ColumnInUseException: Exception {
      public ColumnInUseException(string column): base("Column '" + column + "' is in use") {
      }
   }
}

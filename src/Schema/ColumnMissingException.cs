/*
 * Exception whose message adds the column name in parentheses after the text.
 */
using System;

namespace Schema {
   public class ColumnMissingException: Exception {
      public ColumnMissingException(string message, string column): base(message + " (" + column + ")") {
      }
   }
}

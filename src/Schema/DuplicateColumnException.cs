/*
 * Exception whose message adds the duplicated column name in parentheses after the text.
 */
using System;

namespace Schema {
   public class DuplicateColumnException: Exception {
      public DuplicateColumnException(string message, string column): base(message + " (" + column + ")") {
      }
   }
}

/*
 * Exception that passes the caller's message unchanged to its base.
 */
using System;

namespace Schema {
   public class IndexMissingException: Exception {
      public IndexMissingException(string message): base(message) {
      }
   }
}

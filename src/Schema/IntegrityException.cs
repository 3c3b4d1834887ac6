/*
 * Integrity failure exception; the caller's message goes to its base as given.
 */
using System;

namespace Schema {
   public class IntegrityException: Exception {
      public IntegrityException(string message): base(message) {
      }
   }
}

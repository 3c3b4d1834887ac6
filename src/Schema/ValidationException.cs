/*
 * An exception for schema validation failures that carries only a message.
 */
using System;

namespace Schema {
   public class ValidationException: Exception {
      public ValidationException(string message): base(message) {
      }
   }
}

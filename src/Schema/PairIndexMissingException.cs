/*
 * Exception whose message quotes the missing pair index name.
 */
using System;

namespace Schema {
   public class PairIndexMissingException: Exception {
      public PairIndexMissingException(string name): base("Pair index '" + name + "' does not exist") {
      }
   }
}

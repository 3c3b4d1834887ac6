/*
 * Holds two mutable key descriptors and has no behavior of its own.
 */
namespace Schema {
   internal class SearchState {
      internal KeyDescriptor First;
      internal KeyDescriptor Second;
   }
}

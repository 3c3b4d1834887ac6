/*
 * Holds two key descriptors as a pair; the constructor sets both, and the fields stay writable
 * within the assembly.
 */
namespace Game.Work {
   internal class PairKey {
      internal Schema.KeyDescriptor First;
      internal Schema.KeyDescriptor Second;

      internal PairKey(Schema.KeyDescriptor first, Schema.KeyDescriptor second) {
        First = first;
        Second = second;
      }
   }
}

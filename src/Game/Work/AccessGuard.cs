/*
 * Wraps Monitor locking on a table object; Release exits only when the calling thread holds the
 * lock, and each Acquire needs its own Release.
 */
using System.Threading;

namespace Game.Work {
   internal static class AccessGuard {
      internal static void Acquire(object table) {
        Monitor.Enter(table);
      }

      internal static void Release(object table) {
        if(Monitor.IsEntered(table)) {
          Monitor.Exit(table);
        }
      }
   }
}

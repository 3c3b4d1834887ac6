/*
 * Holds the locks of two resource lists while alive: first then second on entry, the reverse on
 * Dispose. Pass a given pair in the same order everywhere.
 */
using System;
using System.Threading;

namespace BehaviorTree.Composites {
   internal class RelationScope: IDisposable {
      private ResourceList first;
      private ResourceList second;

      internal RelationScope(ResourceList first, ResourceList second) {
        this.first = first;
        this.second = second;
        Monitor.Enter(first);
        Monitor.Enter(second);
      }

      public void Dispose() {
        Monitor.Exit(second);
        Monitor.Exit(first);
      }
   }
}

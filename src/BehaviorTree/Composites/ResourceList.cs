/*
 * Base for row lists that keep rows alongside an IdSet of their ids and report each added or
 * removed row to listeners. AddRow and RemoveRow update both stores before firing, so handlers see
 * the new state. AddId and AddAll touch only the ids, so the ids and the rows can differ.
 */
using System;
using System.Collections;
using Schema;

namespace BehaviorTree.Composites {
   internal abstract class ResourceList: IChangeNotifier, IEnumerable, IDisposable {
      /// <summary>
      /// Names the list and column a list is bound to, with a uniqueness flag.
      /// </summary>
      internal class ColumnBinding {
        internal ResourceList List;
        internal string Column;
        internal bool Unique;

        internal ColumnBinding(ResourceList list, string column, bool unique) {
          List = list;
          Column = column;
          Unique = unique;
        }
      }

      protected internal Affect.IdSet idSet = new Affect.IdSet();
      protected internal ColumnBinding binding;
      private ArrayList rows = new ArrayList();
      /// <summary>
      /// Set by the constructor; MakeLive can turn it on, but nothing here turns it off.
      /// </summary>
      private bool live;
      private event ChangeHandler Added;
      private event ChangeHandler Removed;

      protected ResourceList(bool live) {
        this.live = live;
      }

      internal bool IsLive() {
        return live;
      }

      internal void MakeLive() {
        live = true;
      }

      internal static bool SameBinding(ResourceList first, ResourceList second) {
        // True only when both lists have a binding and their column names match by ordinal string
        // equality; two unbound lists never count as the same.
        return first.binding != null && second.binding != null && first.binding.Column == second.binding.Column;
      }

      internal Affect.IdSet GetIds() {
        return idSet;
      }

      internal ColumnBinding GetBinding() {
        return binding;
      }

      public void AddListener(ChangeHandler handler) {
        Added += handler;
      }

      public void AddStructureListener(ChangeHandler handler) {
        Removed += handler;
      }

      internal bool Contains(IActorBlackboard row) {
        return this.Locate(row) >= 0;
      }

      internal void AddId(int id) {
        idSet.Add(id);
      }

      internal void AddAll(Affect.IdSet ids) {
        foreach(int id in ids) {
          this.AddId(id);
        }
      }

      internal void AddRow(IActorBlackboard row) {
        rows.Add(row);
        this.AddId(row.Id);
        Added?.Invoke(this, new RowChangeArgs(row));
      }

      internal void RemoveRow(IActorBlackboard row) {
        // Removes only the first equal row, and idSet.Remove drops one copy of its id.
        rows.Remove(row);
        idSet.Remove(row.Id);
        Removed?.Invoke(this, new RowChangeArgs(row));
      }

      protected internal virtual bool IsComplete() {
        return true;
      }

      protected internal virtual int Locate(IActorBlackboard row) {
        return rows.IndexOf(row);
      }

      protected internal abstract string Describe();

      public IEnumerator GetEnumerator() {
        return rows.GetEnumerator();
      }

      public virtual void Dispose() {
        this.Dispose(true);
      }

      public virtual void Dispose(bool disposing) {
        // Dropping every handler stops further notices, but rows and ids stay in place.
        Added = null;
        Removed = null;
      }
   }
}

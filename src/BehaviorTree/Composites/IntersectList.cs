/*
 * Keeps a resource list holding only the rows present in every one of its operand lists, starting
 * from two and growing through AddOperand. The initial id set is computed once. When the operands
 * share a binding it is a direct bound intersection; otherwise it comes from normalized clones. It
 * is then kept current by listeners on each operand: a changed row is added only if all other
 * operands contain it, and a row removed from any operand is dropped. The list is live if any
 * operand is live, and Dispose(true) disposes every operand.
 */
using System;
using System.Text;
using Game.Work; using Schema; using SortedSets;

namespace BehaviorTree.Composites {

internal class IntersectList: ResourceList {
   private ResourceList[] operands;
   /// <summary>
   /// Liveness is taken from the operands before any rows are computed; the binding field is set
   /// only on the shared-binding path.
   /// </summary>
   internal IntersectList(ResourceList first, ResourceList second): base(first.IsLive() || second.IsLive()) {
    operands = new ResourceList[]{first, second};
    using(new RelationScope(first, second)) {
      if(ResourceList.SameBinding(first, second)) {
        idSet = Affect.IdSet.Intersect(first.GetIds(), second.GetIds(), first.GetBinding());
        binding = first.GetBinding();
      } else {
        idSet = IntersectCopies(first.GetIds(), second.GetIds());
      }
    }
    foreach(ResourceList operand in operands) {
      operand.AddListener(new ChangeHandler(this.OnOperandChanged));
      operand.AddStructureListener(new ChangeHandler(this.OnOperandRemoved));
    }
   }

   public override void Dispose(bool disposing) {
    if(disposing) {
       foreach(ResourceList operand in operands) {
        operand.Dispose();
      }
    }
    base.Dispose(disposing);
   }

   /// <summary>
   /// The array is rebuilt one slot larger, so existing operands keep their order. The running
   /// idSet is then narrowed by the new operand: idSet {1,2,5} and operand ids {2,5,9} leave {2,5}.
   /// </summary>
   internal void AddOperand(ResourceList operand) {
    ResourceList[] extended = new ResourceList[operands.Length+1];
    Array.Copy(operands, 0, extended, 0, operands.Length);
    extended[operands.Length] = operand;
    operands = extended;

    using(new RelationScope(this, operand)) {
      if(ResourceList.SameBinding(this, operand)) {
        idSet = Affect.IdSet.Intersect(idSet, operand.GetIds(), this.GetBinding());
      } else {
        idSet = IntersectCopies(idSet, operand.GetIds());
      }
      operand.AddListener(new ChangeHandler(this.OnOperandChanged));
      operand.AddStructureListener(new ChangeHandler(this.OnOperandRemoved));
      if(!this.IsLive() && operand.IsLive()) {
        this.MakeLive();
      }
    }
   }

   // Can be heavy due to cloning of the id sets
   private static Affect.IdSet IntersectCopies(Affect.IdSet first, Affect.IdSet second) {
    Affect.IdSet firstCopy = (Affect.IdSet)first.Clone();
    Affect.IdSet secondCopy = (Affect.IdSet)second.Clone();
    firstCopy.Normalize();
    secondCopy.Normalize();
    return Affect.IdSet.Intersect(firstCopy, secondCopy);
  }

  /// <summary>
  /// The add is skipped as soon as any operand other than the sender lacks the row. With operands
  /// A, B and C, a row changed in A that B holds but C does not is not added.
  /// </summary>
  private void OnOperandChanged(object sender, RowChangeArgs args) {
    IChangeNotifier source = (IChangeNotifier)sender;
    for(int n = 0; n < operands.Length; n++) {
      ResourceList operand = operands[n];
      if((object)operand != (object)source && !operand.Contains(args.GetRow())) {
        return;
      }
    }
    this.AddRow(args.GetRow());
  }

  private void OnOperandRemoved(object sender, RowChangeArgs args) {
    if(this.Contains(args.GetRow())) {
      this.RemoveRow(args.GetRow());
    }
  }

  protected internal override bool IsComplete() {
     for(int i = 0; i < operands.Length; i++) {
      if(!operands[i].IsComplete()) {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Only complete operands are consulted, so an incomplete one cannot rule a row out; if none
  /// rejects it, lookup falls through to the list's own rows.
  /// </summary>
  protected internal override int Locate(IActorBlackboard row) {
    for(int i = 0; i < operands.Length; i++) {
       ResourceList operand = operands[i];
      if(operand.IsComplete() && operand.Locate(row) == -1) {
        return -1;
      }
    }
    return base.Locate(row);
  }

  protected internal override string Describe() {
    StringBuilder text = new StringBuilder("IntersectResourceList( ");
     foreach(ResourceList operand in operands) {
      text.Append(operand.Describe());
      text.Append(' ');
    }
    text.Append(')');
    return text.ToString();
  }
     }
}

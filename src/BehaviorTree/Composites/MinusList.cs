/*
 * Keeps the rows of a left list that the right list cannot locate. It is filled once at
 * construction and then updated from change and structure events on both operands. Dispose(true)
 * disposes both operands.
 */
using Game.Work; using Schema; using SortedSets;
namespace BehaviorTree.Composites {
   internal class MinusList: ResourceList {
      private ResourceList left;
      private ResourceList right;
      internal MinusList(ResourceList left, ResourceList right): base(left.IsLive() || right.IsLive()) {
        this.left = left;
        this.right = right;
        this.Fill();
        left.AddListener(new ChangeHandler(this.OnLeftChanged));
        left.AddStructureListener(new ChangeHandler(this.OnLeftRemoved));
        right.AddListener(new ChangeHandler(this.OnRightChanged));
        right.AddStructureListener(new ChangeHandler(this.OnRightRemoved));
      }

      public override void Dispose(bool disposing) {
        if(disposing) {
          left.Dispose();
        }
        if(disposing) {
          right.Dispose();
        }
        base.Dispose(disposing);
      }

      private void Fill() { 
        lock(left) {
          foreach(IActorBlackboard row in left) {
            if(right.Locate(row) == -1) {
              this.AddRow(row);
            }
          }
        }
      }

      private void OnLeftChanged(object sender, RowChangeArgs args) {
        // A row changed in the left list enters the result only while the right list cannot locate
        // it.
        if(right.Locate(args.GetRow()) == -1) {
          this.AddRow(args.GetRow());

        }
      }
      
      private void OnLeftRemoved(object sender, RowChangeArgs args) {
        this.RemoveRow(args.GetRow());
      }

      /// <summary>
      /// A row that appears in the right list leaves the result whether or not it was in it.
      /// </summary>
      private void OnRightChanged(object sender, RowChangeArgs args) {
        this.RemoveRow(args.GetRow());
      }

      /// <summary>
      /// A row leaving the right list comes back only if the left list still locates it.
      /// </summary>
      private void OnRightRemoved(object sender, RowChangeArgs args) {
        if(left.Locate(args.GetRow()) >= 0) {
          this.AddRow(args.GetRow());
        }
      }

      protected internal override string Describe() {
        return "MinusResourceList( " + left.Describe() + " " + right.Describe() + " )";
      }
   }
}

/*
 * A RowQuery that carries a search state; the parameterless form starts from a fresh SearchState.
 */
namespace BehaviorTree.Composites {
   internal class SearchFilter: Game.Work.RowQuery {
      internal Schema.SearchState State;

      internal SearchFilter(): this(new Schema.SearchState()) {
      }

      internal SearchFilter(Schema.SearchState state) {
        State = state;
      }
   }
}

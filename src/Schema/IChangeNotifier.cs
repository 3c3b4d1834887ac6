/*
 * Lets listeners register for row changes and, separately, for structure changes.
 */
namespace Schema {
   public interface IChangeNotifier {
      void AddListener(ChangeHandler handler);
      void AddStructureListener(ChangeHandler handler);
   }
}

/*
 * Declares the event signature that takes a sender and row event data.
 */
namespace Game.Work {
   public delegate void RowHandler(object sender, RowEventArgs args);
}

/*
 * Declares the callback signature that receives a sender and row change arguments.
 */
namespace Schema {
   public delegate void ChangeHandler(object sender, RowChangeArgs args);
}

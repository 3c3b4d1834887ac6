/*
 * A parameterless void delegate, used for finalization and end-of-animation callbacks.
 */
namespace SortedSets
{
    public delegate void ActionCallback();
}

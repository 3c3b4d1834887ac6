/*
 * Enumerates three status values, Success, Failure and Running, numbered 0 to 2 by default.
 */
namespace Hashing
{
    public enum NodeStatus
    {
        Success,
        Failure,
        Running
    }
}

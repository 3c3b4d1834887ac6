/*
 * Declares TweenParams, a class with no members of its own.
 */
namespace TweenEditor
{
    public class TweenParams
    {
    }
}

/*
 * Declares no members; a type implements it only to carry the mark.
 */
namespace Affect
{
    public interface TreeOwner
    {
    }
}

/*
 * Declares ResolvedPath, an internal Schema class with no members of its own.
 */
namespace Schema {
   internal class ResolvedPath {
   }
}

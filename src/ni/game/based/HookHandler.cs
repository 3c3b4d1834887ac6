/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace ni.game.based
{
    public delegate void HookHandler();
}

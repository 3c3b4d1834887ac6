/*
 * A parameterless void delegate. ActionDirector queues these to run after a delay.
 */
namespace TweenEditor
{
    public delegate void Runnable();
}

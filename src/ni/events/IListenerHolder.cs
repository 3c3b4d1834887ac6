/*
 * A handle for one registered listener that can detach it and attach it again.
 */
namespace ni.events
{
    public interface IListenerHolder
    {
        void listen();

        void unlisten();
    }
}

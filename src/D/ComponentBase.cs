/*
 * Base for components: each must define Reset, and both serialization hooks do nothing unless
 * overridden.
 */
namespace D
{
    public abstract class ComponentBase
    {
        public abstract void Reset();

        public virtual void serialize(ni.serialization.JsonSerializer serializer)
        {
        }

        public virtual void unSerialize(ni.serialization.JsonSerializer serializer)
        {
        }
    }
}

/*
 * Holds at most one component per registered type id. attach files a component under the id of its
 * runtime type and replaces any earlier component with that id.
 */
using System.Collections.Generic;

namespace Game.Systems
{
    public class SystemContext
    {
        private readonly Dictionary<int, D.ComponentBase> components = new Dictionary<int, D.ComponentBase>();

        public T getComponent<T>(int typeId)
        {
            D.ComponentBase component;
            // A missing id, or a component that is not a T, gives default(T), which is null for
            // classes.
            return components.TryGetValue(typeId, out component) && component is T found ? found : default(T);
        }

        public T get<T>(int typeId) => getComponent<T>(typeId);

        /// <summary>
        /// The context is its own owner.
        /// </summary>
        public SystemContext getOwner() => this;

        internal ICollection<D.ComponentBase> getComponents() => components.Values;

        public T attach<T>(T component) where T : D.ComponentBase
        {
            components[TypeRegistry.Register(component.GetType()).GetId()] = component;
            return component;
        }

        public bool hasComponent(int typeId)
        {
            return components.ContainsKey(typeId);
        }
    }
}

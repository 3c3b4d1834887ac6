/*
 * Filter over component types that matches entities having all of the types, or any of them when
 * built with any set.
 */
using System;

namespace Game.Systems
{
    public class SystemSetup
    {
        private readonly Type[] types;
        private readonly bool any;
        private int[] typeIds;

        public SystemSetup(Type[] types, bool any = false)
        {
            this.types = types;
            this.any = any;
        }

        public SystemSetup compile()
        {
            typeIds = Array.ConvertAll(types, type => TypeRegistry.Register(type).GetId());
            return this;
        }

        public SystemSetup build() => compile();

        public bool matches(SystemContext entity)
        {
            // typeIds is null until compile runs. In all mode the loop returns false at the first
            // missing type, and in any mode it returns true at the first present one. An empty
            // type list gives true in all mode and false in any mode.
            foreach (var typeId in typeIds)
            {
                if (entity.hasComponent(typeId) == any)
                {
                    return any;
                }
            }
            return !any;
        }
    }
}

using System;

namespace Game.Systems
{
    public class SystemSetup
    {
        private readonly Type[] types;
        private int[] typeIds;

        public SystemSetup(Type[] types)
        {
            this.types = types;
        }

        public SystemSetup compile()
        {
            typeIds = Array.ConvertAll(types, type => TypeRegistry.Register(type).GetId());
            return this;
        }

        public bool matches(SystemContext entity)
        {
            foreach (var typeId in typeIds)
            {
                if (!entity.hasComponent(typeId))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

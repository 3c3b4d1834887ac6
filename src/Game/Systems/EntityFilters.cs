/*
 * Filter returns an all-of-these-types setup that still needs compile.
 */
using System;

namespace Game.Systems
{
    public class EntityFilters
    {
        public SystemSetup Filter(Type[] types)
        {
            return new SystemSetup(types);
        }
    }
}

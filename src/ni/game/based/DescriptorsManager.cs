/*
 * Stores game-object descriptors keyed by their own name, plus an ordered list of craft recipes
 * that can be cleared and filled again.
 */
using System.Collections.Generic;
using Affect;
using ni.serialization;
using ni.utils.str;

namespace ni.game.based
{
    public class DescriptorsManager
    {
        private readonly ValueMap<Str, GameObjectDescriptor> myDescriptors = new ValueMap<Str, GameObjectDescriptor>();

        private readonly List<JsonSerializer> myCraftRecipes = new List<JsonSerializer>();

        public void registerDescriptor(GameObjectDescriptor descriptor)
        {
            myDescriptors.put(descriptor.getName(), descriptor);
        }

        public GameObjectDescriptor getDescriptor(Str name) => myDescriptors.getValue(name);

        public ICollection<GameObjectDescriptor> getDescriptors() => myDescriptors.Values;

        /// <summary>
        /// Clears only the recipes; the registered descriptors stay.
        /// </summary>
        public void resetCraftRecipes()
        {
            myCraftRecipes.Clear();
        }

        public void registerCraftDescriptor(JsonSerializer recipe)
        {
            myCraftRecipes.Add(recipe);
        }
    }
}

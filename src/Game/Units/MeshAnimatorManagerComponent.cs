/*
 * Two static entity slots shared by the whole program, one for the hovered entity and one for the
 * unhovered.
 */
using Game.Work;

namespace Game.Units
{
    public class MeshAnimatorManagerComponent
    {
        public static Entity ourHoveredEntity;

        public static Entity ourUnhoveredEntity;
    }
}

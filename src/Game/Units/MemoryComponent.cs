/*
 * Remembers dots grouped under an interaction key: Remember appends to the key's list, CollectDots
 * copies a key's dots into a SmallList, and Forget removes dots by id from every list.
 */
using System.Collections.Generic;
using ni.game.spots;
using ni.utils.str;

namespace Game.Units
{
    public class MemoryComponent : D.ComponentBase
    {
        private readonly Dictionary<Str, List<Dot>> dots = new Dictionary<Str, List<Dot>>();

        public void Remember(Str interactionDot, Dot dot)
        {
            List<Dot> list;
            if (!dots.TryGetValue(interactionDot, out list))
            {
                list = new List<Dot>();
                dots.Add(interactionDot, list);
            }
            // Nothing deduplicates, so remembering the same dot twice keeps both copies.
            list.Add(dot);
        }

        public void CollectDots(Str interactionDot, Affect.SmallList<Dot> into)
        {
            List<Dot> list;
            // A null or unknown key adds nothing, and found dots are appended without clearing
            // into first.
            if (interactionDot != null && dots.TryGetValue(interactionDot, out list))
            {
                list.ForEach(into.Add);
            }
        }

        public void Forget(Str id)
        {
            foreach (var list in dots.Values)
            {
                // A list that this empties stays in the map under its key.
                list.RemoveAll(dot => dot.myId == id);
            }
        }

        public override void Reset()
        {
            dots.Clear();
        }

        public static readonly int MemoryComponentTypeId = Game.Systems.TypeRegistry.Register(typeof(MemoryComponent)).GetId();
    }
}

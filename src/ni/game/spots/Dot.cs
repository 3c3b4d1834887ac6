/*
 * Pairs an id with the spot it belongs to; both are fixed when it is built.
 */
using ni.utils.str;

namespace ni.game.spots
{
    public class Dot
    {
        public readonly Str myId;
        public readonly SpotNode mySpot;

        public Dot(Str id, SpotNode spot)
        {
            myId = id;
            mySpot = spot;
        }
    }
}

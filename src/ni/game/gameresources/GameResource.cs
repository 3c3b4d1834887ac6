/*
 * Holds a game resource's name, read from the "name" entry when unserialized and returned by
 * getName.
 */
using ni.serialization;
using ni.utils.str;

namespace ni.game.gameresources
{
    public class GameResource
    {
        private Str myName;

        public void unSerialize(JsonSerializer serializer)
        {
            myName = serializer.getStr("name");
        }

        public Str getName() => myName;
    }
}

/*
 * Reads a role's name from the serialized data's "name" entry and returns it from getName.
 */
using ni.serialization;
using ni.utils.str;

namespace ni.game.based
{
    // a role that game objects take
    public class GameObjectDescriptor
    {
        private Str myName;

        public void unSerialize(JsonSerializer serializer)
        {
            myName = serializer.getStr("name");
        }

        public Str getName() => myName;
    }
}

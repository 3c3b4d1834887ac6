/*
 * Lets an object write itself into a JsonSerializer and read itself back from one.
 */
namespace ni.serialization
{
    public interface ISerializable
    {
        void serialize(JsonSerializer serializer);

        void unSerialize(JsonSerializer serializer);
    }
}

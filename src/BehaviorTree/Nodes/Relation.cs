/*
 * Stores five feelings about another party as floats, with getters and setters, and writes them to
 * JSON under one-letter keys. Character.getRelation reads only liking, which scales emotions
 * toward an actor or target.
 */
using ni.serialization;

namespace BehaviorTree.Nodes
{
    public class Relation : ISerializable
    {
        /// <summary>
        /// Its sign matters to Character: above 0 gives Happy-for or Pity, while 0 or below gives
        /// Resentment or Gloating.
        /// </summary>
        private float liking;
        private float desire;
        private float fear;
        private float sadness;
        private float trust;

        public float GetLiking()
        {
            return this.liking;
        }

        public void SetLiking(float value)
        {
            this.liking = value;
        }

        public float GetDesire()
        {
            return this.desire;
        }

        public void SetDesire(float value)
        {
            this.desire = value;
        }

        public float GetFear()
        {
            return this.fear;
        }

        public void SetFear(float value)
        {
            this.fear = value;
        }

        public float GetSadness()
        {
            return this.sadness;
        }

        public void SetSadness(float value)
        {
            this.sadness = value;
        }

        public float GetTrust()
        {
            return this.trust;
        }

        public void SetTrust(float value)
        {
            this.trust = value;
        }

        public void serialize(JsonSerializer serializer)
        {
            serializer.add("l", this.liking);
            serializer.add("d", this.desire);
            serializer.add("f", this.fear);
            serializer.add("s", this.sadness);
            serializer.add("t", this.trust);
        }

        /// <summary>
        /// Reads the same keys that serialize writes; each missing key becomes 0.
        /// </summary>
        public void unSerialize(JsonSerializer serializer)
        {
            this.liking = serializer.getFloat("l", 0f);
            this.desire = serializer.getFloat("d", 0f);
            this.fear = serializer.getFloat("f", 0f);
            this.sadness = serializer.getFloat("s", 0f);
            this.trust = serializer.getFloat("t", 0f);
        }
    }
}

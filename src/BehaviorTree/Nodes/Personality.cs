/*
 * Holds five trait values and derives a pleasure-arousal-dominance baseline from them. The
 * baseline is recomputed whenever the full constructor or unSerialize sets the traits, and it is
 * handed out only as copies.
 */
using Affect;
using ni.serialization;

namespace BehaviorTree.Nodes
{
    public class Personality : ISerializable
    {
        private double openness;
        private double conscientiousness;
        private double extraversion;
        private double agreeableness;
        private double neuroticism;

        /// <summary>
        /// Set only by the five-value constructor and unSerialize; the empty constructor leaves it
        /// null.
        /// </summary>
        private PadVector basePad;

        public Personality()
        {
        }

        public Personality(double openness, double conscientiousness, double extraversion, double agreeableness, double neuroticism)
        {
            this.openness = openness;
            this.conscientiousness = conscientiousness;
            this.extraversion = extraversion;
            this.agreeableness = agreeableness;
            this.neuroticism = neuroticism;
            this.basePad = this.ComputeBasePad();
        }

        public double GetOpenness()
        {
            return this.openness;
        }

        public double GetConscientiousness()
        {
            return this.conscientiousness;
        }

        public double GetExtraversion()
        {
            return this.extraversion;
        }

        public double GetAgreeableness()
        {
            return this.agreeableness;
        }

        public double GetNeuroticism()
        {
            return this.neuroticism;
        }

        public PadVector ComputeBasePad()
        {
            var openness = this.openness;
            var conscientiousness = this.conscientiousness;
            var extraversion = this.extraversion;
            var agreeableness = this.agreeableness;
            var neuroticism = this.neuroticism;

            // Each axis is a linear weighting of the traits. Example: agreeableness 1 with the
            // other traits 0 gives pleasure 0.59, arousal 0.3 and dominance -0.32.
            var pleasure = 0.59 * agreeableness - 0.19 * neuroticism + 0.21 * extraversion;
            var arousal = 0.57 * neuroticism + 0.3 * agreeableness + 0.15 * openness;
            var dominance = 0.6 * extraversion - 0.32 * agreeableness + 0.25 * openness +
                    0.17 * conscientiousness;

            return new PadVector(pleasure, arousal, dominance);
        }

        /// <summary>
        /// Copies into result, or into a new vector, so callers can change the returned vector
        /// without altering basePad.
        /// </summary>
        public PadVector GetBasePad(PadVector result = null)
        {
            if (result == null)
            {
                result = new PadVector(this.basePad);
            }
            else
            {
                result.CopyFrom(this.basePad);
            }

            return result;
        }

        public void serialize(JsonSerializer serializer)
        {
            serializer.add("o", this.openness);
            serializer.add("c", this.conscientiousness);
            serializer.add("e", this.extraversion);
            serializer.add("a", this.agreeableness);
            serializer.add("n", this.neuroticism);
        }

        /// <summary>
        /// Values are read as floats and missing keys become 0; the baseline is then recomputed so
        /// it matches the loaded traits.
        /// </summary>
        public void unSerialize(JsonSerializer serializer)
        {
            this.openness = serializer.getFloat("o", 0.0f);
            this.conscientiousness = serializer.getFloat("c", 0.0f);
            this.extraversion = serializer.getFloat("e", 0.0f);
            this.agreeableness = serializer.getFloat("a", 0.0f);
            this.neuroticism = serializer.getFloat("n", 0.0f);
            this.basePad = this.ComputeBasePad();
        }
    }
}

/*
 * Holds emotion vectors in pleasure, arousal and dominance, combines them with a saturating sum,
 * and maps a vector to one of eight mood octants. Prototype pairs a five-trait personality with a
 * sequential id and scores other personalities against it by dot product; its presets are built
 * when the class loads. PadVector operations write into a target object when given one; otherwise
 * Scale writes into the vector itself and Add creates a new vector.
 */
using BehaviorTree.Nodes;
using Vec3 = ni.utils.math.Vec3;
using VectorMath = ni.utils.math.VectorMath;

namespace Affect
{
    public class Prototype
    {
        private Personality vector;
        /// <summary>
        /// A sequential id, taken from instanceCount at construction.
        /// </summary>
        public int Id;

        private Prototype(Personality vector)
        {
            this.vector = vector;
            this.Id = instanceCount;
            instanceCount++;
        }

        public static int GetInstanceCount()
        {
            return instanceCount;
        }

        public Personality GetVector()
        {
            return this.vector;
        }

        /// <summary>
        /// The dot product of the five traits. Example: (1,0,1,0,0) scores 2 against PresetOne and
        /// 0 against PresetZero.
        /// </summary>
        public double Similarity(Personality personality)
        {
            return personality.GetOpenness() * this.vector.GetOpenness()
                   + personality.GetConscientiousness() * this.vector.GetConscientiousness()
                   + personality.GetExtraversion() * this.vector.GetExtraversion()
                   + personality.GetAgreeableness() * this.vector.GetAgreeableness()
                   + personality.GetNeuroticism() * this.vector.GetNeuroticism();
        }

        /// <summary>
        /// Static initializers run in textual order while instanceCount starts at 0, so PresetZero
        /// gets Id 0 and PresetTwentyFour gets Id 24, leaving the count at 25.
        /// </summary>
        public static Prototype PresetZero = new Prototype(new Personality(0, 0, 0, 0, 0));
        public static Prototype PresetOne = new Prototype(new Personality(1, 0, 1, 0, 0));
        public static Prototype PresetTwo = new Prototype(new Personality(1, 0, 0, 0, 1));
        public static Prototype PresetThree = new Prototype(new Personality(1, 0, 1, 1, 0));
        public static Prototype PresetFour = new Prototype(new Personality(1, 1, 0, -1, 1));
        public static Prototype PresetFive = new Prototype(new Personality(1, 1, 0, -1, 1));
        public static Prototype PresetSix = new Prototype(new Personality(1, 0, 0, 1, 1));
        public static Prototype PresetSeven = new Prototype(new Personality(0, 0, 1, 0, 0));
        public static Prototype PresetEight = new Prototype(new Personality(-1, 0, 0, 0, 1));
        public static Prototype PresetNine = new Prototype(new Personality(1, 0, 1, 0, 0));
        public static Prototype PresetTen = new Prototype(new Personality(0, 0, 1, 0, 0));
        public static Prototype PresetEleven = new Prototype(new Personality(-1, 0, 0, 0, 1));
        public static Prototype PresetTwelve = new Prototype(new Personality(-1, 0, 0, 0, 1));
        public static Prototype PresetThirteen = new Prototype(new Personality(1, 0, 1, 0, 0));
        public static Prototype PresetFourteen = new Prototype(new Personality(1, 0, 1, 1, 0));
        public static Prototype PresetFifteen = new Prototype(new Personality(-1, 0, 0, 0, 1));
        public static Prototype PresetSixteen = new Prototype(new Personality(0, 0, 0, -1, 1));
        public static Prototype PresetSeventeen = new Prototype(new Personality(1, 0, 1, 1, 0));
        public static Prototype PresetEighteen = new Prototype(new Personality(0, 0, 0, -1, 1));
        public static Prototype PresetNineteen = new Prototype(new Personality(1, 0, 1, 0, 0));
        public static Prototype PresetTwenty = new Prototype(new Personality(0, 0, 0, -1, 1));
        public static Prototype PresetTwentyOne = new Prototype(new Personality(1, 0, 1, 0, 0));
        public static Prototype PresetTwentyTwo = new Prototype(new Personality(1, 0, 0, 0, 1));
        public static Prototype PresetTwentyThree = new Prototype(new Personality(1, 0, 1, 1, 0));
        public static Prototype PresetTwentyFour = new Prototype(new Personality(1, 0, 0, -1, 1));

        private static int instanceCount;
    }

    public static class OctantMapper
    {
        /// <summary>
        /// Returns Neutral only when all three components are exactly zero; otherwise a zero
        /// component counts as non-negative.
        /// </summary>
        public static MoodOctant GetOctant(PadVector pad)
        {
            double pleasure = pad.GetPleasure();
            double arousal = pad.GetArousal();
            double dominance = pad.GetDominance();

            if (pleasure == 0.0 && arousal == 0.0 && dominance == 0.0)
            {
                return MoodOctant.Neutral;
            }

            // Negative pleasure adds 4, negative arousal adds 2 and negative dominance adds 1, and
            // the +1 below skips the Neutral slot. Example: positive pleasure, negative arousal
            // and positive dominance give 2, which maps to Relaxed.
            int index = 0;
            index = pleasure < 0.0 ? 4 : index;
            index = arousal < 0.0 ? index + 2 : index;
            index = dominance < 0.0 ? index + 1 : index;

            return octants[index + 1];
        }

        private static MoodOctant[] octants = new MoodOctant[]
        {
            MoodOctant.Neutral,
            MoodOctant.Exuberant,
            MoodOctant.Dependent,
            MoodOctant.Relaxed,
            MoodOctant.Docile,
            MoodOctant.Hostile,
            MoodOctant.Anxious,
            MoodOctant.Disdainful,
            MoodOctant.Bored
        };
    }

    public class PadVector
    {
        /// <summary>
        /// Used by Add to map each component between (-1, 1) and the whole real line.
        /// </summary>
        private const double TwoOverPi = 0.6366197723675814;
        private const double HalfPi = 1.5707963267948966;

        private readonly Vec3 components = new Vec3();

        public PadVector(double pleasure = 0, double arousal = 0, double dominance = 0)
        {
            this.components.set(pleasure, arousal, dominance);
        }

        /// <summary>
        /// Copies the components into this vector's own Vec3, which its field initializer creates
        /// before the constructor body runs.
        /// </summary>
        public PadVector(PadVector pad)
        {
            this.CopyFrom(pad);
        }

        public void Set(double pleasure = 0, double arousal = 0, double dominance = 0)
        {
            this.components.set(pleasure, arousal, dominance);
        }

        public void CopyFrom(PadVector pad)
        {
            this.components.set(pad.GetPleasure(), pad.GetArousal(), pad.GetDominance());
        }

        public double GetPleasure()
        {
            return this.components.getX();
        }

        public double GetArousal()
        {
            return this.components.getY();
        }

        public double GetDominance()
        {
            return this.components.getZ();
        }

        public Vec3 GetVec3()
        {
            return this.components;
        }

        public double DistanceSquared(PadVector pleasureArousalDominance)
        {
            return VectorMath.distanceSqr(this.components, pleasureArousalDominance.components);
        }

        /// <summary>
        /// Writes the scaled components into vector, or into this vector when none is given, and
        /// returns that object, so calling it without a target changes this vector.
        /// </summary>
        public PadVector Scale(double k, PadVector vector = null)
        {
            if (vector == null)
            {
                vector = this;
            }

            var x = this.GetPleasure() * k;
            var y = this.GetArousal() * k;
            var z = this.GetDominance() * k;

            vector.components.set(x, y, z);
            return vector;
        }

        /// <summary>
        /// The squashed norm from SquashedMath, which is below √3 for any components.
        /// </summary>
        public double Norm()
        {
            return SquashedMath.SquashedNorm(this.GetPleasure(), this.GetArousal(), this.GetDominance());
        }

        /// <summary>
        /// Each component goes through tan(v·π/2); the two results are summed and brought back with
        /// atan·2/π, so inputs in (-1, 1) give a result in (-1, 1) that saturates instead of
        /// passing 1. Example: 0.5 and 0.5 give 1 + 1 = 2, atan 2 ≈ 1.107, and 1.107 × 0.637 ≈
        /// 0.705.
        /// </summary>
        public PadVector Add(PadVector padVector, PadVector result)
        {
            var x = PadVector.TwoOverPi * System.Math.Atan(System.Math.Tan(this.GetPleasure() * PadVector.HalfPi) + System.Math.Tan(padVector.GetPleasure() * PadVector.HalfPi));
            var y = PadVector.TwoOverPi * System.Math.Atan(System.Math.Tan(this.GetArousal() * PadVector.HalfPi) + System.Math.Tan(padVector.GetArousal() * PadVector.HalfPi));
            var z = PadVector.TwoOverPi * System.Math.Atan(System.Math.Tan(this.GetDominance() * PadVector.HalfPi) + System.Math.Tan(padVector.GetDominance() * PadVector.HalfPi));

            // All three components are computed before anything is written, so result may be this
            // vector or padVector itself.
            if (result == null)
            {
                result = new PadVector(x, y, z);
            }
            else
            {
                result.components.set(x, y, z);
            }

            return result;

        }

        public override string ToString()
        {
            return "PAD[pleasure=" + this.GetPleasure() +
                   ", arousal=" + this.GetArousal() +
                   ", dominance=" + this.GetDominance() +
                   "]";
        }
    }
}

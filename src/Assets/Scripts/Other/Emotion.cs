/*
 * Defines a fixed set of named emotions, each holding a pleasure-arousal-dominance point as a
 * PadVector. The constructor is private, so the static fields are the only instances and callers
 * compare or pass them by reference. GetPad hands out the coordinates either in a new PadVector or
 * written into one the caller supplies, so the stored vector itself is never returned.
 */
namespace Affect
{
    public class EmotionType
    {
        /// <summary>
        /// Arguments are pleasure, arousal and dominance, then the display name. Distinct instances
        /// may share coordinates: Distress and Pity are both (-0.4, -0.2, -0.5), as are Remorse and
        /// Shame at (-0.3, 0.1, -0.6).
        /// </summary>
        public static readonly EmotionType Admiration = new EmotionType(0.5, 0.3, -0.2, "Admiration");
        public static readonly EmotionType Anger = new EmotionType(-0.51, 0.59, 0.25, "Anger");
        public static readonly EmotionType Distress = new EmotionType(-0.4, -0.2, -0.5, "Distress");
        public static readonly EmotionType Gloating = new EmotionType(0.3, -0.3, -0.1, "Gloating");
        public static readonly EmotionType Gratification = new EmotionType(0.6, 0.5, 0.4, "Gratification");
        public static readonly EmotionType Gratitude = new EmotionType(0.4, 0.2, -0.3, "Gratitude");
        public static readonly EmotionType HappyFor = new EmotionType(0.4, 0.2, 0.2, "HappyFor");
        public static readonly EmotionType Hate = new EmotionType(-0.6, 0.6, 0.3, "Hate");
        public static readonly EmotionType Joy = new EmotionType(0.4, 0.2, 0.1, "Joy");
        public static readonly EmotionType Love = new EmotionType(0.3, 0.1, 0.2, "Love");
        public static readonly EmotionType Pity = new EmotionType(-0.4, -0.2, -0.5, "Pity");
        public static readonly EmotionType Pride = new EmotionType(0.4, 0.3, 0.3, "Pride");
        public static readonly EmotionType Remorse = new EmotionType(-0.3, 0.1, -0.6, "Remorse");
        public static readonly EmotionType Reproach = new EmotionType(-0.3, -0.1, 0.4, "Reproach");
        public static readonly EmotionType Resentment = new EmotionType(-0.2, -0.3, -0.2, "Resentment");
        public static readonly EmotionType Shame = new EmotionType(-0.3, 0.1, -0.6, "Shame");

        private readonly PadVector emotionVector;
        private readonly string name;

        private EmotionType(double pleasure, double arousal, double dominance, string name)
        {
            this.emotionVector = new PadVector(pleasure, arousal, dominance);
            this.name = name;
        }

        /// <summary>
        /// With no argument, builds a fresh PadVector from the three components. With one, fills it
        /// through CopyFrom and returns that same instance, so callers can reuse a buffer.
        /// </summary>
        public PadVector GetPad(PadVector vector = null)
        {
            if (vector == null)
            {
                vector = new PadVector(emotionVector.GetPleasure(), emotionVector.GetArousal(), emotionVector.GetDominance());
            }
            else
            {
                vector.CopyFrom(emotionVector);
            }

            return vector;
        }

        /// <summary>
        /// Returns the name given at construction, for example "HappyFor".
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}

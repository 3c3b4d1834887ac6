// Stands in for Unity's UnityEngine.Random: one seedable System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static float value => (float)random.NextDouble();

        /// <summary>
        /// Here max is never returned, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }
}

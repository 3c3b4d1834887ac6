using System.Globalization;

namespace ni.utils.math
{
    public static class NIMathUtils
    {
        public static float randomBinomial()
        {
            return UnityEngine.Random.value - UnityEngine.Random.value;
        }

        // text as float.ToString() writes it; 0 while it is no number yet ("", "-")
        public static float ParseToFloat(string text)
        {
            float value;
            return float.TryParse(text, out value) ? value : 0f;
        }

        // a number as the data files write it, whatever the machine's culture
        public static bool TryParse(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public static float roundXdigits(float value, int digits)
        {
            return (float)System.Math.Round(value, digits);
        }

        public static bool zero(float value)
        {
            return System.Math.Abs(value) < 1E-05f;
        }

        public static bool equal(this float a, float b)
        {
            return zero(a - b);
        }

        // a random int in [min, max)
        public static int randomNormal(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}

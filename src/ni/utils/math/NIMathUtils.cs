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
    }
}

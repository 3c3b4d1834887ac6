namespace ni.utils.math
{
    public static class NIMathUtils
    {
        public static float randomBinomial()
        {
            return UnityEngine.Random.value - UnityEngine.Random.value;
        }
    }
}

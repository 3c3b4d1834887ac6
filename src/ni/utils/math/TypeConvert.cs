/*
 * Converts boxed values with System.Convert; a fractional value rounds half to even for ints, so
 * 2.5 gives 2.
 */
namespace ni.utils.math
{
    public static class TypeConvert
    {
        public static int asInt(object value)
        {
            return System.Convert.ToInt32(value);
        }

        public static float asFloat(object value)
        {
            return System.Convert.ToSingle(value);
        }
    }
}

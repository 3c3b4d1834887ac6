using System;

namespace Affect
{
    public static class SquashedMath
    {
        public static double SquashedSquare(double x)
        {
            double a = Math.Tanh(x * Math.PI * 0.5);
            return a * a;
        }

        public static double SquashedNorm(params double[] values)
        {
            double a = 0.0;

            for (int i = 0; i < values.Length; i++)
            {
                a += SquashedSquare(values[i]);
            }

            return Math.Sqrt(a);
        }

    }
}

/*
 * Squashes each value with tanh(x·π/2) before squaring it and returns the root of the sum, so each
 * term stays below 1 and three values give less than √3.
 */
using System;

namespace Affect
{
    public static class SquashedMath
    {
        /// <summary>
        /// Example: x = 1 gives tanh(1.571) ≈ 0.917, which squares to about 0.841.
        /// </summary>
        public static double SquashedSquare(double x)
        {
            double squashed = Math.Tanh(x * Math.PI * 0.5);
            return squashed * squashed;
        }

        public static double SquashedNorm(params double[] values)
        {
            double sum = 0.0;

            for (int i = 0; i < values.Length; i++)
            {
                sum += SquashedSquare(values[i]);
            }

            return Math.Sqrt(sum);
        }

    }
}

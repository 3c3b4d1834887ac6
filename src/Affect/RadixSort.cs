/*
 * Sorts int or uint arrays in place in ascending order with a least-significant-digit radix sort:
 * four stable counting passes over 8-bit digits, alternating between the input array and one
 * scratch array of equal length.
 */
namespace Affect;

public static class RadixSort
{
    public static void Sort(int[] values)
    {
        int length = values.Length;
        int[] target = values;
        int[] source = new int[length];
        int[] counts = new int[256];
        // The arrays swap at the start of each pass, so the first pass reads the input and after
        // the fourth the result is back in values.
        for (int shift = 0; shift < 32; shift += 8)
        {
            for (int i = 0; i < 256; i++)
            {
                counts[i] = 0;
            }
            int[] swap = target;
            target = source;
            source = swap;
            int mask = 255 << shift;
            for (int i = 0; i < length; i++)
            {
                // XOR with int.MinValue flips the sign bit so negatives sort before positives; >>>
                // keeps the top digit within 0..255.
                counts[((source[i] ^ int.MinValue) & mask) >>> shift]++;
            }
            for (int i = 1; i < 256; i++)
            {
                counts[i] = counts[i] + counts[i - 1];
            }
            // Scattering backwards into prefix-sum end positions keeps equal digits in their
            // earlier order, which later passes depend on.
            for (int i = length - 1; i >= 0; i--)
            {
                int value = source[i];
                target[--counts[((value ^ int.MinValue) & mask) >>> shift]] = value;
            }
        }
    }
    public static void Sort(uint[] values)
    {
        int length = values.Length;
        uint[] target = values;
        uint[] source = new uint[length];
        uint[] counts = new uint[256];
        for (int shift = 0; shift < 32; shift += 8)
        {
            for (int i = 0; i < 256; i++)
            {
                counts[i] = 0u;
            }
            uint[] swap = target;
            target = source;
            source = swap;
            int mask = 255 << shift;
            for (int i = 0; i < length; i++)
            {
                counts[(uint)((source[i] & mask) >> shift)]++;
            }
            for (int i = 1; i < 256; i++)
            {
                counts[i] = counts[i] + counts[i - 1];
            }
            for (int i = length - 1; i >= 0; i--)
            {
                uint value = source[i];
                target[(int)--counts[(uint)((value & mask) >> shift)]] = value;
            }
        }
    }
}

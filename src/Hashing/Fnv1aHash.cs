/*
 * Computes the 32-bit FNV-1a hash of a string, one UTF-16 char at a time rather than per byte;
 * null hashes to 0.
 */
namespace Hashing
{
    internal sealed class Fnv1aHash
    {
        internal static uint ComputeHash(string text)
        {
            uint hash = 0;
            if (text != null)
            {
                hash = 2166136261u;
                for (int i = 0; i < text.Length; i++)
                {
                    // Each char is XORed in first and then multiplied by the FNV prime, with uint
                    // overflow wrapping modulo 2^32 in an unchecked context.
                    hash = (text[i] ^ hash) * 16777619u;
                }
            }
            return hash;
        }
    }
}

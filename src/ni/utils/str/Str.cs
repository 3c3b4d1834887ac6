/*
 * Interns strings: create returns one shared Str for each distinct text, so equal texts give the
 * same object and compare equal by reference. Each Str carries a precomputed FNV-1a hash. The
 * table is locked, so create may run on several threads, and entries are never removed.
 */
using System.Collections.Generic;

namespace ni.utils.str
{
    public class Str
    {
        private static readonly Dictionary<string, Str> interned = new Dictionary<string, Str>();

        public static readonly Str Empty = create(string.Empty);

        private readonly int hash;

        private Str(string text)
        {
            this.String = text;
            this.hash = (int)Hashing.Fnv1aHash.ComputeHash(text);
        }

        public string String { get; }

        public static Str create(string text)
        {
            if (text == null)
            {
                // Null text gives null, not Empty.
                return null;
            }

            lock (interned)
            {
                if (!interned.TryGetValue(text, out var str))
                {
                    str = new Str(text);
                    interned.Add(text, str);
                }

                return str;
            }
        }

        public static bool isNullOrEmpty(Str str)
        {
            return str == null || str.String.Length == 0;
        }

        public override int GetHashCode()
        {
            return this.hash;
        }

        public override string ToString()
        {
            return this.String;
        }
    }
}

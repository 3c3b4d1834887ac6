/*
 * An exception whose message names the sequence that was not found.
 */
using System;
using ni.utils.str;

namespace ni.animation.mesh
{
    public class SequenceNotFoundException : Exception
    {
        public SequenceNotFoundException(Str sequence)
            : base("Sequence not found: " + sequence)
        {
        }
    }
}

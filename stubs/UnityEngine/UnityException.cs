// Stands in for Unity's UnityEngine.UnityException: what the engine throws when a call is not allowed.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}

/*
 * Serializable exception whose internal constructors take a message and, optionally, the inner
 * exception it wraps.
 */
using System;

namespace App.Units
{
    [Serializable]
    public class WrappedException : Exception
    {
        internal WrappedException(string message) : base(message) { }

        internal WrappedException(string message, Exception inner) : base(message, inner) { }
    }
}

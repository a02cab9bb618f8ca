/*
 * Exception type that carries a message and, optionally, the exception that caused it.
 */
using System;

namespace translator
{
    [Serializable]
    public class ElementNotSupportedException : Exception
    {
        public ElementNotSupportedException(string message) : base(message) { }
        public ElementNotSupportedException(string message, Exception cause) : base(message, cause) { }
    }
}

/*
 * Declares the library's own exception types: SLIcException, with an optional inner cause, and
 * ValidationException, which takes only a message; both are serializable and derive directly from
 * Exception.
 */
using System;

namespace Quavedex.SLIcAPI
{
    [Serializable]
    public class SLIcException : Exception
    {
        public SLIcException() { }
        public SLIcException(string message) : base(message) { }
        public SLIcException(string message, Exception inner) : base(message, inner) { }
    }
    [Serializable]
    public class ValidationException : Exception
    {
        public ValidationException() { }
        public ValidationException(string message) : base(message) { }
    }
}

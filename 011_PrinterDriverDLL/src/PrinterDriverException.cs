/*
 * A distinct exception type that callers can catch separately; it forwards the three standard
 * Exception constructors and adds no data.
 */
using System;

namespace PrinterDriverDLL
{
    [Serializable]
    public class PrinterDriverException : Exception
    {
        public PrinterDriverException() : base() { }

        public PrinterDriverException(string message) : base(message) { }

        public PrinterDriverException(string message, Exception inner) : base(message, inner) { }
    }
}

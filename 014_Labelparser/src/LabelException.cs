/*
 * Defines the exception raised for parse and validation failures in label elements.
 */
using System;

namespace Labelparser
{
    /// <summary>
    /// A custom exception for the Labelparser
    /// </summary>
    public class LabelException : Exception
    {
        public LabelException() { }
        public LabelException(string message) : base(message) { }
        public LabelException(string message, Exception ex) : base(message, ex) { }
        /// <summary>
        /// Adds the element code's name to the end of the message text.
        /// </summary>
        public LabelException(string message, ElementCodeTypes elementcode) : base(message + " - Elementcode: " + elementcode) { }
    }
}

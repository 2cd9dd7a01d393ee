/*
 * Exception type the label parser throws for malformed labels and failed element lookups; the
 * wrapping constructor appends the inner exception's own inner message.
 */
using System;

namespace Tortalin.Labelparser.RENRIRIA
{
    /// <summary>
    /// Exception Wrapper for the RENRIRIA Library
    /// </summary>
    public class LabelException : Exception
    {
        public LabelException()
        {
        }

        public LabelException(string message) : base(message)
        {
        }

        /// <summary>
        /// The text appended is ex.InnerException's message on a new line, not ex's own message;
        /// nothing is appended when ex has no inner exception.
        /// </summary>
        public LabelException(string message, Exception ex) : base(message + GetInnerException(ex), ex)
        {
        }

        public LabelException(string message, ElementCodeTypes elementcode) : base(message + " - Elementcode: " + elementcode.ToString())
        {
        }


        public static string GetInnerException(Exception ex)
        {
            var inner = "";
            if (ex.InnerException != null && ex.InnerException.Message != null)
            {
                inner = Environment.NewLine + ex.InnerException.Message;
            }
            return inner;
        }
    }

}

/*
 * Provides the exception type used for every parsing failure. The wrapping constructor also
 * appends the message of the wrapped exception's own inner exception, so text from two levels down
 * shows in Message.
 */
using System;

namespace Labelparser
{
    public class LabelException : Exception
    {
        public LabelException() { }

        public LabelException(string message)
            : base(message)
        {
        }

        public LabelException(string message, Exception ex)
            : base(message + GetInnerException(ex), ex)
        {
        }

        public LabelException(string message, ElementCodeTypes elementcode)
            : base(message + " - Elementcode: " + elementcode.ToString())
        {
        }

        /// <summary>
        /// Reads only one level of nesting and returns an empty string when there is no inner
        /// exception or it has no message.
        /// </summary>
        public static string GetInnerException(Exception ex)
        {
            string innerException = "";
            if (ex.InnerException != null && ex.InnerException.Message != null)
                innerException = Environment.NewLine + ex.InnerException.Message;

            return innerException;
        }
    }
}

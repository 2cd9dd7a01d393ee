/*
 * An exception type for label errors whose constructors can add detail to the message: the inner
 * exception's own inner message, or an element code after " - Elementcode: ".
 */
using System;

namespace SylaRix
{
    public class LabelException : Exception
    {
        #region Constructors

        public LabelException()
        {
        }

        public LabelException(string message)
            : base(message)
        {
        }

        public LabelException(string message, Exception ex)
            : base(message + GetInnerException(ex), ex)
        {
        }

        public LabelException(string message, ElementCodeTypes elementcode)
            : base(message + " - Elementcode: " + elementcode)
        {
        }

        #endregion

        /// <summary>
        /// Returns a newline plus the message of ex's inner exception, not of ex itself, or an
        /// empty string when ex has no inner exception.
        /// </summary>
        public static string GetInnerException(Exception ex)
        {
            var sInnerEx = "";
            if (ex.InnerException != null)
            {
                if (ex.InnerException.Message != null)
                {
                    sInnerEx = Environment.NewLine + ex.InnerException.Message;
                }
            }
            return sInnerEx;
        }
    }
}

using System.Collections.Generic;

namespace SylaRix.MessageSymbols
{
    /// <summary>
    /// List of available message symbols
    /// </summary>
    public enum MessageSymbol
    {
        /// <summary>
        /// Undefined symbol
        /// </summary>
        UNDEFINED = 0,

        /// <summary>
        /// Data can be manually programmed (max length 255 characters) (VI)
        /// </summary>
        VI,

        /// <summary>
        /// VC: Data accepts only figures, time, etc.  (VC)
        /// </summary>
        VC,

        /// <summary>
        /// Fixed date element (VD)
        /// </summary>
        VD,

        /// <summary>
        /// VF: Data is fixed (VF)
        /// </summary>
        VF,

        /// <summary>
        /// Diposable data logger (VX)
        /// </summary>
        VX
    }
}

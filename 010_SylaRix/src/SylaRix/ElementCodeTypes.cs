using System;

namespace SylaRix
{
    /// <summary>
    /// Type of element setted in the label
    /// </summary>
    public enum ElementCodeTypes
    {
        /// <summary>
        /// Unknown type
        /// </summary>
        UNKNOWN = 0,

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
        VX,

        /// <summary>
        /// Text value (maximum possible length 255 characters) (T.)
        /// </summary>
        T,

        /// <summary>
        /// Barcode (B)
        /// </summary>
        B,

        /// <summary>
        /// Graphic (G)
        /// </summary>
        G,

        /// <summary>
        /// Logo (Logo)
        /// </summary>
        L,

        /// <summary>
        /// Logo of the ink system screen (S)
        /// </summary>
        S,

        /// <summary>
        /// Barcode element (X)
        /// </summary>
        X,

        /// <summary>
        /// Element of DataMatrix type (R)
        /// </summary>
        R,

        /// <summary>
        /// Element of EBM type (D)
        /// </summary>
        D,

        /// <summary>
        /// Element of QR code type (Q)
        /// </summary>
        Q
    }
}

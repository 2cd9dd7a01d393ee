/*
 * Describes a printer model that keeps all behaviour of NWIM53XL5000UPD but reports a fixed 53 x
 * 300 media size, its own name and false from IsIM.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorbeLia.PrinterModels
{
    /// <summary>
    /// Represents the Printers: 	NWCM53XL5000CPD
    /// Physical Size:				53 x 300
    /// </summary>
    /// <seealso cref="LorbeLia.PrinterModels.NWPrinterDriver" />
    public class NWCM53XL5000CPD : NWIM53XL5000UPD
    {
        /// <summary>
        /// Gets the Physical media size of the printer.
        /// </summary>
        public override Size FormatSize
        {
            get
            {
                // The getter always returns 53 x 300, whatever was assigned.
                return new Size(53, 300);
            }
            set
            {
                // Assignments are passed to the base class, but this getter ignores them.
                base.FormatSize = value;
            }
        }
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return "NWCM53XL5000CPD";
        }

        /// <summary>
        /// Determines whether this instance is an IM printer.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance is IM; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsIM()
        {
            // Always false for this model, whatever the base class returns.
            return false;
        }
    }
}

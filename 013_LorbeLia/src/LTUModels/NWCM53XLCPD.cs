/*
 * Reuses the NWIM53XL80UPD driver, with its fonts, barcodes and options dialog, and overrides
 * three things: the format size becomes 53 x 300, the display name is its own, and IsIM returns
 * false.
 */
namespace LorbeLia.LTUModels
{
    using System.Drawing;
    using PrinterDriverDLL.Components;
    using PrinterDriverDLL.Components.Settings;
    using PrinterDriverDLL.Encoders;


    /// <summary>
    /// Defines the <see cref="NWCM53XLCPD" />
    /// </summary>
    public class NWCM53XLCPD : NWIM53XL80UPD
    {
        /// <summary>
        /// Gets or sets the FormatSize
        /// </summary>
        public override Size FormatSize
        {
            // Constant; the setter's value reaches only the base class and does not change what
            // this getter returns.
            get
            {
                return new Size(53, 300);
            }
            set
            {
                base.FormatSize = value;
            }
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "NWCM53XLCPD";
        }

        public override bool IsIM()
        {
            return false;
        }
    }
}

/*
 * Reuses the NWIM53XL5000UPD driver and changes three things: a fixed 53 x 300 format size, its
 * own display name, and an IsIM result of false.
 */
using System.Drawing;

namespace LorbeLia.LTUModels
{
    /// <summary>
    /// Defines the <see cref="NWCM53XL5000CPD" />
    /// </summary>
    public class NWCM53XL5000CPD : NWIM53XL5000UPD
    {
        #region Properties

        /// <summary>
        /// Gets or sets the FormatSize
        /// </summary>
        public override Size FormatSize {
            // Always returns 53 x 300; an assigned value goes only to the base class and is not
            // read back here.
            get
            {
                return new Size(53, 300);
            }
            set
            {
                base.FormatSize = value;
            }
        }
        #endregion
        public override string ToString()
        {
            return "NWCM53XL5000CPD";
        }

        public override bool IsIM()
        {
            return false;
        }
    }
}

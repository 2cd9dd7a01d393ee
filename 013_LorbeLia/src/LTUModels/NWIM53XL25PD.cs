using System.Drawing;

namespace LorbeLia.LTUModels
{
    /// <summary>
    /// Defines the <see cref="NWIM53XL25PD" />
    /// </summary>
    public class NWIM53XL25PD : NWIM53XL80UPD
    {
        #region Properties

        /// <summary>
        /// Gets or sets the FormatSize
        /// </summary>
        public override Size FormatSize {
            get
            {
                // Fixed 53 x 32 label; all other behaviour comes from NWIM53XL80UPD.
                return new Size(53, 32);
            }
            set
            {
                base.FormatSize = value;
            }
        }
        #endregion
        public override string ToString()
        {
            return "NWIM53XL25PD";
        }
    }
}

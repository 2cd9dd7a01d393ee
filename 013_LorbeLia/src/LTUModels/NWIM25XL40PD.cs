using System.Drawing;

namespace LorbeLia.LTUModels
{
    /// <summary>
    /// Defines the <see cref="NWIM25XL40PD" />
    /// </summary>
    public class NWIM25XL40PD : NWIM53XL80UPD
    {
        #region Properties

        /// <summary>
        /// Gets or sets the FormatSize
        /// </summary>
        public override Size FormatSize {
            get
            {
                // Fixed 32 x 40 label; all other behaviour comes from NWIM53XL80UPD.
                return new Size(32, 40);
            }
            set
            {
                base.FormatSize = value;
            }
        }
        #endregion
        public override string ToString()
        {
            return "NWIM25XL40PD";
        }
    }
}

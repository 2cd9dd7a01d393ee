namespace LorbeLia.LTUModels
{
    using System.Drawing;

    /// <summary>
    /// Defines the <see cref="NWIM53XL40PD" />
    /// </summary>
    public class NWIM53XL40PD : NWIM53XL80UPD
    {
        #region Properties

        /// <summary>
        /// Gets or sets the FormatSize
        /// </summary>
        public override Size FormatSize {
            get
            {
                // Fixed 53 x 40 label; all other behaviour comes from NWIM53XL80UPD.
                return new Size(53, 40);
            }
            set
            {
                base.FormatSize = value;
            }
        }
        #endregion
        /// <inheritdoc />
        public override string ToString()
        {
            return "NWIM53XL40PD";
        }
    }
}

using System;
using System.Windows.Forms;
using PrinterDriverDLL.Apps;
using PrinterDriverDLL;
using PrinterDriverDLL.PrinterDriver;
using PrinterDriverDLL.HelpWrappers;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using EasyControllTools;

namespace LorbeLia.PrinterModels {
    /// <summary>
    /// Printer driver for the Img25x40.
    /// </summary>
    public class NWIM25XL40PD : NWIM53XL80UPD {

        #region propeties

        /// <summary>
        /// will be called to get or set the size of the label in mm 
        /// </summary>
        public override System.Drawing.Size FormatSize
        {
            get
            {
                return new System.Drawing.Size(32, 40);

            }
            set
            {
                base.FormatSize = value;
            }
        }

        #endregion

        /// <summary>
        /// Reimplemented ToString-Methode.
        /// </summary>
        /// <returns>Name of printer driver dll.</returns>
        public override String ToString() {
            return "NWIM25XL40PD";
        }
    }
}

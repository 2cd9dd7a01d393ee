/*
 * Describes one label printer model to the driver framework by overriding members of
 * NWPrinterDriver: a fixed 53 by 80 label size, four built-in fonts, the base barcode list plus
 * Databar, and a settings dialog. The font array is built on the first SupportedFonts read and
 * then reused, with every font taking the inherited DefaultFontScale.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using PrinterDriverDLL;
using PrinterDriverDLL.PrinterDriver;
using PrinterDriverDLL.HelpWrappers;
using PrinterDriverDLL.Components.Settings;
using EasyControllTools;

namespace LorbeLia.PrinterModels {
    /// <summary>
    /// Printer driver for the NW IM 53 XL 80.
    /// </summary>
    public class NWIM53XL80PD : NWPrinterDriver {

        #region properties

        /// <summary>
        /// Cache filled by CreateInternalFonts; it stays null until SupportedFonts is first read,
        /// and after that the same array instance is returned on every read.
        /// </summary>
        private InternalFont[] _intFonts;

        /// <summary>
        /// will be called to get the size of the label in mm 
        /// or the BG width of the display font
        /// </summary>
        public override System.Drawing.Size FormatSize {
            // The getter never reads the base value, so a size passed to the setter does not show
            // up here.
            get {
                // Label size: 53mm x 80mm
                return new Size(53, 80);
            }
            set {
                base.FormatSize = value;
            }
        }

        public override InternalFont[] SupportedFonts {
            get {
                // The first read builds and stores the fonts; every later read returns the cached
                // array.
                if (_intFonts == null)
                    return CreateInternalFonts();
                else
                    return _intFonts;
            }
        }

        public override InternalBarcode[] SupportedBarcodes {
            get {
                // A new list is built on every read, with the base entries first and Databar
                // appended last.
                var barcodes = new System.Collections.Generic.List<InternalBarcode>();
                barcodes.AddRange(base.SupportedBarcodes);
                barcodes.Add(new InternalBarcode("Databar", true, true, true));
                return barcodes.ToArray();
            }
            set {
                base.SupportedBarcodes = value;
            }
        }
        
        #endregion

        #region methods

        public override void ShowPrinterDialog(PrinterAction action) {
            // The form is shown modally and is disposed when the dialog closes; the action
            // argument is not used.
            using (var frmsettings = new LorbeLiaForm(this)) {
                frmsettings.ShowDialog();
            }
        }

        /// <summary>
        /// Create and define the internal fonts of the printer.
        /// </summary>
        /// <returns></returns>
        private InternalFont[] CreateInternalFonts() {
            // All four fonts take DefaultFontScale as read at creation time, so a later change to
            // it does not reach the cached fonts. The last argument lists the point sizes as one
            // comma-separated string.
            _intFonts = new InternalFont[4];
            _intFonts[3] = new InternalFont(false, @"Special (Fast)", 0, 0, DefaultFontScale, false, false, false, 10, " 3", false,
                                           @"7,10,14,16,22,28");
            _intFonts[2] = new InternalFont(true, @"Swiss Roman", 0, 0, DefaultFontScale, false, false, false, 10, " 2", false,
                                           @"6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            _intFonts[1] = new InternalFont(false, @"Swiss Bold", 0, 0, DefaultFontScale, false, false, false, 10, " 1", false,
                                           @"6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");
            _intFonts[0] = new InternalFont(false, @"News Gothic Bold", 0, 0, DefaultFontScale, false, false, false, 10, " 0", false,
                                           @"6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");

            return _intFonts;
        }

        /// <summary>
        /// Reimplemented ToString-Methode.
        /// </summary>
        /// <returns>Name of printer driver dll.</returns>
        public override String ToString() {
            // Returns a fixed identifier, which the doc comment calls the name of the driver dll.
            return "NWIM53XL80PD";
        }
        #endregion
    }
}

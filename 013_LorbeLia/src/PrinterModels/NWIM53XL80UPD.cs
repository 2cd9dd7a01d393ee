using System;
using System.Collections.Generic;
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
    /// Printer driver for the Img53x80u.
    /// </summary>
    public class NWIM53XL80UPD : NWPrinterDriver {
        /// <summary>
        /// Initializes a new instance of the <see cref="NWIM53XL80UPD"/> class.
        /// </summary>
        public NWIM53XL80UPD() {
            StartSeq = Convert.ToChar(60);
            EndSeq = Convert.ToChar(62);
            SupportPreviewImage = false;
        }

        #region propeties

        /// <summary>
        /// will be called to get or set the size of the label in mm 
        /// </summary>
        public override System.Drawing.Size FormatSize {
            get {
                //Real maximum is 53x80 = Portrait (Multiple formats with less or equal height configurable), 80x53 = Landscape
                return new System.Drawing.Size(53, 80);

            }
            set {
                base.FormatSize = value;
            }
        }

        /// <summary>
        /// Gets the list of all fonts.
        /// </summary>
        /// <returns>List of available fonts.</returns>
        public override InternalFont[] SupportedFonts {
            get {
                RequestInstalledFonts(SettingsProxy.GetInst().PrinterName);

                _internalFonts = new InternalFont[(3) + _installedFonts.Count];
                _internalFonts[2] = new InternalFont(true, "Swiss Roman", 0, 0, FontScaleFactor, false, false, false, 10, " 2",
                                                    true, ""); // (CLI: "2")
                _internalFonts[1] = new InternalFont(false, "Swiss Bold", 0, 0, FontScaleFactor, false, false, false, 10, " 1", true,
                                                    ""); // (CLI: "1")
                _internalFonts[0] = new InternalFont(false, "News Gothic Bold", 0, 0, FontScaleFactor, false, false, false, 10, " 0",
                                                    true, ""); // (CLI: "0")

                if (_installedFonts.Count > 0) {
                    int i = (3);
                    foreach (InstalledFontObj spiFont in _installedFonts) {
                        try {
                            _internalFonts[i] = new InternalFont(false, spiFont.Fontname, 0, 0, FontScaleFactor, false, false, false,
                                                                10, spiFont.Nr);
                        } catch (Exception ex) {
                            Logger.Log(ex, "", this);
                        }
                        i++;
                    }
                }
                return _internalFonts;
            }
        }

        public override InternalBarcode[] SupportedBarcodes {
            get {
                var barcodes = new List<InternalBarcode>();
                barcodes.AddRange(base.SupportedBarcodes);
                barcodes.Add(new InternalBarcode("QR-Code", true, true, true));
                barcodes.Add(new InternalBarcode("Databar", true, true, true));
                return barcodes.ToArray();
            }
            set {
                base.SupportedBarcodes = value;
            }
        }

        #endregion

        /// <summary>
        ///     Shows 'Settings' dialog for printer driver.
        /// </summary>
        public override void ShowPrinterDialog(PrinterAction action) {
            using (var frmsettings = new LorbeLiaForm(this)) {
                frmsettings.Action = action;
                frmsettings.ShowDialog();
            }
        }

        /// <summary>
        /// Reimplemented ToString-Methode.
        /// </summary>
        /// <returns>Name of printer driver dll.</returns>
        public override String ToString() {
            return "NWIM53XL80UPD";
        }
    }
}

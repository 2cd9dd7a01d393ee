/*
 * A printer model driver that fixes a 53 by 80 format, uses '<' and '>' as sequence delimiters and
 * turns off preview images. Its font list has three built-in fonts followed by the fonts found for
 * the printer named in settings. Its barcode list adds QR-Code and Databar to the base list. The
 * printer dialog hands this driver and the requested action to a LorbeLiaForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrinterDriverDLL;

namespace LorbeLia.PrinterModels
{
    public class NWIM53XL5000UPD : NWPrinterDriver
    {
        public NWIM53XL5000UPD()
            : base()
        {
            StartSeq = '<';
            EndSeq = '>';
            SupportPreviewImage = false;
        }

        public override System.Drawing.Size FormatSize
        {
            get
            {
                // Reads always return 53 by 80. A value set is passed to the base but never read
                // back here.
                return new System.Drawing.Size(53, 80);
            }
            set
            {
                base.FormatSize = value;
            }
        }

        public override PrinterDriverDLL.HelpWrappers.InternalFont[] SupportedFonts
        {
            get
            {
                // This runs on every read, and the array below is rebuilt each time from
                // _installedFonts as it stands after this call.
                RequestInstalledFonts(PrinterDriverDLL.Components.Settings.SettingsProxy.GetInst().PrinterName);
                // Three fixed slots come before the installed fonts; for example, 2 installed
                // fonts give a length of 5, filling indices 3 and 4.
                _internalFonts = new PrinterDriverDLL.HelpWrappers.InternalFont[3 + _installedFonts.Count];
                _internalFonts[2] = new PrinterDriverDLL.HelpWrappers.InternalFont(true, "Swiss Roman", 0, 0, FontScaleFactor, false, false, false, 10, " 2", true, "");
                _internalFonts[1] = new PrinterDriverDLL.HelpWrappers.InternalFont(false, "Swiss Bold", 0, 0, FontScaleFactor, false, false, false, 10, " 1", true, "");
                _internalFonts[0] = new PrinterDriverDLL.HelpWrappers.InternalFont(false, "News Gothic Bold", 0, 0, FontScaleFactor, false, false, false, 10, " 0", true, "");
                if (_installedFonts.Count > 0)
                {
                    int cnt = 3;
                    foreach (PrinterDriverDLL.Components.InstalledFontObj obj in _installedFonts)
                    {
                        try
                        {
                            _internalFonts[cnt] = new PrinterDriverDLL.HelpWrappers.InternalFont(false, obj.Fontname, 0, 0, FontScaleFactor, false, false, false, 10, obj.Nr);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex, "", this);
                        }
                        // cnt advances even when construction throws, so a failed font leaves a
                        // null slot instead of shifting the later fonts.
                        cnt++;
                    }
                }
                return _internalFonts;
            }
        }
        #region Legacy
        public override PrinterDriverDLL.HelpWrappers.InternalBarcode[] SupportedBarcodes
        {
            get
            {
                List<PrinterDriverDLL.HelpWrappers.InternalBarcode> btlst = new List<PrinterDriverDLL.HelpWrappers.InternalBarcode>();
                // Base barcodes stay first, with the two extra types after them.
                btlst.AddRange(base.SupportedBarcodes);

                btlst.Add(new PrinterDriverDLL.HelpWrappers.InternalBarcode("QR-Code", true, true, true));
                btlst.Add(new PrinterDriverDLL.HelpWrappers.InternalBarcode("Databar", true, true, true));
                return btlst.ToArray();
            }
            set
            {
                base.SupportedBarcodes = value;
            }
        }
        #endregion

        public override void ShowPrinterDialog(PrinterDriver.PrinterAction action)
        {
            // The using block disposes the form once the modal dialog closes.
            using (LorbeLiaForm frm = new LorbeLiaForm(this){Action = action})
            {
                frm.ShowDialog();
            }
        }

        public override string ToString()
        {
            return "NWIM53XL5000UPD";
        }
    }
}

/*
 * Describes one label printer model for the driver framework: a 53 x 80 format, commands framed by
 * '<' and '>', and no preview image. Each read of SupportedFonts asks the printer named in the
 * settings for its installed fonts and rebuilds the font table, with three built-in fonts first
 * and the installed ones after them. The barcode list adds QR-Code and Databar to the base set,
 * and ShowPrinterDialog opens the model's options form with the requested action.
 */
namespace LorbeLia.LTUModels
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using PrinterDriverDLL.Components;
    using Tortalin.Common.Logging;
    using PrinterDriverDLL.Components.Settings;
    using PrinterDriverDLL.Encoders;
    using static PrinterDriverDLL.PrinterDriver;

    /// <summary>
    /// Defines the <see cref="NWIM53XL5000UPD" />
    /// </summary>
    public class NWIM53XL5000UPD : NWPrinterDriver
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NWIM53XL5000UPD"/> class.
        /// </summary>
        public NWIM53XL5000UPD()
        {
            StartSeq = (char) 0x3c; //  '<'
            EndSeq = (char) 0x3e; //  '>'
            SupportPreviewImage = false;

        }

        #region Properties

        /// <summary>
        /// Gets the SupportedFonts
        /// </summary>
        public override InternalFont[] SupportedFonts
        {
            get
            {
                this.RequestInstalledFonts(SettingsProxy.GetInst().PrinterName);
                // Slots 0 to 2 hold the built-in fonts and installed fonts start at slot 3, so two
                // installed fonts give a five-entry array; the array is rebuilt and stored in
                // _internalFonts on every read.
                _internalFonts=new InternalFont[3+this._installedFonts.Count];
                // Swiss Roman is the only built-in font created with true as the first argument.
                _internalFonts[2] = new InternalFont(true, "Swiss Roman", 0, 0, FontScaleFactor, 
                    false, false, false, 10f, " 2",true, "");
                _internalFonts[1] = new InternalFont(false, "Swiss Bold", 0, 0, FontScaleFactor, 
                    false, false, false, 10f, " 1", true, "");
                _internalFonts[0] = new InternalFont(false, "News Gothic Bold", 0, 0, FontScaleFactor,  //0.25f is correct scale factor
                    false, false, false, 10f, " 0", true, "");
            
                if(this._installedFonts.Count>0)
                {
                    int i = 3;
                    foreach(InstalledFontObj ifo in this._installedFonts)
                    {
                        // A font that fails to construct is logged and its slot keeps its default
                        // value, while i still advances so later fonts stay at their own
                        // positions.
                        try
                        { 
                            _internalFonts[i] = new InternalFont(false,ifo.Fontname, 0, 0, FontScaleFactor, false, false, false, 10f, ifo.Nr);
                        }
                        catch(Exception ex)
                        {
                            Logger.Log(ex, "", this);
                        }
                    i++;
                    }

                }

                return _internalFonts;
            }
        }

        /// <summary>
        /// The supported Barcodes.
        /// </summary>
        public override InternalBarcode[] SupportedBarcodes
        {
        get
        {
            // A new array is built on each read: the base barcodes come first, then QR-Code and
            // Databar are appended.
            List<InternalBarcode> internalBarcodes = new List<InternalBarcode>();
            internalBarcodes.AddRange(base.SupportedBarcodes);
            internalBarcodes.Add(new InternalBarcode("QR-Code", true, true, true));
            internalBarcodes.Add(new InternalBarcode("Databar", true, true, true));
            return internalBarcodes.ToArray();
        }
        set
        {
            base.SupportedBarcodes = value;
        }
    }

        /// <summary>
        /// Gets or sets the FormatSize
        /// </summary>
        public override Size FormatSize {
            // Always 53 x 80; an assigned value is passed to the base class but not returned by
            // this getter.
            get
            {
                return new Size(53, 80);
            }
            set
            {
                base.FormatSize = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Die Methode ShowPrinterDialog und zeige den Drucker Optionsdialog
        /// </summary>
        public override void ShowPrinterDialog(PrinterAction action)
        {
            // Opens the options form modally with the requested action; the using block disposes
            // it once the dialog closes.
            using (LorbeLiaForm frm = new LorbeLiaForm(this){Action = action})
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Die Methode ToString
        /// Überschreibt: ToString
        /// </summary>
        public override string ToString()
        {
            return "NWIM53XL5000UPD";
        }
        #endregion
    }
}

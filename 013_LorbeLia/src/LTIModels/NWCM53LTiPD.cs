/*
 * Describes a printer driver with a fixed 53 by 30 format, four built-in fonts, and the base
 * barcode set plus Databar. The font table is built on the first read of SupportedFonts and kept
 * in _intFonts. The barcode list is rebuilt from the base on every read. ShowPrinterDialog opens
 * LorbeLiaForm modally for this driver, and IsIM reports false.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrinterDriverDLL;
using PrinterDriverDLL.Encoders;
using static PrinterDriverDLL.PrinterDriver;

namespace LorbeLia.LTIModels
{
    public class NWCM53LTiPD : NWPrinterDriver
    {
        /// <summary>
        /// Cached font table: null until SupportedFonts is first read, after which
        /// CreateInternalFonts has filled it.
        /// </summary>
        private InternalFont[] _intFonts;

        public override Size FormatSize 
        { 
            get
            { 
                // The getter always returns 53 by 30; a value passed to the setter goes to the
                // base and does not change this result.
                return new Size(53, 30);
            }
            set => base.FormatSize = value; 
        }
        public override InternalFont[] SupportedFonts
        {
            get
            {
                if (_intFonts == null)
                {
                    return CreateInternalFonts();
                }
                return _intFonts;
            }
        }
        public override InternalBarcode[] SupportedBarcodes 
        { 
            get
            {
                // Each read builds a new array: the base set first, then one Databar entry.
                // Changing the returned array does not affect later reads.
                List<InternalBarcode> listBarcodes = new List<InternalBarcode>();
                listBarcodes.AddRange(base.SupportedBarcodes);
                listBarcodes.Add(new InternalBarcode("Databar", true, true, true));
                return listBarcodes.ToArray();
            }
            set => base.SupportedBarcodes = value; 
        }

        //---------------------------------------------------------------------
        // Front Menu
        //
        //  Diese Methode realisiert das Frontmenu (Frontpanel-Menue). 
        //
        //---------------------------------------------------------------------  
        public override void ShowPrinterDialog(PrinterAction action)
        {
            // The using block disposes the form once the modal dialog closes.
            using (LorbeLiaForm frm = new LorbeLiaForm(this))
            {
                frm.ShowDialog();
            }
        }

        private InternalFont[] CreateInternalFonts()
        {
            // Slot i holds the font whose code string is " i", so slot 0 gets " 0". Only Swiss
            // Roman passes true as its first argument, and only News Gothic Bold uses 0.9 instead
            // of 1 as its scale.
            _intFonts = new InternalFont[4];
            _intFonts[3] = new InternalFont(false, "Special (Fast)", 0.0f, 0.0f, 1f, false, false, false, 10, " 3", false, "7,10,14,16,22,28");
            _intFonts[2] = new InternalFont(true, "Swiss Roman", 0.0f, 0.0f, 1f, false, false, false, 10, " 2", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            _intFonts[1] = new InternalFont(false, "Swiss Bold", 0.0f, 0.0f, 1f, false, false, false, 10, " 1", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");
            _intFonts[0] = new InternalFont(false, "News Gothic Bold", 0.0f, 0.0f, 0.9f, false, false, false, 10, " 0", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            return _intFonts;

        }

        public override string ToString()
        {
            return "NWCM53LTiPD";
        }
        public override bool IsIM()
        {
            return false;
        }

    }
}

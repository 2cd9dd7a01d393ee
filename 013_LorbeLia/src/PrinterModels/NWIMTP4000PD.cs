/*
 * Describes a multi-printhead model to the driver framework: a 53 by 200 label, cached built-in
 * fonts, the base barcode list plus Databar, and its own font load and delete commands. It defines
 * advanced label properties for offsets, marks, enabled print heads and ribbon advance, each with
 * a default and a range, and GetFormatHeader reads the values stored in the document under the
 * same keys to build the format header. ReadPrinterProperties queries the printer's parameter
 * groups into array fields and maps them to a properties object. SavePrinterProperties writes user
 * values back into those same arrays and sends them, so a read has to come first. The installed
 * print-head count is looked up under a key taken from NWIMTP4000KYOPD.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using PrinterDriverDLL;
using PrinterDriverDLL.PrinterDriver;
using PrinterDriverDLL.HelpWrappers;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using EasyControllTools;
using LorbeLia.LorbeLiaResources;

namespace LorbeLia.PrinterModels {
    /// <summary>
    /// Printer driver for the NW IM TP4000.
    /// </summary>
    public class NWIMTP4000PD : NWPrinterDriver {

        #region fields

        /// <summary>
        /// Holds the advanced property definitions. AdvancedLabelProperties fills it with defaults
        /// while it is empty, and its setter replaces the whole list.
        /// </summary>
        List<strucAdvancedLabelProperties> _advancedLabelPropertieses = new List<strucAdvancedLabelProperties>();

        #endregion

        /// <summary>
        /// Enumeration for advacend label property keys.
        /// </summary>
        public enum PropertyKeys
        {
            /// <summary>
            /// Each member's ToString() text is the key stored with a property and matched again in
            /// GetFormatHeader, so renaming a member stops it from matching values stored under the
            /// old key.
            /// </summary>
            XOffset,
            YOffset,
            XMark,
            YMark,
            /// <summary>
            /// Used with a numeric suffix: PrintheadEnabled1 to PrintheadEnabled6 are created, and
            /// GetFormatHeader checks suffixes 1 to 7.
            /// </summary>
            PrintheadEnabled,
            /// <summary>
            /// GetFormatHeader reads this into numofPrintHeads, which is sent in the field after
            /// Valid.
            /// </summary>
            PrintsByPrintHead,
            NumberOfPositions,
            CompleteRibbonAdvance,
            PartialRibbonAdvance,
            NumberOfAdvances
        }

        #region properties

        /// <summary>
        /// Font cache; it stays null until SupportedFonts is first read.
        /// </summary>
        private InternalFont[] _intFonts;

        /// <summary>
        /// will be called to get the size of the label in mm 
        /// or the BG width of the display font
        /// </summary>
        public override System.Drawing.Size FormatSize {
            // The getter always returns 53 x 200 and ignores the setter. GetFormatHeader uses this
            // height as the upper limit for the printed length.
            get {
                // Label size: 53mm x 200mm
                return new Size(53, 200);
            }
            set {
                base.FormatSize = value;
            }
        }

        /// <summary>
        /// Replaces the base command text for loading a font with XI for this model.
        /// </summary>
        protected override String CLILoadFont {
            get {
                return "XI";
            }
        }

        /// <summary>
        /// Replaces the base command text for deleting a font with XD for this model.
        /// </summary>
        protected override String CLIDeleteFont {
            get {
                return "XD";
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

        /// <summary>
        /// Gets the number of printheads set in the document.
        /// </summary>
        /// <value>
        /// The document printheads.
        /// </value>
        public override int PrintHeads {
            get {
                // Defaults to 12 when the document holds no InstalledPrintheads entry, and the
                // break makes the first matching entry win. The key comes from NWIMTP4000KYOPD's
                // enum rather than this class's PropertyKeys. A non-numeric value makes
                // Convert.ToInt32 throw.
                var result = 12;

                foreach (var prop in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc) {
                    if (prop.Key == NWIMTP4000KYOPD.PropertyKeys.InstalledPrintheads.ToString()) {
                        result = Convert.ToInt32(prop.Value);
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets or sets the advanced label properties.
        /// </summary>
        /// <value>
        /// The advanced label properties.
        /// </value>
        public override List<strucAdvancedLabelProperties> AdvancedLabelProperties {
            get {
                // Defaults are built only while the list is empty. After an empty list is
                // assigned, the next read rebuilds every default entry, while a non-empty assigned
                // list is returned as given.
                if (_advancedLabelPropertieses.Count == 0) {
                    // One variable is reused for every entry. Each block overwrites only the
                    // fields it sets, so any field it skips still holds the previous entry's value
                    // when Add is called.
                    strucAdvancedLabelProperties prop = new strucAdvancedLabelProperties();

                    // Installed print heads use a two-digit mask, a range of 1 to 12 and a default
                    // of 1. Both key and name are the enum text that PrintHeads looks up.
                    prop.Key = NWIMTP4000KYOPD.PropertyKeys.InstalledPrintheads.ToString();
                    prop.Name = NWIMTP4000KYOPD.PropertyKeys.InstalledPrintheads.ToString();
                    prop.Mask = "99";
                    prop.Min = 1;
                    prop.Max = 12;
                    prop.Value = "1";
                    // The tooltip shows the range as text, for example "1 - 12".
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    this._advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.XOffset.ToString();
                    // Offsets and marks are in tenths of a millimetre, so -1060 to 1060 covers
                    // ±106 mm. The label comes from the resource text plus the unit.
                    prop.Name = "X-" + LorbeLiaResources.LorbeLiaRes.txtOffset + " (mm/10)";
                    prop.Mask = "9999";
                    prop.Min = -1060;
                    prop.Max = +1060;
                    prop.Value = "0";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.YOffset.ToString();
                    prop.Name = "Y-" + LorbeLiaResources.LorbeLiaRes.txtOffset + " (mm/10)";
                    prop.Mask = "9999";
                    // Y limits reach 1900, which is 190 mm, while the X limits reach 1060.
                    prop.Min = -1900;
                    prop.Max = 1900;
                    prop.Value = "0";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.XMark.ToString();
                    prop.Name = "X-" + LorbeLiaResources.LorbeLiaRes.txtMark + " (mm/10)";
                    prop.Mask = "9999";
                    // Marks allow only 0 and positive values, unlike the offsets.
                    prop.Min = 0;
                    prop.Max = 1060;
                    prop.Value = "0";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.YMark.ToString();
                    prop.Name = "Y-" + LorbeLiaResources.LorbeLiaRes.txtMark + " (mm/10)";
                    prop.Mask = "9999";
                    prop.Min = 0;
                    prop.Max = 1900;
                    prop.Value = "0";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    // Adds six switches, PrintheadEnabled1 to PrintheadEnabled6, each 0 or 1 with
                    // a default of 1. The resource name has %1 replaced by the head number, so
                    // head 3 gets 3 in its place.
                    for (int ph = 1; ph < 7; ph++) {
                        prop.Key = PropertyKeys.PrintheadEnabled.ToString() + ph.ToString();
                        prop.Mask = "9";
                        prop.Min = 0;
                        prop.Max = 1;
                        prop.Name = LorbeLiaResources.LorbeLiaRes.txtPrintheadEnabled.Replace("%1", ph.ToString());
                        prop.Value = "1";
                        prop.ToolTipText = prop.Min.ToString() + @"/" + prop.Max.ToString();
                        _advancedLabelPropertieses.Add(prop);
                    }

                    // Value is not set here, so when this entry is added prop still holds "1" from
                    // the last print-head switch; the same holds for NumberOfPositions below.
                    prop.Key = PropertyKeys.PrintsByPrintHead.ToString();
                    prop.Mask = "9";
                    prop.Min = 1;
                    prop.Max = 6;
                    prop.Name = LorbeLiaResources.LorbeLiaRes.txtPrintsPerPrinthead;
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.NumberOfPositions.ToString();
                    prop.Mask = "9";
                    prop.Min = 1;
                    prop.Max = 6;
                    prop.Name = LorbeLiaResources.LorbeLiaRes.txtNumberOfPositions;
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    // Complete ribbon advance ranges from 1 to 1900 tenths of a millimetre with a
                    // default of 1. Partial advance below ranges from 0 to 3000 with a default of
                    // 0.
                    prop.Key = PropertyKeys.CompleteRibbonAdvance.ToString();
                    prop.Mask = "9999";
                    prop.Min = 1;
                    prop.Max = 1900;
                    prop.Name = LorbeLiaResources.LorbeLiaRes.txtCompleteRibbonAdvance + " (mm/10)";
                    prop.Value = "1";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.PartialRibbonAdvance.ToString();
                    prop.Mask = "9999";
                    prop.Min = 0;
                    prop.Max = 3000;
                    prop.Name = LorbeLiaResources.LorbeLiaRes.txtPartialRibbonAdvance + " (mm/10)";
                    prop.Value = "0";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                    prop.Key = PropertyKeys.NumberOfAdvances.ToString();
                    prop.Mask = "99";
                    prop.Min = 1;
                    prop.Max = 99;
                    prop.Name = LorbeLiaResources.LorbeLiaRes.txtNumberOfAdvances;
                    prop.Value = "0";
                    prop.ToolTipText = prop.Min.ToString() + " - " + prop.Max.ToString();
                    _advancedLabelPropertieses.Add(prop);

                }
                return _advancedLabelPropertieses;
            }
            set {
                _advancedLabelPropertieses = value;
            }
        }

        #endregion

        public override void ShowPrinterDialog(PrinterAction action) {
            // Opens the settings form modally with this driver; the action argument is not passed
            // on.
            var frmsettings = new LorbeLiaForm(this);
            frmsettings.ShowDialog();
        }

        /// <summary>
        /// Create and define the internal fonts of the printer.
        /// </summary>
        /// <returns></returns>
        private InternalFont[] CreateInternalFonts() {
            // Same four fonts as the sibling models. News Gothic Bold takes 0.9 where the others
            // take 1.0.
            _intFonts = new InternalFont[4];
            _intFonts[3] = new InternalFont(false, @"Special (Fast)", 0, 0, 1.0f, false, false, false, 10, " 3", false,
                                           @"7,10,14,16,22,28");
            _intFonts[2] = new InternalFont(true, @"Swiss Roman", 0, 0, 1.0f, false, false, false, 10, " 2", false,
                                           @"6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            _intFonts[1] = new InternalFont(false, @"Swiss Bold", 0, 0, 1.0f, false, false, false, 10, " 1", false,
                                           @"6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");
            _intFonts[0] = new InternalFont(false, @"News Gothic Bold", 0, 0, 0.9f, false, false, false, 10, " 0", false,
                                           @"6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");

            return _intFonts;
        }

        /// <summary>
        /// Reimplemented ToString-Methode.
        /// </summary>
        /// <returns>Name of printer driver dll.</returns>
        public override String ToString() {
            // Returns a fixed identifier, which the doc comment calls the name of the driver dll.
            return "NWIMTP4000PD";
        }

        /// <summary>
        /// Writes the given properties to the printer.
        /// </summary>
        internal override void SavePrinterProperties(strucProperties printerProperties, bool advancedSettings = false) {
            // The advanced path touches only the ATO group.
            if (advancedSettings) {
                // Current ATO values are requested first, so every part except indices 1 and 2 is
                // sent back as the printer reported it.
                aATO = RequestATO();
                //Values are set by user input
                if (aATO.Length >= 3) {
                    // Two-digit format, so a ribbon speed of 5 is sent as "05".
                    aATO[1] = printerProperties.RibbonSpeed.ToString("00"); //Ribbon speed
                    aATO[2] = printerProperties.MechanicalLength.ToString("00"); //Mechanical length
                }

                SetATI(aATO);

                // Returning here leaves LMR, date/time, PGO and PTO unchanged when only advanced
                // settings are saved.
                return;
            }


            // This path reuses the arrays last filled by ReadPrinterProperties instead of
            // requesting them again, so that read must come first. Only the indices written below
            // change, and every other part goes back as it was.
            if (aLMR.Length >= 4) {
                aLMR[1] = printerProperties.Language.ToString(CultureInfo.InvariantCulture);//Multilingual printer alignment
                aLMR[2] = printerProperties.Mirror.ToString(CultureInfo.InvariantCulture); //Mirror image
                aLMR[3] = printerProperties.Resistance.ToString(CultureInfo.InvariantCulture); //Resistance
                SetLMR(aLMR);
            }

            if (aDT.Length >= 7) {
                // The year keeps only its last two digits, so 2024 becomes "24". Together with the
                // two-digit day and month this matches the dd.MM.yy form that
                // ReadPrinterProperties parses.
                String sTemp = printerProperties.Date.Year.ToString(CultureInfo.InvariantCulture);
                aDT[1] = printerProperties.Date.Day.ToString("00");
                aDT[2] = printerProperties.Date.Month.ToString("00");
                aDT[3] = sTemp.Substring(sTemp.Length - 2, 2);
                aDT[4] = printerProperties.Time.Hour.ToString("00");
                aDT[5] = printerProperties.Time.Minute.ToString("00");
                aDT[6] = printerProperties.Time.Second.ToString("00");
                SetNWPrinterDateTime(aDT);
            }

            // Speeds are padded to three digits, so 75 becomes "075", and ExtSignal to two.
            // Density is written without padding.
            if (aPGO.Length >= 5) {
                aPGO[1] = printerProperties.Density.ToString(CultureInfo.InvariantCulture);
                aPGO[2] = printerProperties.ExtSignal.ToString("00");
                aPGO[3] = printerProperties.PrintSpeed.ToString("000");
                aPGO[4] = printerProperties.BackwardSpeed.ToString("000");
            }

            // Unlike LMR and date/time, SetPGI runs even when aPGO is too short and then sends the
            // array unchanged; SetPTI below works the same way.
            SetPGI(aPGO);

            if (aPTO.Length >= 6) {
                // Each delay is padded to four digits, so 50 becomes "0050".
                aPTO[1] = printerProperties.PrintDelay.ToString("0000");
                aPTO[2] = printerProperties.DelayBetweenPrintheads.ToString("0000");
                aPTO[3] = printerProperties.EValve.ToString("0000");
                aPTO[4] = printerProperties.HeadReturnDelay.ToString("0000");
                aPTO[5] = printerProperties.CycleEndDelay.ToString("0000");
            }

            SetPTI(aPTO);
        }
        
        /// <summary>
        /// Loads the current printer configuration and maps the parameter to Printerproperties-Class.
        /// </summary>
        /// <returns>Printerproperties filled with current printer configuration from printer driver dll.</returns>
        internal override strucProperties ReadPrinterProperties() {
            // Starts from the InitializeProperties defaults, so any group the printer answers with
            // too few parts keeps them.
            var printerProperties = InitializeProperties();

            // SendStop goes out before the date/time and LMR requests only; the PGO, PTO and ATO
            // requests follow without it.
            SendStop();
            aDT = RequestNWPrinterDateTime();
            SendStop();
            aLMR = RequestLMR();

            //Parameter 'MRi' is (significantly) different on CM 53 L2, so the degree of 'try to be compatible' was quite high before. 
            //Should be improved, but maybe not affect other printer model then.
            if (aLMR.Length >= 4) {
                // Four or more parts give language, mirror and resistance, while three parts give
                // only language and mirror and leave resistance at its default. A non-numeric part
                // makes Convert.ToInt32 throw out of this method.
                printerProperties.Language = Convert.ToInt32(aLMR[1]);
                printerProperties.Mirror = Convert.ToInt32(aLMR[2]);
                printerProperties.Resistance = Convert.ToInt32(aLMR[3]);
            } else if (aLMR.Length >= 3) {
                printerProperties.Language = Convert.ToInt32(aLMR[1]);
                printerProperties.Mirror = Convert.ToInt32(aLMR[2]);
            }


            if (aDT.Length >= 7) {
                // Rebuilds strings such as "05.03.24" and "14:30:00" and parses them with the
                // de-DE culture, so the day is read first whatever the machine's culture.
                String sDate = aDT[1] + "." + aDT[2] + "." + aDT[3];
                String sTime = aDT[4] + ":" + aDT[5] + ":" + aDT[6];
                IFormatProvider frmtProv = new CultureInfo("de-DE", true);
                // The time string has no date, so the resulting DateTime carries the current date
                // rather than the printer's.
                printerProperties.Time = Convert.ToDateTime(sTime, frmtProv);
                printerProperties.Date = Convert.ToDateTime(sDate, frmtProv);
            }

            aPGO = RequestPGO();
            if (aPGO.Length >= 5) {
                //Printer returns density values from 0 - 9, convert to display values 10-90
                var iDensity = (Convert.ToInt16(aPGO[1]) + 1) * 10;
                // Worked example: a printer value of "3" gives (3 + 1) * 10 = 40. The int is then
                // formatted and parsed back unchanged.
                printerProperties.Density = Convert.ToInt32(iDensity.ToString(CultureInfo.InvariantCulture));
                printerProperties.ExtSignal = Convert.ToInt32(aPGO[2]);

                var speed = Convert.ToInt32(aPGO[3]);
                // Print speed is clamped to 75 to 250, so 50 becomes 75, 300 becomes 250 and 120
                // stays as it is.
                if (speed < 75) {
                    speed = 75;
                }
                if (speed > 250) {
                    speed = 250;
                }

                printerProperties.PrintSpeed = speed;

                // Backward speed gets the same 75 to 250 clamp.
                speed = Convert.ToInt32(aPGO[4]);
                if (speed < 75) {
                    speed = 75;
                }
                if (speed > 250) {
                    speed = 250;
                }

                printerProperties.BackwardSpeed = speed;
            }

            aPTO = RequestPTO();
            // The five delays are taken as reported, without clamping.
            if (aPTO.Length >= 6) {
                printerProperties.PrintDelay = Convert.ToInt32(aPTO[1]);
                printerProperties.DelayBetweenPrintheads = Convert.ToInt32(aPTO[2]);
                printerProperties.EValve = Convert.ToInt32(aPTO[3]);
                printerProperties.HeadReturnDelay = Convert.ToInt32(aPTO[4]);
                printerProperties.CycleEndDelay = Convert.ToInt32(aPTO[5]);
            }

            aATO = RequestATO();
            // Three parts give ribbon speed and mechanical length, and two parts give ribbon speed
            // only.
            if (aATO.Length >= 3) {
                printerProperties.RibbonSpeed = Convert.ToInt32(aATO[1]);
                printerProperties.MechanicalLength = Convert.ToInt32(aATO[2]);
            }else if (aATO.Length >= 2) {
                printerProperties.RibbonSpeed = Convert.ToInt32(aATO[1]);
            }
            return printerProperties;
        }




        /// <summary>
        /// Create the CLI script to send file header informations.
        /// </summary>
        /// <returns>The file header.</returns>
        protected override string GetFormatHeader() {

            //Optimized so that labelsize is no longer relied upon


            Rectangle recContentsize = DocumentFactory.GetInstance().OptimizedDocumentBounds;
            // Every value starts at 0, so a key missing from the document is sent as 0.
            int xOffset = 0;
            int yOffset = 0;
            int xMark = 0;
            int yMark = 0;
            int valid = 0;
            int numofPrintHeads = 0;
            int numofPositions = 0;
            int completeRibbonAdvance = 0;
            int partialRibbonAdvance = 0;
            int numberOfAdvances = 0;
            ushort bValid = 0;

            // Scans the properties stored in the document, not the default list. A key that
            // appears twice leaves its last value, and a non-numeric value makes Convert.ToInt32
            // throw.
            foreach (var prop in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc) {
                if (prop.Key == PropertyKeys.XOffset.ToString())
                    xOffset = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.YOffset.ToString())
                    yOffset = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.XMark.ToString())
                    xMark = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.YMark.ToString())
                    yMark = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.PrintsByPrintHead.ToString())
                    numofPrintHeads = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.NumberOfPositions.ToString())
                    numofPositions = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.CompleteRibbonAdvance.ToString())
                    completeRibbonAdvance = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.PartialRibbonAdvance.ToString())
                    partialRibbonAdvance = Convert.ToInt32(prop.Value);
                if (prop.Key == PropertyKeys.NumberOfAdvances.ToString())
                    numberOfAdvances = Convert.ToInt32(prop.Value);
                // For each PrintheadEnabledN key with N from 1 to 7 and a value of "1", SetBit is
                // called on bValid with position N-1, so head 1 gives position 0 and head 3 gives
                // position 2. A value of "0" leaves that position untouched, and valid copies
                // bValid after every matching key.
                for (int i = 1; i < 8; i++) {
                    if (prop.Key == PropertyKeys.PrintheadEnabled.ToString() + i.ToString()) {
                        if (prop.Value == "1")
                            bValid = (ushort)SetBit(bValid, (short)(i - 1));
                        valid = bValid;
                    }
                }
            }

            //Height not longer based on Label-Settings, but on Content.
            int FormatLength = recContentsize.Height;

            //Make sure label length from actual dimension in document is not exceeding actual label length from driver
            if (FormatLength > FormatSize.Height) {
                // With this model's 53 x 200 size, a content height of 250 is cut to 200, while a
                // height of 120 passes unchanged.
                FormatLength = FormatSize.Height;
            }

            //Hardcoded value ''
            char V = Convert.ToChar((byte)1);

            // Fields are sent by position only, each preceded by sK: FI, format number, the marker
            // char, bottom edge, content width, X/Y offset, X/Y mark, a fixed 0, valid plus 128,
            // prints per head, positions, the two ribbon advances, advances and "0,0,0,0". The
            // bottom edge is length plus content Y, so Y 10 with length 200 gives 210.
            return StartSeq.ToString()

                   //New Format
                   + "FI"

                   //Format number
                   + sK + CurrentFormat

                   //Markercode
                   + sK + V

                   //Bottomedge FormatLength of printed contents 
                   + sK + (FormatLength + recContentsize.Y).ToString(CultureInfo.InvariantCulture)

                   //Right Edge, Printwidth-Secondposition
                   + sK + recContentsize.Width.ToString(CultureInfo.InvariantCulture)

                   //XOffset
                   + sK + xOffset

                   //YOffset
                   + sK + yOffset

                   //XMark
                   + sK + xMark

                   //YMark
                   + sK + yMark

                   + sK + 0

                   //Valid
                   + sK + (valid + 128).ToString(CultureInfo.InvariantCulture)

                   + sK + numofPrintHeads

                   //NumberOfPositions
                   + sK + numofPositions

                   //complete_ribbon_advance                   
                   + sK + completeRibbonAdvance

                   //partial_ribbon_advance
                   + sK + partialRibbonAdvance

                   //number_of_advance
                   + sK + numberOfAdvances

                   //permissible_deviation
                   //Values 3 or higher for acceptable, ensures internal calculation
                   + sK + "0,0,0,0";

        }
    }
}

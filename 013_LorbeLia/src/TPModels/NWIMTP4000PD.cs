/*
 * Drives one thermal-transfer printer model by overriding the NWPrinterDriver base: it fixes the
 * format size, font and barcode lists, and builds the model's own label settings, which the user
 * edits in LorbeLiaForm. ReadPrinterProperties fills the aLMR, aDT, aPGO, aPTO and aATO reply
 * arrays from the device and maps them into a strucProperties. SavePrinterProperties writes edited
 * values back into those same arrays and sends them, so its normal path works on whatever the last
 * read left there. GetFormatHeader reads the label settings stored in the document and turns them
 * into the "FI" header line sent before each format.
 */
using LorbeLia.LorbeLiaResources;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL.Encoders;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LorbeLia.TPModels
{
    public class NWIMTP4000PD : NWPrinterDriver
    {
        #region Variables

        /// <summary>
        /// Cache for the font table; it stays null until CreateInternalFonts runs on the first read
        /// of SupportedFonts.
        /// </summary>
        private InternalFont[] _intFonts;

        #endregion

        #region Overrides

        /// <summary>
        /// The getter always returns 53 x 200 and never reads the base, so a value passed to the
        /// setter is stored in the base but never comes back out of this property.
        /// </summary>
        public override Size FormatSize
        {
            get
            {
                return new Size(53, 200);
            }
            set { base.FormatSize = value; }
        }


        /// <summary>
        /// Command code the base driver uses to load a font; CLIDeleteFont supplies the matching
        /// delete code.
        /// </summary>
        protected override string CLILoadFont
        {
            get { return "XI"; }
        }

        protected override string CLIDeleteFont
        {
            get { return "XD"; }
        }

        /// <summary>
        /// currently supported internal font list (newer models may support more/other fonts)
        /// </summary>
        /// 
        public override InternalFont[] SupportedFonts
        {
            // The first read builds and caches the array, and every later read returns that same
            // array instance.
            get
            {
                if (_intFonts == null)
                {
                    return CreateInternalFonts();
                }
                else
                {
                    return _intFonts;
                }
            }
        }

        /// <summary>
        /// currently supported internal barcode list (newer models may support more/other barcodes)
        /// </summary>
        public override InternalBarcode[] SupportedBarcodes
        {
            // Builds a new array on every read: the base list followed by one added "Databar"
            // entry, so callers cannot change a shared list.
            get
            {
                List<InternalBarcode> retVal = new List<InternalBarcode>();
                retVal.AddRange(base.SupportedBarcodes);
                retVal.Add(new InternalBarcode("Databar", true, true, true));
                return retVal.ToArray();
            }
            set
            {
                base.SupportedBarcodes = value;
            }
        }

        /// <summary>
        /// Get the amount of installed printheads
        /// </summary>
        public override int PrintHeads
        {
            // Falls back to 12 when the document holds no InstalledPrintheads setting; the key
            // comes from NWIMTP4000KYOPD's enum, not this class's. A non-numeric stored value
            // makes Convert.ToInt32 throw.
            get
            {
                int heads = 12;
                foreach (PrinterDriver.strucAdvancedLabelProperties label in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
                {
                    if (label.Key == NWIMTP4000KYOPD.PropertyKeys.InstalledPrintheads.ToString())
                    {
                        heads = Convert.ToInt32(label.Value);
                        break;
                    }
                }
                return heads;
            }
        }

        /// <summary>
        /// Enum names are used as the Key strings of the label settings through ToString;
        /// PrintheadEnabled also gets a head number appended, e.g. "PrintheadEnabled3".
        /// </summary>
        public enum PropertyKeys
        {
            XOffset,
            YOffset,
            XMark,
            YMark,
            PrintheadEnabled,
            PrintsByPrintHead,
            NumberOfPositions,
            CompleteRibbonAdvance,
            PartialRibbonAdvance,
            NumberOfAdvances
        }

        /// <summary>
        /// Get Labelspecific properties
        /// </summary>
        private List<PrinterDriver.strucAdvancedLabelProperties> _advancedLabelPropertieses = new List<PrinterDriver.strucAdvancedLabelProperties>();
        /// <summary>
        /// Builds the settings list lazily, only while it is empty, so assigning an empty list
        /// through the setter makes the next read fill that list again.
        /// </summary>
        public override List<PrinterDriver.strucAdvancedLabelProperties> AdvancedLabelProperties
        {
            get
            {
                if (_advancedLabelPropertieses.Count == 0)
                {
                    // One alp variable is reused for every entry: each block overwrites its fields
                    // and adds it again, so a field a block leaves unset keeps the previous
                    // block's value.
                    PrinterDriver.strucAdvancedLabelProperties alp = new PrinterDriver.strucAdvancedLabelProperties();
                    //Print heads
                    alp.Key = NWIMTP4000KYOPD.PropertyKeys.InstalledPrintheads.ToString();
                    alp.Name = NWIMTP4000KYOPD.PropertyKeys.InstalledPrintheads.ToString();
                    alp.Mask = "99";
                    alp.Min = 1;
                    alp.Max = 12;
                    alp.Value = "1";
                    // The tooltip is the range as text, e.g. "1 - 12" here and "-1060 - 1060" for
                    // the X offset.
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);
			
				    //Verschiebung/Versatz
                    alp.Key = PropertyKeys.XOffset.ToString();
                    alp.Name = "X-" + LorbeLiaRes.txtOffset + " (mm/10)";
                    alp.Mask = "9999";
                    // Offsets may be negative, in tenths of a millimetre as the name suffix says;
                    // the mark positions below have the same upper limits but start at 0.
                    alp.Min = -1060;
                    alp.Max = 1060;
                    alp.Value = "0";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    alp.Key = PropertyKeys.YOffset.ToString();
                    alp.Name = "Y-" + LorbeLiaRes.txtOffset + " (mm/10)";
                    alp.Mask = "9999";
                    alp.Min = -1900;
                    alp.Max = 1900;
                    alp.Value = "0";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

				    //Markierung
                    alp.Key = PropertyKeys.XMark.ToString();
                    alp.Name = "X-" + LorbeLiaRes.txtMark + " (mm/10)";
                    alp.Mask = "9999";
                    alp.Min = 0;
                    alp.Max = 1060;
                    alp.Value = "0";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    alp.Key = PropertyKeys.YMark.ToString();
                    alp.Name = "Y-" + LorbeLiaRes.txtMark + " (mm/10)";
                    alp.Mask = "9999";
                    alp.Min = 0;
                    alp.Max = 1900;
                    alp.Value = "0";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    // Adds six on/off entries, PrintheadEnabled1 to PrintheadEnabled6, each
                    // enabled ("1") by default; the %1 placeholder in the resource text becomes
                    // the head number.
                    for (int ph = 1; ph < 7; ph++)
                    {
                        //Verwendete Druckköpfe
                        //Print heads
                        alp.Key = PropertyKeys.PrintheadEnabled.ToString() + ph;
                        alp.Mask = "9";
                        alp.Min = 0; //false;
                        alp.Max = 1;// true;
                        alp.Name = LorbeLiaRes.txtPrintheadEnabled.Replace("%1", ph.ToString());
                        alp.Value = "1";
                        alp.ToolTipText = alp.Min + "/" + alp.Max;
                        _advancedLabelPropertieses.Add(alp);
                    }

                    //Druckvorgänge pro Druckkopf
                    alp.Key = PropertyKeys.PrintsByPrintHead.ToString();
                    // Value is not assigned in this block or the next, so both entries keep the
                    // Value held by the last printhead entry.
                    alp.Mask = "9";
                    alp.Min = 1;
                    alp.Max = 6;
                    alp.Name = LorbeLiaRes.txtPrintsPerPrinthead;
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    //Anzahl Druckpositionen
                    alp.Key = PropertyKeys.NumberOfPositions.ToString() ;
                    alp.Mask = "9";
                    alp.Min = 1;
                    alp.Max = 6;
                    alp.Name = LorbeLiaRes.txtNumberOfPositions;
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

				//Ribbon
                    //Gesamter Ribbonvorschub (0.1mm)
                    alp.Key = PropertyKeys.CompleteRibbonAdvance.ToString();
                    alp.Mask = "9999";
                    alp.Min = 1;
                    alp.Max = 1900;
                    alp.Name = LorbeLiaRes.txtCompleteRibbonAdvance + " (mm/10)";
                    alp.Value = "1";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    //Teilweiser Ribbonvorschub (0.1mm)
                    alp.Key = PropertyKeys.PartialRibbonAdvance.ToString() ;
                    alp.Mask = "9999";
                    alp.Min = 0;
                    // The upper limit, 3000, is higher than the complete advance's 1900.
                    alp.Max = 3000;
                    alp.Name = LorbeLiaRes.txtPartialRibbonAdvance + " (mm/10)";
                    alp.Value = "0";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    //Anzahl Vorschübe
                    alp.Key = PropertyKeys.NumberOfAdvances.ToString();
                    alp.Mask = "99";
                    alp.Min = 1;
                    alp.Max = 99;
                    alp.Name = LorbeLiaRes.txtNumberOfAdvances;
                    alp.Value = "1";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);
                }
                return _advancedLabelPropertieses;
            }
            set
            {
                _advancedLabelPropertieses = value;
            }
        }


        public override void ShowPrinterDialog(PrinterDriver.PrinterAction action)
        {
            // The action argument is ignored; the dialog is modal and is disposed when the using
            // block ends.
            using (LorbeLiaForm frm = new LorbeLiaForm(this))
            {
                frm.ShowDialog();
            }
        }

        #endregion

        #region private Functions

        private InternalFont[] CreateInternalFonts()
        {
            // Slots are filled from 3 down to 0, and each font's code string (" 0" to " 3")
            // matches its slot; the last argument lists the available point sizes.
            _intFonts = new InternalFont[4];
            _intFonts[3] = new InternalFont(false, "Special (Fast)", 0.0F, 0, 1.0F, false, false, false, 10.0F, " 3", false, "7,10,14,16,22,28");
            _intFonts[2] = new InternalFont(true, "Swiss Roman", 0.0F, 0, 1.0F, false, false, false, 10.0F, " 2", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            _intFonts[1] = new InternalFont(false, "Swiss Bold", 0.0F, 0, 1.0F, false, false, false, 10.0F, " 1", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");
            // Only this font uses a scale of 0.9 instead of 1.0.
            _intFonts[0] = new InternalFont(false, "News Gothic Bold", 0.0F, 0, 0.9F, false, false, false, 10.0F, " 0", false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");

            return _intFonts;
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Returns a fixed model name instead of the type's default name.
        /// </summary>
        public override String ToString()
        {
            return "NWIMTP4000PD";
        }

        internal override void SavePrinterProperties(NWPrinterDriver.strucProperties printerProperties, bool advancedSettings = false)
        {
            // The advanced path asks the device for a fresh ATO reply, overwrites only ribbon
            // speed and mechanical length, sends it, and returns without touching the other
            // blocks.
            if (advancedSettings)
            {
                aATO = RequestATO();
                if (aATO.Length >= 3)
                {
                    // Two-digit formatting pads small values, e.g. ribbon speed 5 is sent as "05".
                    aATO[1] = printerProperties.RibbonSpeed.ToString("00");
                    aATO[2] = printerProperties.MechanicalLength.ToString("00");
                }
                SetATI(aATO);
                return;
            }
            
            #region LMR

            // Unlike ATO, this path does not ask the device again: it edits aLMR, aDT, aPGO and
            // aPTO as last assigned, which ReadPrinterProperties does, and keeps their element 0
            // as read.
            if (aLMR.Length >= 4)
            {
                aLMR[1] = printerProperties.Language.ToString(CultureInfo.InvariantCulture);
                aLMR[2] = printerProperties.Mirror.ToString(CultureInfo.InvariantCulture);
                aLMR[3] = printerProperties.Resistance.ToString(CultureInfo.InvariantCulture);
                SetLMR(aLMR);
            }


            #endregion LMR

            #region DT

            if (aDT.Length >= 7)
            {
                // Only the last two digits of the year are sent, so a four-digit year such as 1999
                // becomes "99".
                String tempYear = printerProperties.Date.Year.ToString(CultureInfo.InvariantCulture);

                aDT[1] = printerProperties.Date.Day.ToString("00");
                aDT[2] = printerProperties.Date.Month.ToString("00");
                aDT[3] = tempYear.Substring(tempYear.Length - 2, 2);
                aDT[4] = printerProperties.Time.Hour.ToString("00");
                aDT[5] = printerProperties.Time.Minute.ToString("00");
                aDT[6] = printerProperties.Time.Second.ToString("00");
                SetNWPrinterDateTime(aDT);
            }


            #endregion DT

            #region PGO

            if (aPGO.Length >= 5)
            {
                aPGO[1] = printerProperties.Density.ToString(CultureInfo.InvariantCulture);
                aPGO[2] = printerProperties.ExtSignal.ToString("00");
                aPGO[3] = printerProperties.PrintSpeed.ToString("000");
                aPGO[4] = printerProperties.BackwardSpeed.ToString("000");
            }
            // Unlike LMR and DT, this call and SetPTI run even when the array is too short,
            // sending it with no fields changed.
            SetPGI(aPGO);
            #endregion PGO

            #region PTO

            if (aPTO.Length >= 6)
            {
                // Delays are zero-padded to four digits, e.g. 25 becomes "0025".
                aPTO[1] = printerProperties.PrintDelay.ToString("0000");
                aPTO[2] = printerProperties.DelayBetweenPrintheads.ToString("0000");
                aPTO[3] = printerProperties.EValve.ToString("0000");
                aPTO[4] = printerProperties.HeadReturnDelay.ToString("0000");
                aPTO[5] = printerProperties.CycleEndDelay.ToString("0000");
            }
            SetPTI(aPTO);
            #endregion PTO
        }

        internal override strucProperties ReadPrinterProperties()
        {
            // InitializeProperties supplies the defaults, so any block whose reply is too short
            // leaves its fields at those values.
            strucProperties props = InitializeProperties();

            #region DT

            // A stop is sent before each of the first two requests; later requests are sent
            // without one.
            SendStop();
            aDT = RequestNWPrinterDateTime();
            SendStop();
            aLMR = RequestLMR();

            // A three-element reply carries no resistance field, so only language and mirror are
            // taken from it.
            if (aLMR.Length >= 4)
            {
                props.Language = Convert.ToInt32(aLMR[1]);
                props.Mirror = Convert.ToInt32(aLMR[2]);
                props.Resistance = Convert.ToInt32(aLMR[3]);
            }
            else if (aLMR.Length >= 3)
            {
                props.Language = Convert.ToInt32(aLMR[1]);
                props.Mirror = Convert.ToInt32(aLMR[2]);
            }

            if (aDT.Length >= 7)
            {
                // The replies are rebuilt as "day.month.year" and "hour:minute:second" and parsed
                // with German culture, whose short date order is day.month.year. Parsing the time
                // alone gives today's date with that time of day.
                String date = aDT[1] + "." + aDT[2] + "." + aDT[3];
                String time = aDT[4] + ":" + aDT[5] + ":" + aDT[6];
                IFormatProvider culture = new CultureInfo("de-DE", true);
                props.Time = Convert.ToDateTime(time, culture);
                props.Date = Convert.ToDateTime(date, culture);
            }
            #endregion DT

            #region PGO

            aPGO = RequestPGO();
            if (aPGO.Length >= 5)
            {
                // The stored density is converted as (raw + 1) * 10, e.g. a reply of "3" becomes
                // 40; the string round trip keeps the same number.
                Int32 convValue = (Convert.ToInt16(aPGO[1]) + 1) * 10;
                props.Density = Convert.ToInt32(convValue.ToString(CultureInfo.InvariantCulture));
                props.ExtSignal = Convert.ToInt32(aPGO[2]);
                Int32 speed = Convert.ToInt32(aPGO[3]);

                //hotfix for strange firmware, fixed speed 
                if (speed < 75)
                    speed = 75;
                else if (speed > 250)
                    speed = 250;

                props.PrintSpeed = speed;

                speed = Convert.ToInt32(aPGO[4]);

                if (speed < 75)
                    speed = 75;
                else if (speed > 250)
                    speed = 250;
                props.BackwardSpeed = speed;
            }

            #endregion PGO

            #region PTO

            aPTO = RequestPTO();

            if (aPTO.Length >= 6)
            {
                props.PrintDelay = Convert.ToInt32(aPTO[1]);
                props.DelayBetweenPrintheads = Convert.ToInt32(aPTO[2]);
                props.EValve = Convert.ToInt32(aPTO[3]);
                props.HeadReturnDelay = Convert.ToInt32(aPTO[4]);
                props.CycleEndDelay = Convert.ToInt32(aPTO[5]);
            }
            #endregion PTO

            #region ATO

            aATO = RequestATO();

            // As with LMR, a shorter reply fills only the fields it contains; with fewer than two
            // elements the ribbon values keep their defaults.
            if (aATO.Length >= 3)
            {
                props.RibbonSpeed = Convert.ToInt32(aATO[1]);
                props.MechanicalLength = Convert.ToInt32(aATO[2]);
            }
            else if (aATO.Length >= 2)
            {
                props.RibbonSpeed = Convert.ToInt32(aATO[1]);
            }
            #endregion ATO

            return props;
        }

        #endregion


        protected override string GetFormatHeader()
        {
            // Bounds of the document's laid-out content; the height and Y offset below are both
            // taken from this rectangle.
            Rectangle dimension = DocumentFactory.GetInstance().OptimizedDocumentBounds;
            int xOffset =0;
            int yOffset =0;
            int xMarkOffset =0;
            int yMarkOffset =0;
            int printheadsActive =0;
            int printsPerHead =0;
            int numberOfPositions =0;
            int completeRibbonAdvance =0;
            int partialRibbonAdvance =0;
            int numberOfAdvances =0;
            UInt16 PhEnabled=0;

            // Settings missing from the document leave their variable at 0, and a non-numeric
            // value makes Convert.ToInt32 throw.
            foreach (PrinterDriver.strucAdvancedLabelProperties label in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
            {
                if (label.Key == PropertyKeys.XOffset.ToString())
                    xOffset = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.YOffset.ToString())
                    yOffset = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.XMark.ToString())
                    xMarkOffset = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.YMark.ToString())
                    yMarkOffset = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.PrintsByPrintHead.ToString())
                    printsPerHead = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.NumberOfPositions.ToString())
                    numberOfPositions = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.CompleteRibbonAdvance.ToString())
                    completeRibbonAdvance = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.PartialRibbonAdvance.ToString())
                    partialRibbonAdvance = Convert.ToInt32(label.Value);
                if (label.Key == PropertyKeys.NumberOfAdvances.ToString())
                    numberOfAdvances = Convert.ToInt32(label.Value);
                // Checks suffixes 1 to 7; for each enabled head, SetBit is applied to the mask at
                // index i - 1, and printheadsActive takes the updated mask.
                for (int i = 1; i < 8; i++)
                {
                    if (label.Key == PropertyKeys.PrintheadEnabled.ToString() + i.ToString())
                    {
                        if (label.Value == "1")
                            PhEnabled = SetBit(PhEnabled, i - 1);
                        printheadsActive = PhEnabled;
                    }
                }
            }

            // The height sent is clamped to the fixed format height and then shifted by the
            // content's Y, e.g. a height of 250 is cut to 200 and with Y = 5 is sent as 205.
            int height = dimension.Height;
            if (height > FormatSize.Height)
            {
                height = FormatSize.Height;
            }

            // Character code 1, not the digit '1', is inserted as the paper type field.
            char paperType = Convert.ToChar(1);//Continues with Mark
            // Field order is number, paper type, height, width, X and Y offsets, X and Y mark,
            // mirror fixed at 0, head mask plus 128, prints per head, positions, the three ribbon
            // advance values, and the literal trailing "0,0,0,0"; the other fields are joined with
            // sK.
            return StartSeq + "FI" + sK + CurrentFormat + sK + paperType + sK + (height + dimension.Y).ToString(CultureInfo.InvariantCulture) + sK + dimension.Width.ToString(CultureInfo.InvariantCulture) + sK +
                xOffset.ToString() + sK + yOffset + sK +
                xMarkOffset.ToString() + sK + yMarkOffset + sK +
                0.ToString() + sK +//Mirror fix
                (printheadsActive + 128) + sK +
                printsPerHead + sK +
                numberOfPositions + sK +
                completeRibbonAdvance + sK +
                partialRibbonAdvance + sK + 
                numberOfAdvances + sK + "0,0,0,0";
        }
    }
}

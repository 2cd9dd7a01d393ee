/*
 * Models a printer whose installed printhead count ranges from 1 to 12 and whose per-document
 * options are kept as advanced label properties. AdvancedLabelProperties supplies the editable
 * entries with masks, ranges and defaults. GetFormatHeader reads the chosen values back by key
 * from the document settings and writes them, together with the document bounds and the matching
 * fonts, into the format header string. ReadPrinterProperties fetches the printer's parameter
 * groups into the aDT, aLMR, aPGO, aPTO and aATO arrays and maps them onto a strucProperties.
 * SavePrinterProperties writes edited values into those same arrays and sends them back, so for
 * the non-advanced groups a read must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Settings;
using PrinterDriverDLL.Encoders;
using static PrinterDriverDLL.PrinterDriver;
using LorbeLia.LorbeLiaResources;


namespace LorbeLia.TPModels
{
/// <summary>
/// The NW IM TP4100PD class
/// </summary>
	public class NWIMTP4100PD : NWPrinterDriver
	{
        /// <summary>
        /// Only InstalledPrintheads from this enum is used here; the other property keys come from
        /// NWIMTP4000KYOPD.PropertyKeys.
        /// </summary>
        public enum PropertyKeys
        {
            InstalledPrintheads,
            PrintheadEnabled,
            PrintsByPrintHead,
            CompleteRibbonAdvance,
            PartialRibbonAdvance,
            NumberOfAdvances
        }

        /// <summary>
        /// Filled lazily by the AdvancedLabelProperties getter and empty until that getter first
        /// runs.
        /// </summary>
        private List<strucAdvancedLabelProperties> _advancedLabelPropertieses = new List<strucAdvancedLabelProperties>();


        #region Properties
        ///<inheritdoc = "FormatSize"/>
        public override Size FormatSize
        {
            get
            {
                // Constant 53 x 50; assigned values go only to the base class.
                return new Size(53,50);
            }
            set
            {
                base.FormatSize = value;
            }
        }


			///<inheritdoc = "CLILoadFont"/>
        protected override string CLILoadFont
        {
            get
            {
                return "XI";
            }
        }

        ///<inheritdoc = "CLIDeleteFont"/>
        protected override string CLIDeleteFont
        {
            get
            {
                return "XD";
            }
        }


        /// <summary>
        /// Cache for the built-in font table; it is null until CreateInternalFonts runs, and after
        /// that every read returns the same array.
        /// </summary>
        private InternalFont[] _intFonts;
        public override InternalFont[] SupportedFonts
        {
            get
            {
                return _intFonts ?? (CreateInternalFonts());
            }
        }


        /// <summary>
        /// The supported Barcodes.
        /// </summary>
        public override InternalBarcode[] SupportedBarcodes
        {
        get
        {
            // A new array is built on each read with the base barcodes plus Databar; unlike the
            // LTU models, no QR-Code entry is added.
            List<InternalBarcode> internalBarcodes = new List<InternalBarcode>();
            internalBarcodes.AddRange(base.SupportedBarcodes);
            internalBarcodes.Add(new InternalBarcode("Databar", true, true, true));
            return internalBarcodes.ToArray();
        }
        set
        {
            base.SupportedBarcodes = value;
        }
    }

       
        public override int PrintHeads
        {
            get
            {
                // Defaults to 12 when the document settings carry no InstalledPrintheads entry.
                // The first matching entry wins because of the break, and Convert.ToInt32 throws
                // on a value that is not a number.
                int nPrintHeads = 12;
                foreach (strucAdvancedLabelProperties advancedLabelProperties in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
                {
                    if (advancedLabelProperties.Key == PropertyKeys.InstalledPrintheads.ToString())
                    {
                        nPrintHeads =  Convert.ToInt32(advancedLabelProperties.Value);
                        break;
                    }
                }
                return nPrintHeads;
            }
        }

			public override List<strucAdvancedLabelProperties> AdvancedLabelProperties
			{
				get
				{
					// The entries are built only while the list is empty, so the first read
					// creates them and later reads return the same list; assigning an empty list
					// makes the next read rebuild them. The finished list holds 11 entries: the
					// printhead count, six enable flags, prints per printhead, complete advance,
					// partial advance and number of advances.
					if (_advancedLabelPropertieses.Count == 0)
					{
						strucAdvancedLabelProperties alp;
						  alp = new strucAdvancedLabelProperties();
                          alp.Key = PropertyKeys.InstalledPrintheads.ToString();
						  alp.Name = PropertyKeys.InstalledPrintheads.ToString();
                          // The mask "99" allows up to two digits, enough for the range 1 to 12,
                          // which the tooltip shows as "1 - 12".
                          alp.Mask = "99";
                          alp.Min = 1;
                          alp.Max = 12;
                          alp.Value = "1";
                          alp.ToolTipText = alp.Min + " - " + alp.Max;
                        _advancedLabelPropertieses.Add(alp);

			        // Adds six enable flags with keys PrintheadEnabled1 to PrintheadEnabled6, each
			        // limited to 0 or 1 with the tooltip "0/1" and the default "1". The %1 in the
			        // resource text is replaced by the number, so i = 3 names the third printhead.
			        for (int i = 1; i < 7; i++)
                    {
                        alp.Key = NWIMTP4000KYOPD.PropertyKeys.PrintheadEnabled.ToString() + i;
                        alp.Mask = "9";
                        alp.Min = 0;
                        alp.Max = 1;
                        alp.Name = LorbeLiaRes.txtPrintheadEnabled.Replace("%1", i.ToString());
                        alp.Value = "1";
                        alp.ToolTipText = alp.Min + "/" + alp.Max;
                        _advancedLabelPropertieses.Add(alp);
                    }

                    // Range 1 to 6 with a one-digit mask; the tooltip reads "1 - 6".
                    alp.Key = NWIMTP4000KYOPD.PropertyKeys.PrintsByPrintHead.ToString();
                    alp.Mask = "9";
                    alp.Min = 1;
                    alp.Max = 6;
				    alp.Name = LorbeLiaRes.txtPrintsPerPrinthead;
				    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    // The name gets " (mm/10)" appended, and five mask digits cover the range 0 to
                    // 10000; the default is "1".
                    alp.Key = NWIMTP4000KYOPD.PropertyKeys.CompleteRibbonAdvance.ToString();
                    alp.Mask = "99999";
                    alp.Min = 0;
                    alp.Max = 10000;
                    alp.Name = LorbeLiaRes.txtCompleteRibbonAdvance + " (mm/10)";
                    alp.Value = "1";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    // Three mask digits cover 0 to 400, and the default is "0".
                    alp.Key = NWIMTP4000KYOPD.PropertyKeys.PartialRibbonAdvance.ToString();
                    alp.Mask = "999";
                    alp.Min = 0;
                    alp.Max = 400;
                    alp.Name = LorbeLiaRes.txtPartialRibbonAdvance + " (mm/10)";
                    alp.Value = "0";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);

                    alp.Key = NWIMTP4000KYOPD.PropertyKeys.NumberOfAdvances.ToString();
                    alp.Mask = "9";
                    alp.Min = 1;
                    alp.Max = 6;
                    alp.Name = LorbeLiaRes.txtNumberOfAdvances;
                    alp.Value = "1";
                    alp.ToolTipText = alp.Min + " - " + alp.Max;
                    _advancedLabelPropertieses.Add(alp);
                }

					return _advancedLabelPropertieses;
				}
				set { _advancedLabelPropertieses = value; }
			}


        #endregion

        /// <summary>
        /// Die Methode ShowPrinterDialog und zeige den Drucker Optionsdialog
        /// </summary>
        public override void ShowPrinterDialog(PrinterAction action)
        {
            // Opens the options form modally; unlike the LTU models, no Action is passed. The form
            // is disposed when the dialog closes.
            using (LorbeLiaForm frm = new LorbeLiaForm(this))
            {
                frm.ShowDialog();
            }
        }

        #region Methods

        /// <summary>
        /// Die Methode CreateInternalFonts
        /// </summary>
        private InternalFont[] CreateInternalFonts()
        {
            // Builds four fixed fonts once and caches them in _intFonts. The last argument of each
            // is a comma-separated list of numbers that differs per font, and News Gothic Bold
            // alone uses 0.9 instead of 1 as its fifth argument.
            _intFonts = new InternalFont[4];
            _intFonts[3] = new InternalFont(false, "Special (Fast)", 0, 0, 1, false, false, false, 10f, " 3", false,
                "7,10,14,16,22,28");
            _intFonts[2] = new InternalFont(true, "Swiss Roman", 0, 0, 1, false, false, false, 10f, " 2", false,
                "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            _intFonts[1] = new InternalFont(false, "Swiss Bold", 0, 0, 1, false, false, false, 10f, " 1", false,
                "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");
            _intFonts[0] = new InternalFont(false, "News Gothic Bold", 0, 0, 0.9f, false, false, false, 10f, " 0", false,
                "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");
            return _intFonts;
        }

        /// <summary>
        /// Überschreibt: ToString
        /// </summary>
        public override string ToString()
        {
            return "NWIMTP4100PD";
        }
    
        #endregion

        /// <summary>
        /// Die Methode SavePrinterProperties, speichert alle Properties im Drucker.
        /// </summary>
        /// <param name="printerProperties"></param>
        /// <param name="advancedSettings"></param>
        internal override void SavePrinterProperties(strucProperties printerProperties,
            bool advancedSettings = false)
        {
					// The advanced path fetches the ATO group fresh and sets entries 1 and 2,
					// ribbon speed and mechanical length, as two-digit strings, so 5 becomes "05".
					// SetATI is called even when the reply was too short to edit.
					if (advancedSettings)
					{
						aATO = RequestATO();
						if (aATO.Length >= 3)
						{
							aATO[1] = printerProperties.RibbonSpeed.ToString("00");
							aATO[2] = printerProperties.MechanicalLength.ToString("00");
						}
						SetATI(aATO);
					}
					else
					{
						// The non-advanced path edits the arrays kept from the last
						// ReadPrinterProperties call, so that call must come first. Each group is
						// edited only when its array is long enough, and index 0 is left
						// unchanged.
						if (aLMR.Length >= 4)
						{
							aLMR[1] = printerProperties.Language.ToString(CultureInfo.InvariantCulture);
							aLMR[2] = printerProperties.Mirror.ToString(CultureInfo.InvariantCulture);
							aLMR[3] = printerProperties.Resistance.ToString(CultureInfo.InvariantCulture);
						
							SetLMR(aLMR);
						}

						if (aDT.Length >= 7)
						{
							// The year is cut to its last two digits, and day, month and time
							// parts are padded to two digits, matching the day.month.year layout
							// that ReadPrinterProperties parses.
							string year = printerProperties.Date.Year.ToString(CultureInfo.InvariantCulture);
							aDT[1] = printerProperties.Date.Day.ToString("00");
							aDT[2] = printerProperties.Date.Month.ToString("00");
							aDT[3] = year.Substring(year.Length - 2, 2);
							aDT[4] = printerProperties.Time.Hour.ToString("00");
							aDT[5] = printerProperties.Time.Minute.ToString("00");
							aDT[6] = printerProperties.Time.Second.ToString("00");
							
							SetNWPrinterDateTime(aDT);
						}
                        
                        // Print and backward speed are written with three digits, so 75 becomes
                        // "075"; SetPGI runs whether or not the array was long enough to update.
                        if(aPGO.Length >= 5)
                        {
                            aPGO[1] = printerProperties.Density.ToString(CultureInfo.InvariantCulture);
                            aPGO[2] = printerProperties.ExtSignal.ToString("00");
                            aPGO[3] = printerProperties.PrintSpeed.ToString("000");
                            aPGO[4] = printerProperties.BackwardSpeed.ToString("000");
                        }
                        
                        SetPGI(aPGO);
                        
                        // Each of the five timing values is padded to four digits, so 25 becomes
                        // "0025".
                        if (aPTO.Length >= 6)
                        {
                            aPTO[1] = printerProperties.PrintDelay.ToString("0000");
                            aPTO[2] = printerProperties.DelayBetweenPrintheads.ToString("0000");
                            aPTO[3] = printerProperties.EValve.ToString("0000");
                            aPTO[4] = printerProperties.HeadReturnDelay.ToString("0000");
                            aPTO[5] = printerProperties.CycleEndDelay.ToString("0000");
					    }
                        SetPTI(aPTO);
					}
        }

        internal override strucProperties ReadPrinterProperties()
        {
            // Starting from defaults means a field whose group reply is missing or too short keeps
            // a usable value.
            strucProperties properties = InitializeProperties();  // default properties in case all calls fail
            // SendStop is issued before each of the first two requests. The date/time and LMR
            // replies are kept in fields that SavePrinterProperties later edits and sends back.
            SendStop();
            aDT = RequestNWPrinterDateTime();
            SendStop();
            aLMR = RequestLMR();

            if (aLMR.Length >= 4)
            {
                properties.Language = Convert.ToInt32(aLMR[1]);
                properties.Mirror = Convert.ToInt32(aLMR[2]);
                properties.Resistance = Convert.ToInt32(aLMR[3]);
            }
            else
                if (aLMR.Length >= 3)
                {
                    properties.Language = Convert.ToInt32(aLMR[1]);
                    properties.Mirror = Convert.ToInt32(aLMR[2]);
                }

            if (aDT.Length >= 7)
            {
                // Entries 1 to 6 are joined as day.month.year and hour:minute:second and parsed
                // with the de-DE culture, whose date format uses dots.
                string strDate = aDT[1] + ".";
                strDate += aDT[2] + ".";
                strDate += aDT[3];
                string strTime = aDT[4] + ":";
                strTime += aDT[5] + ":";
                strTime += aDT[6];
                IFormatProvider provider = new CultureInfo("de-DE", true);
                properties.Time = Convert.ToDateTime(strTime, provider);
                properties.Date = Convert.ToDateTime(strDate, provider);
            }
            
            aPGO = RequestPGO();
            if (aPGO.Length >= 5)
            {
                // Density is read as a zero-based step and stored in tens: a reply of "3" becomes
                // (3 + 1) * 10 = 40.
                properties.Density = Convert.ToInt32((Convert.ToInt16(aPGO[1]) + 1) * 10);
                properties.ExtSignal = Convert.ToInt32(aPGO[2]);

			    // Both speeds are clamped to the range 75 to 250, so a reply of 300 becomes 250
			    // and a reply of 50 becomes 75.
			    int printSpeed = Convert.ToInt32(aPGO[3]);
				if (printSpeed < 75)
				    printSpeed = 75;
				if (printSpeed > 250)
				    printSpeed = 250;
			    properties.PrintSpeed = printSpeed;

			    int backwardSpeed = Convert.ToInt32(aPGO[4]);
				if (backwardSpeed < 75)
				    backwardSpeed = 75;
				if (backwardSpeed > 250)
				    backwardSpeed = 250;
			    properties.BackwardSpeed = backwardSpeed;

            }

            aPTO = RequestPTO();
            if (aPTO.Length >= 6)
            {
                properties.PrintDelay = Convert.ToInt32(aPTO[1]);
                properties.DelayBetweenPrintheads = Convert.ToInt32(aPTO[2]);
                properties.EValve = Convert.ToInt32(aPTO[3]);
                properties.HeadReturnDelay = Convert.ToInt32(aPTO[4]);
                properties.CycleEndDelay = Convert.ToInt32(aPTO[5]);
            }

            // A three-element ATO reply gives both ribbon speed and mechanical length; a
            // two-element reply gives only ribbon speed.
            aATO = RequestATO();
            if (aATO.Length >= 3)
            {
                properties.RibbonSpeed = Convert.ToInt32(aATO[1]);
                properties.MechanicalLength = Convert.ToInt32(aATO[2]);
            }
            else if (aATO.Length >= 2)
            {
                properties.RibbonSpeed = Convert.ToInt32(aATO[1]);
            }
			return properties;
        }

        /// <summary>
        /// The format header.
        /// </summary>
        /// <returns>
        /// The format header<see cref="string"/>.
        /// </returns>
        protected override string GetFormatHeader()
        {
            // The optimized document bounds supply the header's height and width fields.
            var bounds = DocumentFactory.GetInstance().OptimizedDocumentBounds;

            int headerMask = 0;
            int printsByPrintHead=0;
            int CMRibbonLength=0;
            int CMPPSW=0;
            int MMPSW=0;
            ushort sPrintHead=0;
            // Scans the document's advanced properties by key. For a repeated key the last value
            // wins, and any key that is absent leaves its value at 0.
            foreach (strucAdvancedLabelProperties advancedLabelProperties in SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
            {
                if (advancedLabelProperties.Key == NWIMTP4000KYOPD.PropertyKeys.PrintsByPrintHead.ToString())
                {
                    printsByPrintHead = Convert.ToInt32(advancedLabelProperties.Value);
                }
                if (advancedLabelProperties.Key == NWIMTP4000KYOPD.PropertyKeys.CompleteRibbonAdvance.ToString())
                {
                    CMRibbonLength = Convert.ToInt32(advancedLabelProperties.Value);
                }
                if (advancedLabelProperties.Key == NWIMTP4000KYOPD.PropertyKeys.PartialRibbonAdvance.ToString())
                {
                    CMPPSW = Convert.ToInt32(advancedLabelProperties.Value);
                }
                if (advancedLabelProperties.Key == NWIMTP4000KYOPD.PropertyKeys.NumberOfAdvances.ToString())
                {
                    MMPSW = Convert.ToInt32(advancedLabelProperties.Value);
                }
                
                // For each enable key whose value is "1", the zero-based index goes to SetBit, so
                // with printheads 1 and 3 enabled the indices passed are 0 and 2. headerMask takes
                // the accumulated value whenever a PrintheadEnabled key matches, so it stays 0 if
                // none does.
                for (int i = 1; i < 8; i++) 
                {
                    if (advancedLabelProperties.Key == NWIMTP4000KYOPD.PropertyKeys.PrintheadEnabled.ToString() + i)
                    {
                        if (advancedLabelProperties.Value == "1")
                        {
                            sPrintHead = SetBit(sPrintHead, i - 1);
                        }
                        headerMask = sPrintHead;
                    }
                }
            }


            // The height is capped at FormatSize.Height, so a 70-high document on this 53 x 50
            // format uses 50; bounds.Y is added when the header is written.
            int headerHeight = bounds.Height;
            var maxHeaderHeight = FormatSize.Height;
            if (headerHeight > maxHeaderHeight)
            {
                headerHeight = FormatSize.Height;
            }
            ArrayList fontList = new ArrayList();
            string sFonts = "";
            // Each installed font that matches an internal font's PrinterFontName is taken once:
            // it is counted in fontList, and its file name without extension is added to sFonts.
            foreach (var installedFont in _installedFonts)
            {
                foreach (var internalFont in _internalFonts)
                {
                    if (internalFont.PrinterFontName != installedFont.Fontname || fontList.Contains(installedFont.Fontname))
                        continue;
                    fontList.Add(installedFont.Fontname);
                    sFonts += "," + Path.GetFileNameWithoutExtension(internalFont.PrinterFontName);
                }
            }

            // Removes the leading comma left by the loop, so ",A,B" becomes "A,B"; with no
            // matching fonts the string stays empty.
            if (sFonts.StartsWith(",", StringComparison.Ordinal))
            {
                sFonts = sFonts.Substring(1);
            }

            // The fields are separated by sK in a fixed order: format, a 0, font count, font names
            // with ";10" appended, height, width, two zero fields, printhead mask, prints per
            // printhead, complete advance, partial advance, number of advances and a final 1.
            var header = StartSeq + "FI" + sK +CurrentFormat + sK // Format Start Sequence
                         + "0" + sK
                         + fontList.Count.ToString() + sK // Font 
                         + sFonts + ";10" + sK 
                         + (headerHeight + bounds.Y).ToString(CultureInfo.InvariantCulture) + sK // Height
                         + bounds.Width.ToString(CultureInfo.InvariantCulture) + sK
                         + "0" + sK // Gruppierung der bedruckten Etiketten 
                         + "0" + sK // Mover Modus 
                         + headerMask.ToString() + sK
                         + printsByPrintHead.ToString() + sK  
                         + CMRibbonLength.ToString() + sK 
                         + CMPPSW.ToString() + sK
                         + MMPSW.ToString() + sK
                         + "1"; //Erstes gewähltes Printhead
            return header;
        }
    }
}

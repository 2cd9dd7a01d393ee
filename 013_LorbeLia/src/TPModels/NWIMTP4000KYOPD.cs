/*
 * Printer driver for one model, built on NWPrinterDriver. It reports fixed capabilities (format
 * size, internal fonts, barcodes, printhead count) and defines the per-label advanced properties
 * the user can edit. It also exchanges configuration with the printer. ReadPrinterProperties
 * queries the printer one parameter group at a time into the base arrays aDT, aLMR, aPGO, aPTO and
 * aATO, and converts them into a strucProperties. SavePrinterProperties writes edited values into
 * those same arrays before sending them, so fields it does not touch go back as last read.
 * GetFormatHeader combines the document bounds, the attached fonts and the advanced label settings
 * stored in the document into one header string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Globalization;
using System.IO;
using PrinterDriverDLL;

namespace LorbeLia.TPModels
{
    /// <summary>
    /// Each override here either returns fixed model data or reads the document's advanced label
    /// settings through SettingsProxy, so results can change between calls when the document
    /// settings change.
    /// </summary>
    public class NWIMTP4000KYOPD : NWPrinterDriver
    {
        #region Variables internas

        // Fonts internas admitidas por el driver. El método CreateInternalFonts carga esta estructura
        private PrinterDriverDLL.Encoders.InternalFont[] _intFonts;

        /// <summary>
        /// Starts empty; the AdvancedLabelProperties getter fills it on first access and later
        /// calls return the same list.
        /// </summary>
        private List<PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties> _advancedLabelPropertieses = new List<PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties>();

        /// <summary>
        /// The names of these members are used as text keys, through ToString, both when building
        /// the property list and when reading the document settings. Renaming a member therefore
        /// breaks matching with settings already stored under the old name.
        /// </summary>
        public enum PropertyKeys
        {
            InstalledPrintheads,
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
        };

        public override Size FormatSize
        {
            // The getter always returns 53 x 200 and ignores whatever the setter passed to the
            // base. GetFormatHeader uses this Height (200) as the maximum label height.
            get => new Size(53, 200);
            set => base.FormatSize = value;
        }

        #endregion

        #region Propiedades de interfaz

        // comando para cargar una fuente
        protected override string CLILoadFont => "XI";

        // comando para borrar una fuente interna
        protected override string CLIDeleteFont => "XD";


        // Propiedades para la interrogación de caracteríasticas de la impresora
        //
        // Fonts admitidas por el driver
        public override PrinterDriverDLL.Encoders.InternalFont[] SupportedFonts
        {
            get
            {
                // Lazy load: CreateInternalFonts assigns _intFonts itself, so only the first call
                // builds the array and later calls return the cached one.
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

        public override PrinterDriverDLL.Encoders.InternalBarcode[] SupportedBarcodes
        {
            get
            {
                // A new list is built on every read, so the Databar entry is added on top of
                // whatever the base currently supplies and is never stored back.
                List<PrinterDriverDLL.Encoders.InternalBarcode> barcodeList = new List<PrinterDriverDLL.Encoders.InternalBarcode>();

                barcodeList.AddRange(base.SupportedBarcodes);

                barcodeList.Add(new PrinterDriverDLL.Encoders.InternalBarcode("Databar", true, true, true));

                return barcodeList.ToArray();
            }
            set => base.SupportedBarcodes = value;
        }


        // Número de cabezales instalados en la impresora
        public override int PrintHeads
        {
            get
            {
                // 12 is returned when the document settings have no InstalledPrintheads entry.
                // With an entry, its value is parsed as an integer; a non-numeric value throws a
                // FormatException.
                int printheads = 12;

                foreach (var PItem in PrinterDriverDLL.Components.Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
                {
                    if (PItem.Key == PropertyKeys.InstalledPrintheads.ToString())
                    {
                        printheads = Convert.ToInt32(PItem.Value);
                        // Only the first matching entry counts; later duplicates are ignored.
                        break;
                    }
                }

                return printheads;
            }
        }

        public override List<PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties> AdvancedLabelProperties
        {
            get
            {
                // The list is rebuilt only while it is empty. A list assigned through the setter
                // is returned as given, unless it is empty, in which case the defaults are added
                // to it.
                if (_advancedLabelPropertieses.Count == 0)
                {
                    // One variable is filled and added repeatedly. Each block sets Key, Name,
                    // Mask, Min, Max and ToolTipText before each Add; the list ends with 13
                    // entries in this order: printheads, the two offsets, the two marks, six
                    // printhead switches, prints per printhead and number of positions.
                    PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties AdvancedLabelProperty = new PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties();

                    // Propiedad de número de cabezales instalados
                    AdvancedLabelProperty.Key = PropertyKeys.InstalledPrintheads.ToString();
                    AdvancedLabelProperty.Name = PropertyKeys.InstalledPrintheads.ToString();
                    AdvancedLabelProperty.Mask = "99";
                    AdvancedLabelProperty.Min = 1;
                    AdvancedLabelProperty.Max = 12;
                    AdvancedLabelProperty.Value = "1";
                    // The tooltip shows the allowed range, for example "1 - 12" here.
                    AdvancedLabelProperty.ToolTipText = AdvancedLabelProperty.Min.ToString() + " - " + AdvancedLabelProperty.Max.ToString();
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                    //Propiedad de offset X
                    AdvancedLabelProperty.Key = PropertyKeys.XOffset.ToString();
                    // Offsets and marks are expressed in tenths of a millimetre, as the suffix of
                    // the displayed name states, so 1060 means 106 mm.
                    AdvancedLabelProperty.Name = "X-" + LorbeLia.LorbeLiaResources.LorbeLiaRes.txtOffset + " (mm/10)";
                    AdvancedLabelProperty.Mask = "9999";
                    AdvancedLabelProperty.Min = -1060;
                    AdvancedLabelProperty.Max = 1060;
                    AdvancedLabelProperty.Value = "0";
                    AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + " - " + Convert.ToString(AdvancedLabelProperty.Max);
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                    //Propiedad de offset Y
                    AdvancedLabelProperty.Key = PropertyKeys.YOffset.ToString();
                    AdvancedLabelProperty.Name = "Y-" + LorbeLia.LorbeLiaResources.LorbeLiaRes.txtOffset + " (mm/10)";
                    AdvancedLabelProperty.Mask = "9999";
                    AdvancedLabelProperty.Min = -1900;
                    AdvancedLabelProperty.Max = 1900;
                    AdvancedLabelProperty.Value = "0";
                    AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + " - " + Convert.ToString(AdvancedLabelProperty.Max);
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                    //Propiedad de X del punto de referencia
                    AdvancedLabelProperty.Key = PropertyKeys.XMark.ToString();
                    AdvancedLabelProperty.Name = "X-" + LorbeLia.LorbeLiaResources.LorbeLiaRes.txtMark + " (mm/10)";
                    AdvancedLabelProperty.Mask = "9999";
                    AdvancedLabelProperty.Min = 0;
                    AdvancedLabelProperty.Max = 1060;
                    AdvancedLabelProperty.Value = "0";
                    AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + " - " + Convert.ToString(AdvancedLabelProperty.Max);
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                    //Propiedad de Y del punto de referencia
                    AdvancedLabelProperty.Key = PropertyKeys.YMark.ToString();
                    AdvancedLabelProperty.Name = "Y-" + LorbeLia.LorbeLiaResources.LorbeLiaRes.txtMark + " (mm/10)";
                    AdvancedLabelProperty.Mask = "9999";
                    AdvancedLabelProperty.Min = 0;
                    AdvancedLabelProperty.Max = 1900;
                    AdvancedLabelProperty.Value = "0";
                    AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + " - " + Convert.ToString(AdvancedLabelProperty.Max);
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                    //Propiedad de habilitado/ deshabilitado de los 6 cabezales posibles
                    for (int i = 1; i < 7; i++)
                    {
                        AdvancedLabelProperty.Key = PropertyKeys.PrintheadEnabled.ToString() + Convert.ToString(i);
                        AdvancedLabelProperty.Mask = "9";
                        AdvancedLabelProperty.Min = 0;
                        AdvancedLabelProperty.Max = 1;
                        // The resource text holds a "%1" placeholder that is replaced by the
                        // printhead number, for example 3 for the third entry.
                        AdvancedLabelProperty.Name = LorbeLia.LorbeLiaResources.LorbeLiaRes.txtPrintheadEnabled.Replace("%1", i.ToString());
                        AdvancedLabelProperty.Value = "1";
                        // Uses "/" instead of " - " because the only two allowed values are 0 and
                        // 1.
                        AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + "/" + Convert.ToString(AdvancedLabelProperty.Max);
                        _advancedLabelPropertieses.Add(AdvancedLabelProperty);
                    }

                    //Propiedad de número de impresiones por cabezal
                    AdvancedLabelProperty.Key = PropertyKeys.PrintsByPrintHead.ToString();
                    AdvancedLabelProperty.Mask = "9";
                    AdvancedLabelProperty.Min = 1;
                    AdvancedLabelProperty.Max = 6;
                    AdvancedLabelProperty.Name = LorbeLia.LorbeLiaResources.LorbeLiaRes.txtPrintsPerPrinthead;
                    AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + " - " + Convert.ToString(AdvancedLabelProperty.Max);
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                    //Propiedad de número de posiciones de impresión
                    AdvancedLabelProperty.Key = PropertyKeys.NumberOfPositions.ToString();
                    AdvancedLabelProperty.Mask = "9";
                    AdvancedLabelProperty.Min = 1;
                    AdvancedLabelProperty.Max =  6;
                    AdvancedLabelProperty.Name = LorbeLia.LorbeLiaResources.LorbeLiaRes.txtNumberOfPositions;
                    AdvancedLabelProperty.ToolTipText = Convert.ToString(AdvancedLabelProperty.Min) + " - " + Convert.ToString(AdvancedLabelProperty.Max);
                    _advancedLabelPropertieses.Add(AdvancedLabelProperty);

                }
                return _advancedLabelPropertieses;
            }
            // Replaces the whole list; the getter then returns this list unless it is empty.
            set => _advancedLabelPropertieses = value;
        }
        #endregion Fín Propiedades de interfaz

        #region Métodos

        /// <summary>
        /// The action argument is not used; the same modal form opens for every action and is
        /// disposed when the dialog closes.
        /// </summary>
        public override void ShowPrinterDialog(PrinterDriverDLL.PrinterDriver.PrinterAction action)
        {
            using (LorbeLiaForm frm = new LorbeLiaForm(this))
            {
                frm.ShowDialog();
            }
        }
        #endregion

        #region Métodos Internos
        /// <summary>
        /// Builds four fonts whose array index matches the code string passed to each constructor
        /// (index 0 gets " 0", and so on). The last argument lists the allowed sizes as a
        /// comma-separated string, and the font lists differ from one another.
        /// </summary>
        private PrinterDriverDLL.Encoders.InternalFont[] CreateInternalFonts()
        {
            _intFonts = new PrinterDriverDLL.Encoders.InternalFont[4];

            _intFonts[3] = new PrinterDriverDLL.Encoders.InternalFont(false, "Special (Fast)", 0, 0, 1,
                false, false, false, 10, " 3",
                false, "7,10,14,16,22,28");

            _intFonts[2] = new PrinterDriverDLL.Encoders.InternalFont(true, "Swiss Roman", 0, 0, 1,
                false, false, false, 10, " 2",
                false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");

            _intFonts[1] = new PrinterDriverDLL.Encoders.InternalFont(false, "Swiss Bold", 0, 0, 1,
                false, false, false, 10, " 1",
                false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48");

            // This is the only font built with 0.9f instead of 1 in that position and the only one
            // after the first with different sizes. Keep the index and code pairing unchanged if
            // entries are reordered.
            _intFonts[0] = new PrinterDriverDLL.Encoders.InternalFont(false, "News Gothic Bold", 0, 0, 0.9f,
                false, false, false, 10, " 0",
                false, "6,8,9,10,12,14,16,18,20,22,24,26,28,36,48,72");

            return _intFonts;
        }

        public override string ToString()
        {
            return "NWIMTP4000KYOPD";
        }

        /// <summary> Guarda a la impresora las propiedades dadas</summary>
        /// <param name="printerProperties">Propiedades</param>
        /// <param name="advancedSettings">Indica qué grupos de propiedades de impresora se envían, 
        ///     normales o avanzadas</param>
        internal override void SavePrinterProperties(strucProperties printerProperties, bool advancedSettings = false)
        {
            string txtAux;

            // The advanced branch sends only the ATO group, while the normal branch sends LMR,
            // date/time, PGO and PTO. The two groups are never sent in the same call.
            if (advancedSettings)
            {
                // ATO is read again from the printer just before writing, so every field other
                // than 1 and 2 goes back exactly as the printer reported it.
                this.aATO = RequestATO();

                if (this.aATO.Length >= 3)
                {
                    // Fixed two-digit format: a ribbon speed of 5 becomes "05". Values with more
                    // digits are not cut, so 123 stays "123".
                    this.aATO[1] = printerProperties.RibbonSpeed.ToString("00");
                    this.aATO[2] = printerProperties.MechanicalLength.ToString("00");
                }
                this.SetATI(this.aATO);
            }
            else
            {
                // Element 0 of each array is never written here; only the value fields from index
                // 1 onward are replaced. Each block runs only when the cached array is long
                // enough.
                if (aLMR.Length >= 4)
                {
                    //Lenguaje / Language
                    aLMR[1] = printerProperties.Language.ToString(CultureInfo.InvariantCulture);

                    //Mirror
                    aLMR[2] = printerProperties.Mirror.ToString(CultureInfo.InvariantCulture);

                    //Resistencia / Resistance
                    aLMR[3] = printerProperties.Resistance.ToString(CultureInfo.InvariantCulture);
                    SetLMR(aLMR);
                }

                if (aDT.Length >= 7)
                {
                    txtAux = printerProperties.Date.Year.ToString(CultureInfo.InvariantCulture);
                    aDT[1] = printerProperties.Date.Day.ToString("00");
                    aDT[2] = printerProperties.Date.Month.ToString("00");
                    // Keeps only the last two characters of the year string, so the printer
                    // receives a two-digit year alongside the two-digit day and month.
                    aDT[3] = txtAux.Substring(txtAux.Length - 2);
                    aDT[4] = printerProperties.Time.Hour.ToString("00");
                    aDT[5] = printerProperties.Time.Minute.ToString("00");
                    aDT[6] = printerProperties.Time.Second.ToString("00");
                    SetNWPrinterDateTime(aDT);
                }

                // The density is written as the stored number with no conversion back to the
                // 0-based code that ReadPrinterProperties decodes.
                if (aPGO.Length >= 5)
                {
                    //Densidad de impresión
                    aPGO[1] = printerProperties.Density.ToString(CultureInfo.InvariantCulture);

                    //Etiqueta Externa
                    aPGO[2] = printerProperties.ExtSignal.ToString("00");

                    //Velocidad de impresión
                    aPGO[3] = printerProperties.PrintSpeed.ToString("000");

                    //Velocidad de retroceso
                    aPGO[4] = printerProperties.BackwardSpeed.ToString("000");
                }

                // Runs even when aPGO is too short to be updated, so the cached array is sent
                // unchanged in that case.
                SetPGI(aPGO);

                if (aPTO.Length >= 6)
                {
                    //Retardo de impresión
                    aPTO[1] = printerProperties.PrintDelay.ToString("0000");

                    //Retardo entre cabezales
                    aPTO[2] = printerProperties.DelayBetweenPrintheads.ToString("0000");

                    //Periodo del accionamiento de E.Valve
                    aPTO[3] = printerProperties.EValve.ToString("0000");

                    //Retardo de retorno de cabezal
                    aPTO[4] = printerProperties.HeadReturnDelay.ToString("0000");

                    //Retardo al final de ciclo
                    aPTO[5] = printerProperties.CycleEndDelay.ToString("0000");
                }

                SetPTI(aPTO);
            }
        }

        /// <summary> Lee de la impresora 4000 todos sus parámetros de configuración</summary>
        /// <returns>Propiedades de impresora</returns>
        internal override strucProperties ReadPrinterProperties()
        {
            // Starts from default values; any group whose reply is too short leaves those defaults
            // in place for its fields.
            strucProperties localStructProperties = InitializeProperties();

            // A stop is sent before each of the first two requests. The date/time request and the
            // LMR request each follow their own stop, and the later requests follow with no
            // further stop.
            SendStop();                     //Enviamos un STOP

            this.aDT = RequestNWPrinterDateTime();    //Pedimos la fecha y la hora

            SendStop();

            this.aLMR = RequestLMR();      //Pedimos los datos del LMR

            // A four-field LMR reply fills language, mirror and resistance. A three-field reply
            // fills only language and mirror, so resistance keeps its default.
            if (this.aLMR.Length >= 4)
            {
                //Leemos el lenguaje
                localStructProperties.Language = Convert.ToInt32(this.aLMR[1]);

                //Lees el parámetro del Mirror
                localStructProperties.Mirror = Convert.ToInt32(this.aLMR[2]);

                //Lees el parámetro de resistencia
                localStructProperties.Resistance = Convert.ToInt32(this.aLMR[3]);
            }
            else if (this.aLMR.Length >= 3)
            {
                //Leemos el lenguaje
                localStructProperties.Language = Convert.ToInt32(this.aLMR[1]);

                //Lees el parámetro del Mirror
                localStructProperties.Mirror = Convert.ToInt32(this.aLMR[2]);
            }

            if (this.aDT.Length >= 7)
            {
                //Creamos un datetime con la fecha y otro con la hora
                string strDate = this.aDT[1] + "." + this.aDT[2] + "." + this.aDT[3];
                string strTime = this.aDT[4] + ":" + this.aDT[5] + ":" + this.aDT[6];
                System.IFormatProvider provider = new System.Globalization.CultureInfo("de-DE", true);

                // Parsing a time-only string gives the current date with that time, so only the
                // time part of Time is meaningful. Non-numeric fields throw a FormatException.
                localStructProperties.Time = Convert.ToDateTime(strTime, provider);
                localStructProperties.Date = Convert.ToDateTime(strDate, provider);
            }

            this.aPGO = RequestPGO();        //Pedimos los datos del PGO

            if (this.aPGO.Length >= 5)
            {
                //Pasamos a leer los datos recibidos
                //Leemos el density (10,50)
                int intDensity = (Convert.ToInt16(this.aPGO[1]) + 1) * 10;
                localStructProperties.Density = Convert.ToInt32(intDensity.ToString(CultureInfo.InvariantCulture));

                //Lees el valor de la etiqueta externa
                localStructProperties.ExtSignal = Convert.ToInt32(this.aPGO[2]);

                //Lees el parámetro de Velocidad de impresión
                int velocidad = Convert.ToInt32(this.aPGO[3]);

                // Speeds are clamped to 75..250, so a reported 30 becomes 75 and 300 becomes 250.
                // The backward speed below uses the same limits.
                if (velocidad < 75)
                    velocidad = 75;

                if (velocidad > 250)
                    velocidad = 250;

                localStructProperties.PrintSpeed = velocidad;

                //Lees el parámetro de Velocidad de retroceso
                velocidad = Convert.ToInt32(this.aPGO[4]);

                if (velocidad < 75)
                    velocidad = 75;

                if (velocidad > 250)
                    velocidad = 250;

                localStructProperties.BackwardSpeed = velocidad;
            }

            //Pedimos parámetros temporales
            this.aPTO = RequestPTO();

            // All five delay values come back as plain integers in reply order: print delay, delay
            // between printheads, valve period, head return delay and cycle end delay.
            if (this.aPTO.Length >= 6)
            {
                localStructProperties.PrintDelay = Convert.ToInt32(this.aPTO[1]);
                localStructProperties.DelayBetweenPrintheads = Convert.ToInt32(this.aPTO[2]);
                localStructProperties.EValve = Convert.ToInt32(this.aPTO[3]);
                localStructProperties.HeadReturnDelay = Convert.ToInt32(this.aPTO[4]);
                localStructProperties.CycleEndDelay = Convert.ToInt32(this.aPTO[5]);
            }

            //Pedimos parámetros avanzados
            this.aATO = RequestATO();

            if (this.aATO.Length >= 3)
            {
                localStructProperties.RibbonSpeed = Convert.ToInt32(this.aATO[1]);
                localStructProperties.MechanicalLength = Convert.ToInt32(this.aATO[2]);
            }

            // Runs after the previous block as well, so with three or more fields the ribbon speed
            // is simply parsed a second time. With exactly two fields, only the ribbon speed is
            // set.
            if (this.aATO.Length >= 2)
            {
                localStructProperties.RibbonSpeed = Convert.ToInt32(this.aATO[1]);
            }

            return localStructProperties;
        }


        protected override string GetFormatHeader()
        {
            // The optimized document bounds supply the label height, width and Y position used in
            // the header.
            Rectangle oldBounds = PrinterDriverDLL.Components.DocumentFactory.GetInstance().OptimizedDocumentBounds;

            #region Opciones Impresora

            // variables para el set de Advanced Label Properties: Offset X, Offset Y, 
            // Mark X, Mark Y, Printhead Integration, Prints By Printhead, Number Of Positions, Complete Ribbon Advance,
            // Partial Ribbon Advance, Number of Ribbon Advances
            int intOffsetX = 0, intOffsetY = 0, intMarkX = 0, intMarkY = 0, intPrintsByPrinthead = 0, intNumberPositions = 0,
                intCompleteRibbonAdvance = 0, intPartialRibbonAdvance = 0, intNumberOfAdvances = 0;
            ushort intPrintheadIntegration = 0;


            #region Set de las de Advanced Label Properties activas
            // Each document setting is compared with every known key. Unknown keys are ignored,
            // and when a key repeats, the last occurrence wins. CompleteRibbonAdvance,
            // PartialRibbonAdvance and NumberOfAdvances have no entry in the
            // AdvancedLabelProperties list, so they are non-zero only when the document settings
            // carry those keys.
            foreach (var PItem in PrinterDriverDLL.Components.Settings.SettingsProxy.GetInst().AdvancedLabelProperties_InDoc)
            {
                if (PItem.Key == PropertyKeys.XOffset.ToString())
                {
                    intOffsetX = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.YOffset.ToString())
                {
                    intOffsetY = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.XMark.ToString())
                {
                    intMarkX = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.YMark.ToString())
                {
                    intMarkY = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.PrintsByPrintHead.ToString())
                {
                    intPrintsByPrinthead = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.NumberOfPositions.ToString())
                {
                    intNumberPositions = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.CompleteRibbonAdvance.ToString())
                {
                    intCompleteRibbonAdvance = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.PartialRibbonAdvance.ToString())
                {
                    intPartialRibbonAdvance = Convert.ToInt32(PItem.Value);
                }
                if (PItem.Key == PropertyKeys.NumberOfAdvances.ToString())
                {
                    intNumberOfAdvances = Convert.ToInt32(PItem.Value);
                }
                // Checks PrintheadEnabled1 to PrintheadEnabled7. Only a value of exactly "1"
                // counts, and printhead i is passed to SetBit as index i - 1, so printhead 1 maps
                // to index 0.
                for (int i = 1; i < 8; i++)
                    if (PItem.Key == PropertyKeys.PrintheadEnabled.ToString() + Convert.ToString(i))
                    {
                        if (PItem.Value == "1")
                        {
                            intPrintheadIntegration = SetBit(intPrintheadIntegration, i - 1);
                        }
                    }
            }
            #endregion

            #endregion


            var intNewHeight = oldBounds.Height;

            // Limits the height to FormatSize.Height (200). For example, a document height of 260
            // is sent as 200.
            if (intNewHeight > this.FormatSize.Height)
                intNewHeight = FormatSize.Height;

            ArrayList auxList = new ArrayList();
            string cad = "";

            // Lists each installed font that matches an internal font's printer name, adding each
            // name once even when several entries match. Each name is sent without directory or
            // extension.
            foreach (PrinterDriverDLL.Components.InstalledFontObj fu in _installedFonts)
            {
                foreach (PrinterDriverDLL.Encoders.InternalFont internalFont in _internalFonts)
                {
                    if (internalFont.PrinterFontName == fu.Fontname && !auxList.Contains(fu.Fontname))
                    {
                        auxList.Add(fu.Fontname);
                        cad = cad + "," + Path.GetFileNameWithoutExtension(internalFont.PrinterFontName);
                    }
                }
            }

            // Removes the leading comma left by the concatenation above; with no matching fonts
            // the list stays empty and the count is 0.
            if (cad.StartsWith(",", StringComparison.Ordinal))
                cad = cad.Substring(1);

            // The header is a sequence of fields separated by sK, and its order is fixed:
            // sequence, format name, label count, font count, font list with ";14", height, width,
            // offsets, marks, end-of-label wait, printhead mask, prints per printhead, positions,
            // the three ribbon values and "1". The sent height adds the bounds Y to the clamped
            // height, so Y 10 and height 260 give 210.
            return StartSeq +
                "FI" + sK +  //Sequencia + separador
                this.CurrentFormat + sK + //Nombre de formato + separador
                "0" + sK + //Etiquetas a imprimir
                auxList.Count.ToString() + sK + //Fuentes adjuntas + separador
                cad + ";14" + sK + //Lista de fuentes intercaladas y adjuntas + separador
                (intNewHeight + oldBounds.Y).ToString(CultureInfo.InvariantCulture) + sK + //Alto de etiqueta + separador
                oldBounds.Width.ToString(CultureInfo.InvariantCulture) + sK + // Ancho de etiqueta + separador
                intOffsetX.ToString() + sK +
                intOffsetY.ToString() + sK +
                intMarkX.ToString() + sK +
                intMarkY.ToString() + sK +
                0.ToString() + sK + //Se ha metido un Espera de fin de Etiqueta hasta que se pueda establecer en la opciones de impresión
                intPrintheadIntegration.ToString() + sK +
                intPrintsByPrinthead.ToString() + sK +
                intNumberPositions.ToString() + sK +
                intCompleteRibbonAdvance.ToString() + sK +
                intPartialRibbonAdvance.ToString() + sK +
                intNumberOfAdvances.ToString() + sK +
                "1"; // para la vuelta de carro (AVD)
        }

        #endregion

    }
}

namespace Tortalin.Labelparser.SELRATRA.DefinitionElement
{
    using System;
    using System.Text;
    using System.Collections.Generic;

    /// <summary>
    ///     The date element can be used for representing the current date, e.g. for control printing. Numerical and alphabetical printing formats are available.
    ///     In addition, it is possible to substitute the date counter values by free text, e.g. when using the day of the week.
    /// </summary>
    public sealed class DefinitionDate : BaseVariableDefinitionElement<DateTime>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DefinitionDate" /> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="elementBytes">The byte array of this element.</param>
        /// <param name="properties">The properties of this element.</param>
        public DefinitionDate(Label label, string properties, byte[] elementBytes)
        {
            this.Label = label;

            this.ElementCode = ElementCodeTypes.VD;
            this.ElementBytes = elementBytes;
            // Parts: [0] element name, [1] date printing options, [2] version letter with offsets
            // or the variable field reference, [3] the advance value for version V.
            string[] parts = properties.Split(Label.cTAB);
            this.ParseProperties(parts);
        }

        /// <summary>
        ///     Gets or sets the data.
        /// </summary>
        /// <value>
        ///     The data.
        /// </value>
        public List<DatePrintingOption> Data { get; set; } = new List<DatePrintingOption>();

        /// <summary>
        ///     Gets the value.
        /// </summary>
        /// <value>
        ///     The value of this date element.
        /// </value>
        public string Value => this.GetValue();

        /// <summary>
        ///     Gets or sets the sum of the seconds will add to the date value.
        /// </summary>
        /// <value>
        ///     The seconds.
        /// </value>
        public int AddSeconds { get; set; }

        /// <summary>
        ///     Gets or sets the sum of the minutes will add to the date value.
        /// </summary>
        /// <value>
        ///     The minutes.
        /// </value>
        public int AddMinutes { get; set; }

        /// <summary>
        ///     Gets or sets the sum of the hours will add to the date value.
        /// </summary>
        /// <value>
        ///     The hours.
        /// </value>
        public int AddHours { get; set; }

        /// <summary>
        ///     Gets or sets the sum of the days will add to the date value.
        /// </summary>
        /// <value>
        ///     The days.
        /// </value>
        public int AddDays { get; set; }

        /// <summary>
        ///     Gets or sets the sum of the months will add to the date value.
        /// </summary>
        /// <value>
        ///     The months.
        /// </value>
        public int AddMonths { get; set; }

        /// <summary>
        ///     Gets or sets the sum of the years will add to the date value.
        /// </summary>
        /// <value>
        ///     The years.
        /// </value>
        public int AddYears { get; set; }

        /// <summary>
        ///     Gets or sets the advance (is unknown).
        /// </summary>
        /// <value>
        ///     The advance.
        /// </value>
        public Advance Advance { get; set; }

        /// <summary>
        ///     Gets or sets the variable field.
        /// </summary>
        /// <value>
        ///     The variable field.
        /// </value>
        public BaseDefinitionElement VariableField { get; set; }

        /// <summary>
        ///     Gets or sets the variable field name.
        /// </summary>
        /// <value>
        ///     The variable field name.
        /// </value>
        public string VariableFieldName { get; set; }

        /// <summary>
        ///     Gets or sets the version.
        /// </summary>
        /// <value>
        ///     The version.
        /// </value>
        private string Version { get; set; }

        /// <summary>
        ///     Gets or sets the variable DateTime content.
        /// </summary>
        /// <value>
        ///     The variable DateTime content.
        /// </value>
        public DateTime VariableDate { get; set; }

        /// <summary>
        ///     Gets or sets the variable content.
        /// </summary>
        /// <value>
        ///     The variable content.
        /// </value>
        public override DateTime VariableContent
        {
            // The DateTime content is stored in VariableDate, so both properties always read the
            // same value.
            get => this.VariableDate;

            set => this.VariableDate = value;
        }

        /// <summary>
        ///     Assembles the date element as array of bytes, as it should be written in the label definition file.
        /// </summary>
        /// <returns>
        ///     The date element as array of bytes.
        /// </returns>
        public override byte[] AssembleString()
        {
            StringBuilder dateElement = new StringBuilder();

            // ------------------------
            //  4 - Variable Date Field
            // ------------------------
            // DATE 1: <ESC><VD>nVD11-VD26<TAB><n><del><format><del><TAB><v>nn nn nn<TAB>
            // DATE 2: <ESC><VD>nVD11-VD26<TAB><n><del><format><del><TAB><v>nn nn nn nn nn nn<TAB>
            // DATE 3: <ESC><VD>nVD11-VD26<TAB><n><del><format><del><TAB><V><nn nn nn><VD11-VD26><TAB><0><CR>
            dateElement.Append(Label.cESC.ToString() + this.ElementCode.ToString()).Append(this.ElementName).Append(Label.cTAB);

            foreach (DatePrintingOption datePrintingOption in this.Data)
            {
                // Each option starts with its two-digit date code, the width ParsePrintingOptions
                // reads.
                dateElement.Append(((int)datePrintingOption.DateCode).ToString("00"));

                if (datePrintingOption.DateTable != null)
                {
                    foreach (string day in datePrintingOption.DateTable)
                    {
                        // Each table entry is followed by a DEL delimiter, including the last one.
                        dateElement.Append(day + Label.cDEL);
                    }
                }

                if (!string.IsNullOrEmpty(datePrintingOption.Value))
                {
                    dateElement.Append(datePrintingOption.Value).Append(Label.cDEL);
                }
            }

            dateElement.Append(Label.cTAB);
            // Offsets are three digits each: days, months, years for F, with hours, minutes and
            // seconds added for O. For example F with 1 day and no other offset gives
            // "F001000000".
            if (this.Version == "F")
            {
                dateElement.Append(this.Version + this.AddDays.ToString("000"));
                dateElement.Append(this.AddMonths.ToString("000"));
                dateElement.Append(this.AddYears.ToString("000"));
            }
            else if (this.Version == "O")
            {
                dateElement.Append(this.Version + this.AddDays.ToString("000"));
                dateElement.Append(this.AddMonths.ToString("000"));
                dateElement.Append(this.AddYears.ToString("000"));
                dateElement.Append(this.AddHours.ToString("000"));
                dateElement.Append(this.AddMinutes.ToString("000"));
                dateElement.Append(this.AddSeconds.ToString("000"));
            }

            // For version V the parsed string is written only if EvaluateDefinitions found the
            // referenced element; that string, not the V letter, is the field reference.
            if (!string.IsNullOrEmpty(this.VariableFieldName) && this.VariableField != null)
            {
                dateElement.Append(this.VariableField.ElementCode.ToString() + this.VariableField.ElementName).Append(Label.cTAB).Append((int)this.Advance);
            }

            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(dateElement.ToString());

            StringBuilder buffer = new StringBuilder();
            buffer.Append(this.ElementString);

            this.ElementBytes = bytes;
            return bytes;
        }

        /// <summary>
        ///     Evaluates the definitions.
        /// </summary>
        internal override void EvaluateDefinitions()
        {
            // A null name passes this check and matches no element; only F and O elements leave
            // the name null.
            if (this.VariableFieldName != "")
            {
                foreach (BaseDefinitionElement element in this.Label.DefinitionElements)
                {
                    // There is no break, so if several elements match, the last one is kept.
                    if (element.ElementCode + element.ElementName == this.VariableFieldName)
                    {
                        this.VariableField = element;
                    }
                }
            }
        }

        /// <summary>
        ///     Parses the properties of this element.
        /// </summary>
        /// <param name="properties">The string with the properties of this element.</param>
        private void ParseProperties(string[] properties)
        {
            try
            {
                this.ElementName = properties[0];
                // Version-specific layout: F has three three-digit offsets, O has six; for any
                // other letter nothing more is parsed, and for V the whole part is kept as the
                // field name.
                this.Data = this.ParsePrintingOptions(properties[1]);

                // F - days, months, years
                // O - days, months, years, hours, minutes, seconds
                // V - variable field
                this.Version = properties[2].Substring(0, 1);
                if (this.Version == "F" || this.Version == "O")
                {
                    // Convert.ToInt16 throws above 32767, but three digits never reach it.
                    this.AddDays = Convert.ToInt16(properties[2].Substring(1, 3));
                    this.AddMonths = Convert.ToInt16(properties[2].Substring(4, 3));
                    this.AddYears = Convert.ToInt16(properties[2].Substring(7, 3));
                }

                if (this.Version == "O")
                {
                    this.AddHours = Convert.ToInt16(properties[2].Substring(10, 3));
                    this.AddMinutes = Convert.ToInt16(properties[2].Substring(13, 3));
                    this.AddSeconds = Convert.ToInt16(properties[2].Substring(16, 3));
                }
                else if (this.Version == "V")
                {
                    this.VariableFieldName = properties[2];
                    this.Advance = (Advance)Convert.ToInt16(properties[3]);
                }
            }
            catch (Exception exception)
            {
                // The message holds the properties, joined by TAB.
                throw new LabelException("Error while parsing an date element: " + string.Join(Label.cTAB.ToString(), properties), exception);
            }
        }

        private List<DatePrintingOption> ParsePrintingOptions(string printingOptions)
        {
            List<DatePrintingOption> datePrintingOptions = new List<DatePrintingOption>();
            // Each option starts with a two-digit code. The loop adds 2, and text or table cases
            // add their own consumed length to i.
            for (int i = 0; i < printingOptions.ToCharArray().Length; i += 2)
            {
                try
                {
                    DatePrintingOption option = default(DatePrintingOption);
                    var dateCode = (DateCode)Convert.ToInt16(printingOptions.Substring(i, 2));
                    option.DateCode = dateCode;

                    switch (option.DateCode)
                    {
                        case DateCode.Text:
                            // Text runs from after the code up to the next DEL; i then skips that
                            // text and its delimiter.
                            option.Value = printingOptions.Substring(i).Split(Label.cDEL)[0].Substring(2);
                            i += option.Value.Length + 1;

                            break;
                        case DateCode.DayOfWeekCode_Table:
                        case DateCode.DayOfMonthCode_Table:
                        case DateCode.MonthCode_Table:
                        case DateCode.YearCode_Table:
                        case DateCode.HourCode_Table:
                            // A table reads at most this many DEL-separated entries, e.g. 7 for
                            // day of week; each entry adds its length plus one delimiter to i.
                            int maxLength = this.GetElementsCount(option.DateCode);
                            option.DateTable = new List<string>();
                            foreach (string element in printingOptions.Substring((i + 2)).Split(Label.cDEL))
                            {
                                option.DateTable.Add(element);
                                i += element.Length + 1;
                                if (option.DateTable.Count == maxLength)
                                {
                                    break;
                                }
                            }

                            break;
                    }

                    datePrintingOptions.Add(option);
                }
                catch (Exception exception)
                {
                    throw new LabelException("Error in parsing the DateCode in label" + Environment.NewLine + exception.Message, exception);
                }
            }

            return datePrintingOptions;
        }

        /// <summary>
        /// Number of entries in each code table; 0 for codes that have no table.
        /// </summary>
        private int GetElementsCount(DateCode dateCode)
        {
            switch (dateCode)
            {
                case DateCode.DayOfWeekCode_Table:
                    return 7;
                case DateCode.DayOfMonthCode_Table:
                    return 31;
                case DateCode.MonthCode_Table:
                    return 12;
                case DateCode.YearCode_Table:
                    return 20;
                case DateCode.HourCode_Table:
                    return 24;
                default:
                    return 0;
            }
        }

        internal override string GetValue()
        {
            string value = "";
            foreach (DatePrintingOption printingOption in this.Data)
            {
                value += this.GetExpression(printingOption);
            }

            return value;
        }

        /// <summary>
        /// Returns a format token for each code, always followed by "#", so two options give e.g.
        /// "dd#MM#".
        /// </summary>
        private string GetExpression(DatePrintingOption option)
        {
            string expression = "";
            switch (option.DateCode)
            {
                case DateCode.Day_WithoutLeadingZero:
                    expression += "d";
                    break;
                case DateCode.Day:
                    expression += "dd";
                    break;
                case DateCode.WeekOfYear_WithLeadingZeros:
                    expression += "k";
                    break;
                case DateCode.DayOfWeek_ISO8601:
                    expression += "w";
                    break;
                case DateCode.NumericMonth:
                    expression += "MM";
                    break;
                case DateCode.NumericMonth_WithoutLeadingZero:
                    expression += "M";
                    break;
                case DateCode.AlphaMonth:
                    expression += "MMM";
                    break;
                case DateCode.Year_2Digits:
                    expression += "yy";
                    break;
                case DateCode.Year2Digits_WithtoutLeadingZero:
                    expression += "y";
                    break;
                case DateCode.Year_4Digits:
                    expression += "yyyy";
                    break;
                case DateCode.LastDigitOfYear:
                    expression += "v"; 
                    break;
                case DateCode.JulianDate_European:
                    expression += "J";
                    break;
                case DateCode.JulianDate_USA:
                    expression += "JJ";
                    break;
                case DateCode.Hours:
                    expression += "hh";
                    break;
                case DateCode.Minutes:
                    expression += "mm";
                    break;
                case DateCode.Seconds:
                    expression += "ss";
                    break;
                case DateCode.Text:
                    expression += option.Value;
                    break;
                case DateCode.DayOfWeek_Sunday1:
                    expression += "c2";
                    break;
                case DateCode.HourCode:
                    expression += "c5";
                    break;
                case DateCode.DayCode:  // Day layers
                    expression += "c1"; // 10 Tagesgruppen
                    break;
                case DateCode.DayOfMonthCode:
                    expression += "c1"; // 31 Tagescodes
                    break;
                case DateCode.MonthCode:
                    expression += "c3"; // 12 Monatscodes
                    break;
                case DateCode.YearCode:
                    expression += "c4"; // 16 Jahrescodes
                    break;
                case DateCode.DayOfWeekCode_Table:
                    expression += "c2";
                    break;
                case DateCode.DayOfMonthCode_Table:
                    expression += "c1";
                    break;
                case DateCode.MonthCode_Table:
                    expression += "c3";
                    break;
                case DateCode.YearCode_Table:
                    expression += "c4";
                    break;
                case DateCode.HourCode_Table:
                    expression += "c5";
                    break;
                case DateCode.AM_PM:
                    expression += option.Value;
                    break;
                case DateCode.AM_PM_Lowercase:
                    // Value may be null for AM_PM_Lowercase, since the parser sets it only for
                    // text codes, and then nothing is added.
                    expression += option.Value?.ToLower();
                    break;
            }

            return expression + "#";
        }
    }
}

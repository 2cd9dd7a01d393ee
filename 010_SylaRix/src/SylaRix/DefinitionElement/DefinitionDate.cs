/*
 * Reads a date element of a label from its tab-separated property text, keeps it as a list of
 * printing options plus date offsets, and writes it back as bytes. The constructor splits the text
 * and ParseProperties fills the name, the options, the version letter and the offsets, with
 * ParsePrintingOptions walking the option text one two-digit code at a time. EvaluateDefinitions
 * links VariableField to another element of the same label, and AssembleString writes that
 * reference only once the link is set. GetValue turns the options into a printer expression
 * through GetExpression, with each token ending in '#'.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    /// Variable date element of the label
    /// </summary>
    public sealed class DefinitionDate : BaseVariableDefinitionElement<DateTime>
    {
        #region Constructor and initializations

        /// <summary>
        /// Create an instance of the structured date element object
        /// </summary>
        /// <param name="label">The reference label object</param>
        /// <param name="properties">The raw string containing the source string for this element</param>
        /// <param name="elementBytes">The bytes of the string that define this element (including the code)</param>
        public DefinitionDate(Label label, string properties, byte[] elementBytes)
        {
            this.Label = label;
            this.ElementCode = ElementCodeTypes.VD;
            this.ElementBytes = elementBytes;

            // Split on tab: index 0 is the element name, 1 the packed printing options, 2 the
            // version string with its offsets, and 3 the advance value, which only version V
            // reads.
            string[] tmpProperties = properties.Split(Label.cTAB);

            this.ParseProperties(tmpProperties);
        }

        /// <summary>
        /// Initializes the properties of this date object
        /// </summary>
        /// <param name="properties">The array of string with the list of properties</param>
        private void ParseProperties(string[] properties)
        {
            try
            {
                // A missing index or a bad number anywhere below throws, and the catch wraps it in
                // a LabelException that carries all the properties joined back with tabs.
                this.ElementName = properties[0];

                this.Data = this.ParsePrintingOptions(properties[1]);

                // Only the first character of the version string picks the layout (F, O or V); any
                // other letter leaves every offset at zero and sets no variable field.
                this.Version = properties[2].Substring(0, 1);

                // Fixed and Offset definition
                if (this.Version == "F" || this.Version == "O")
                {
                    // F and O share one layout after the letter: three three-character fields for
                    // days, months and years, so "F001012000" gives AddDays 1, AddMonths 12,
                    // AddYears 0.
                    this.AddDays = Convert.ToInt16(properties[2].Substring(1, 3));
                    this.AddMonths = Convert.ToInt16(properties[2].Substring(4, 3));
                    this.AddYears = Convert.ToInt16(properties[2].Substring(7, 3));
                }

                if (this.Version == "O")
                {
                    // O adds three more three-character fields for hours, minutes and seconds at
                    // offsets 10, 13 and 16, so an O string is 19 characters long.
                    this.AddHours = Convert.ToInt16(properties[2].Substring(10, 3));
                    this.AddMinutes = Convert.ToInt16(properties[2].Substring(13, 3));
                    this.AddSeconds = Convert.ToInt16(properties[2].Substring(16, 3));
                }
                else if (this.Version == "V")
                {
                    // The whole version string, letter included, is kept as the field name,
                    // because EvaluateDefinitions compares it with an element's code text plus its
                    // name, such as "VI" followed by that element's name.
                    this.VariableFieldName = properties[2];
                    // properties[3] holds the numeric Advance value: 0 days, 1 months, 2 years.
                    this.Advance = (Advance)Convert.ToInt16(properties[3]);
                }
            }
            catch (Exception ex)
            {
                throw new LabelException("Error while parsing an date element: " + string.Join(Label.cTAB.ToString(), properties), ex);
            }
        }

        #endregion Constructor and initializations

        #region Assemble

        /// <summary>
        /// Reassemble the element as a single string
        /// This method overrides the default element assemble method
        /// </summary>
        /// <returns></returns>
        public override byte[] AssembleString()
        {
            StringBuilder strBuilder = new StringBuilder();

            // Header is ESC, the element code text, the element name and a tab, the same order the
            // parsed text has.
            strBuilder.Append(Label.cESC.ToString() + this.ElementCode.ToString()).Append(this.ElementName).Append(Label.cTAB);

            // Printing options
            foreach (DatePrintingOption option in this.Data)
            {
                // Date code and optional table
                strBuilder.Append(((Int32)option.DateCode).ToString("00"));

                // As table
                if (option.DateTable != null)
                {
                    // Table entries go out in stored order, each followed by the delimiter, which
                    // is the layout ParsePrintingOptions reads back using the fixed table size.
                    foreach (string value in option.DateTable)
                    {
                        strBuilder.Append(value + Label.cDEL.ToString());
                    }
                }

                // As single element
                if (!string.IsNullOrEmpty(option.Value))
                {
                    // A single value is closed by the delimiter, since the parser reads a Text
                    // value up to the next delimiter.
                    strBuilder.Append(option.Value).Append(Label.cDEL);
                }
            }

            // This tab closes the option list before the version part.
            strBuilder.Append(Label.cTAB);

            // Version
            if (this.Version == "F")
            {
                // Offsets are written zero-padded to three digits, the inverse of the fixed-width
                // parse, so values from 0 to 999 keep each field three characters wide.
                strBuilder.Append(this.Version + this.AddDays.ToString("000"));
                strBuilder.Append(this.AddMonths.ToString("000"));
                strBuilder.Append(this.AddYears.ToString("000"));
            }
            else if (this.Version == "O")
            {
                strBuilder.Append(this.Version + this.AddDays.ToString("000"));
                strBuilder.Append(this.AddMonths.ToString("000"));
                strBuilder.Append(this.AddYears.ToString("000"));
                strBuilder.Append(this.AddHours.ToString("000"));
                strBuilder.Append(this.AddMinutes.ToString("000"));
                strBuilder.Append(this.AddSeconds.ToString("000"));
            }

            // Variable field
            if (!string.IsNullOrEmpty(this.VariableFieldName) && this.VariableField != null)
            {
                // For a variable date, the linked element's code and name take the place of the
                // version string, followed by a tab and the Advance value. Nothing is written here
                // while VariableField is unset, so EvaluateDefinitions has to run first.
                strBuilder.Append(this.VariableField.ElementCode.ToString() + this.VariableField.ElementName).Append(Label.cTAB).Append((Int32)this.Advance);
            }

            // Code page 1252 maps each character to one byte, so the byte count matches the string
            // length.
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(strBuilder.ToString());

            strBuilder = new StringBuilder().Append(ElementString);

            // The rebuilt bytes replace the stored ones, so later reads of ElementBytes see the
            // reassembled form.
            this.ElementBytes = bytes;
            return bytes;
        }

        #endregion Assemble

        #region Evaluation

        /// <summary>
        /// Evaluate definition
        /// </summary>
        internal override void EvaluateDefinitions()
        {
            // Every definition element of the label is checked. If more than one matches the
            // stored name, the last match is kept.
            if (this.VariableFieldName != "")
            {
                foreach (BaseDefinitionElement element in this.Label.DefinitionElements)
                {
                    if (element.ElementCode.ToString() + element.ElementName == this.VariableFieldName)
                    {
                        this.VariableField = element;
                    }
                }
            }
        }

        #endregion Evaluation

        /// <summary>
        /// Parses the printings options
        /// </summary>
        /// <param name="printingOptions">The full list of printing options for this dynamic date as a single string</param>
        /// <returns>A list with the printing options</returns>
        private List<DatePrintingOption> ParsePrintingOptions(string printingOptions)
        {
            // i is the read position in the option text; each pass consumes a two-digit code plus
            // any payload that code carries.
            List<DatePrintingOption> ret = new List<DatePrintingOption>();
            int i = 0;

            while (i < printingOptions.ToCharArray().Length)
            {
                try
                {
                    DatePrintingOption option = new DatePrintingOption();

                    // Codes are always two digits, so "0105" yields Day and then NumericMonth.
                    string strCode = printingOptions.Substring(i, 2);

                    // Date code
                    Char charCode = (Char)Convert.ToInt16(strCode);
                    // The numeric value is cast straight to DateCode. A value with no named member
                    // lands in the default branch and is still added to the list.
                    option.DateCode = (DateCode)charCode;

                    switch (option.DateCode)
                    {
                        // No other argument, simple expression
                        case DateCode.Day:
                        case DateCode.Day_WithoutLeadingZero:
                        case DateCode.WeekOfYear_WithLeadingZeros:
                        case DateCode.DayOfWeek_ISO8601:
                        case DateCode.NumericMonth:
                        case DateCode.NumericMonth_WithoutLeadingZero:
                        case DateCode.AlphaMonth:
                        case DateCode.Year_2Digits:
                        case DateCode.Year2Digits_WithtoutLeadingZero:
                        case DateCode.Year_4Digits:
                        case DateCode.LastDigitOfYear:
                        case DateCode.JulianDate_European:
                        case DateCode.JulianDate_USA:
                        case DateCode.Hours:
                        case DateCode.Minutes:
                        case DateCode.Seconds:
                        case DateCode.WeekOfYear_WithoutLeadingZero:
                        case DateCode.DayOfWeek_Sunday1:
                        case DateCode.WeekOfYear_USA:
                        case DateCode.WeekOfYear_USA_WithoutLeadingZero:
                        case DateCode.HourCode:
                        case DateCode.DayCode:
                        case DateCode.DayOfMonthCode:
                        case DateCode.MonthCode:
                        case DateCode.YearCode:
                            break;

                        // Text
                        case DateCode.Text:
                            // Text takes everything from the code up to the first delimiter and
                            // drops the two code digits. For "17ABC" followed by the delimiter and
                            // then "01", Value is "ABC", i grows by 4 here and by 2 below, and
                            // reading resumes at index 6 on "01".
                            option.Value = printingOptions.Substring(i).Split(Label.cDEL)[0].Substring(2);
                            i += option.Value.Length + 1;
                            break;

                        // Table printings
                        // Requires first to read the number of internal element to calculate the offset
                        case DateCode.DayOfWeekCode_Table:
                        case DateCode.DayOfMonthCode_Table:
                        case DateCode.MonthCode_Table:
                        case DateCode.YearCode_Table:
                        case DateCode.HourCode_Table:
                            // The table size is fixed per code, and it tells the loop below how
                            // many delimited entries belong to this option.
                            Int32 nrOfLevels = this.GetElementsCount(option.DateCode);
                            option.DateTable = new List<string>();
                            
                            // The rest of the text after the code is split on the delimiter, and
                            // each entry taken moves i forward by its length plus one for its
                            // delimiter.
                            string[] tmpDateOptions = printingOptions.Substring(i + 2).Split(Label.cDEL);

                            foreach (var item in tmpDateOptions)
                            {
                                option.DateTable.Add(item);
                                i += item.Length + 1;

                                // Reading stops at the table size. If fewer entries remain, every
                                // remaining piece is taken, including an empty one after a
                                // trailing delimiter.
                                if (option.DateTable.Count == nrOfLevels)
                                {
                                    break;
                                }
                            }

                            break;

                        // AM/PM Marker (alphanumeric)
                        case DateCode.AM_PM:
                        case DateCode.AM_PM_Lowercase:
                        case DateCode.WeekInternatinal:
                        case DateCode.HourFormat12:
                            break;
                        default:
                            break;
                    }

                    ret.Add(option);
                }
                catch (Exception ex)
                {
                    // Any failure for one option aborts the whole parse. ParseProperties then
                    // wraps this exception a second time.
                    throw new LabelException("Error in parsing the DateCode in label" + Environment.NewLine + ex.Message, ex);
                }

                // Skips the two code digits; payload lengths were already added inside the switch.
                i += 2;
            }

            return ret;
        }

        /// <summary>
        /// Number of entries in each table code's list: 7 days of the week, 31 days of the month,
        /// 12 months, 20 years, 24 hours. Any other code returns 0.
        /// </summary>
        private Int32 GetElementsCount(DateCode dateCode)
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

        /// <summary>
        /// Gets the displayed format of this date data
        /// </summary>
        /// <returns>The displayed format of this date data</returns>
        internal override string GetValue()
        {
            // Recomputed from Data on every call; an empty option list gives an empty string.
            string strVV = "";

            foreach (DatePrintingOption option in this.Data)
            {
                strVV += this.GetExpression(option);
            }

            return strVV;
        }

        /// <summary>
        /// Maps one option to its printer format token. Several codes have no token and produce
        /// only the '#' separator.
        /// </summary>
        private string GetExpression(DatePrintingOption option)
        {
            string resultExpression = "";

            switch (option.DateCode)
            {
                case DateCode.Day_WithoutLeadingZero:
                    resultExpression += "d";
                    break;
                case DateCode.Day:
                    resultExpression += "dd";
                    break;
                case DateCode.WeekOfYear_WithLeadingZeros:
                    resultExpression += "k";
                    break;
                case DateCode.DayOfWeek_ISO8601:
                    resultExpression += "w";
                    break;
                case DateCode.NumericMonth:
                    resultExpression += "MM";
                    break;
                case DateCode.NumericMonth_WithoutLeadingZero:
                    resultExpression += "M";
                    break;
                case DateCode.AlphaMonth:
                    resultExpression += "MMM";
                    break;
                case DateCode.Year_2Digits:
                    resultExpression += "yy";
                    break;
                case DateCode.Year2Digits_WithtoutLeadingZero:
                    resultExpression += "y";
                    break;
                case DateCode.Year_4Digits:
                    resultExpression += "yyyy";
                    break;
                case DateCode.LastDigitOfYear:
                    resultExpression += "v";
                    break;
                case DateCode.JulianDate_European:
                    resultExpression += "J";
                    break;
                case DateCode.JulianDate_USA:
                    resultExpression += "JJ";
                    break;
                case DateCode.Hours:
                    resultExpression += "hh";
                    break;
                case DateCode.Minutes:
                    resultExpression += "mm";
                    break;
                case DateCode.Seconds:
                    resultExpression += "ss";
                    break;
                case DateCode.Text:
                    resultExpression += option.Value;
                    break;
                case DateCode.WeekOfYear_WithoutLeadingZero:
                    break;
                case DateCode.DayOfWeek_Sunday1:
                    resultExpression += "c2";
                    break;
                case DateCode.WeekOfYear_USA:
                    break;
                case DateCode.WeekOfYear_USA_WithoutLeadingZero:
                    break;
                case DateCode.HourCode:
                    resultExpression += "c5";
                    break;
                case DateCode.DayCode:
                    resultExpression += "c1";
                    break;
                case DateCode.DayOfMonthCode:
                    resultExpression += "c1";
                    break;
                case DateCode.MonthCode:
                    resultExpression += "c3";
                    break;
                case DateCode.YearCode:
                    resultExpression += "c4";
                    break;
                case DateCode.DayOfWeekCode_Table:
                    resultExpression += "c2";
                    break;
                case DateCode.DayOfMonthCode_Table:
                    resultExpression += "c1";
                    break;
                case DateCode.MonthCode_Table:
                    resultExpression += "c3";
                    break;
                case DateCode.YearCode_Table:
                    resultExpression += "c4";
                    break;
                case DateCode.HourCode_Table:
                    resultExpression += "c5";
                    break;
                case DateCode.HourFormat12:
                    break;
                case DateCode.AM_PM:
                    resultExpression += option.Value;
                    break;
                case DateCode.AM_PM_Lowercase:
                    // The null-conditional keeps a missing value from throwing; it adds nothing
                    // instead.
                    resultExpression += option.Value?.ToLower();
                    break;
                case DateCode.WeekInternatinal:
                    break;
                default:
                    break;
            }

            // Every option ends with '#', so Day, Text "/" and NumericMonth give "dd#/#MM#".
            return resultExpression + "#";
        }

        #region Public properties

        /// <summary>
        /// Gets the sstring structure of printing options for this date element
        /// </summary>
        public string Value
        {
            // Built again from Data on each read, so changes to Data show up at once.
            get { return this.GetValue(); }
        }

        /// <summary>
        /// Gets inner version of this element.
        /// F. Fixed date
        /// O. Offset date
        /// V. Variable date
        /// </summary>
        private string Version { get; set; }

        /// <summary>
        /// Seconds count to add to this date
        /// </summary>
        public Int32 AddSeconds { get; set; }

        /// <summary>
        /// Minutes count to add to this date
        /// </summary>
        public Int32 AddMinutes { get; set; }

        /// <summary>
        /// Hours count to add to this date
        /// </summary>
        public Int32 AddHours { get; set; }

        /// <summary>
        /// Days count to add to this date
        /// </summary>
        public Int32 AddDays { get; set; }

        /// <summary>
        /// Months count to add to this date
        /// </summary>
        public Int32 AddMonths { get; set; }

        /// <summary>
        /// Years count to add to this date
        /// </summary>
        public Int32 AddYears { get; set; }

        /// <summary>
        /// Direction to apply to this date element
        /// </summary>
        public Advance Advance { get; set; }

        /// <summary>
        /// Variable field that influences this date element
        /// </summary>
        public BaseDefinitionElement VariableField { get; set; }

        /// <summary>
        /// Name of the field the element depends on
        /// </summary>
        public string VariableFieldName { get; set; }

        /// <summary>
        /// List of printings options encapsulated in this date element
        /// </summary>
        public List<DatePrintingOption> Data { get; set; } = new List<DatePrintingOption>();

        /// <summary>
        /// Contains the value of the variable date element given as a parameter,
        /// calculating through all the options set for it
        /// </summary>
        public DateTime VariableDate { get; set; }

        /// <summary>
        /// Maps the base class's generic content onto VariableDate, so both names read and write
        /// the same value.
        /// </summary>
        public override DateTime VariableContent
        {
            get
            {
                return this.VariableDate;
            }

            set
            {
                this.VariableDate = value;
            }
        }
        #endregion Public properties
    }
}

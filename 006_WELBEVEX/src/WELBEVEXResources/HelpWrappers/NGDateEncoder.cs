/*
 * Converts date and time format expressions between three forms: a '#'-separated token string such
 * as dd#"/"#MM, a list of DateFieldProxy objects, and the control-character sequence sent to the
 * printer. SplitExpression parses the token string into fields and ConvertFieldsToExpression
 * writes them back. Both GetPrinterSequence overloads first parse the expression, then append a
 * two-digit code per field and an offset block built from the OFFSET_* and SUBSTI_* properties of
 * the DateTimeSource. GetFieldPreview and GetDateValue render the same fields for display against
 * the current clock, shifted by those offsets. The fields offered to a picker live in one static
 * list shared by every instance, which a constructor given a non-empty firmware name clears and
 * refills.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Tortalin.Common.Logging;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.Encoders;

// ReSharper disable once CheckNamespace
namespace WELBEVEX.WELBEVEXResources.HelpWrappers
{
    /// <summary>
    /// Converts the DateTime Expressions to NG Datetime Fields/Printer Sequence and vice versa
    /// </summary>
    public class NGDateEncoder : DateEncoder
    {
        /// <summary>
        /// Set only by the string constructor and read by InitFields. Whether it is empty decides
        /// whether the shared field list is rebuilt.
        /// </summary>
        private readonly string _firmware;

        /// <summary>
        /// Static, so every instance sees and returns the same list object. After a rebuild it
        /// holds 18 entries, or 19 when the firmware qualifies for the hour code field.
        /// </summary>
        private static readonly ArrayList availableFields = new ArrayList(20);

        #region Ctr

        /// <summary> Constructor. </summary>
        public NGDateEncoder()
        {
            // _firmware stays null here, so InitFields returns at once. The shared list keeps
            // whatever the last firmware-aware instance put in it, or stays empty if none was ever
            // built.
            InitFields();
        }

        /// <summary> Constructor. </summary>
        /// <param name="firmware">      Name of the firmware. </param>
        [SuppressMessage("Reliability", "CA2214:Do not call overridable methods in constructors", Justification = "<Ausstehend>")]
        public NGDateEncoder(string firmware)
        {
            // Must be assigned before InitFields runs, because InitFields reads it to decide
            // whether to fill the list.
            _firmware = firmware;
            InitFields();
        }

        #endregion Ctr

        #region Methods

        /// <summary> Initialize fields. </summary>
        private void InitFields()
        {
            // Only a non-empty firmware name rebuilds the list, so a null or empty name leaves the
            // shared contents untouched for all instances.
            if (!string.IsNullOrEmpty(_firmware))
            {
                // Clearing first keeps repeated construction from adding every field again.
                // Because the list is static, a rebuild also changes what earlier instances hand
                // out. The order of the adds below is the order GetAvailableDateFields returns.
                availableFields.Clear();
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Days, WELBEVEXRes.txtTag, true, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.CalendarWeek, WELBEVEXRes.txtKalenderwoche, true, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Weekday, WELBEVEXRes.txtWochentag, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Months, WELBEVEXRes.txtMonat, true, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.MonthName, WELBEVEXRes.txtMonatsname, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.YearShort1, WELBEVEXRes.txtJahrShort1, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.YearShort, WELBEVEXRes.txtJahrShort, true, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.YearLong, WELBEVEXRes.txtJahrLong, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Hour, WELBEVEXRes.txtHour, true, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Minute, WELBEVEXRes.txtMinute, true, true, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Second, WELBEVEXRes.txtSecond, true, true, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Julian365, WELBEVEXRes.txtJulian, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Julian20000101, WELBEVEXRes.txtUSJulian, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.Text, WELBEVEXRes.txtFreeText, false, true));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.DayCode, WELBEVEXRes.txtDayCode, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.DoWCode, WELBEVEXRes.txtDoWCode, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.MonthCode, WELBEVEXRes.txtMonthCode, false, false));
                availableFields.Add(new DateFieldProxy((int)DateFieldsSet.YearCode, WELBEVEXRes.txtYearCode, false, false));
                try
                {
                    // Takes the first run of digits in the firmware name, the major version, and
                    // compares that number with 4. For example "V4.2" gives "4" and qualifies,
                    // while "V3.1" gives "3" and does not. A name with no digits yields an empty
                    // string, and one with too many digits overflows Int16. Both throw, and the
                    // catch below swallows that, so the hour code field is simply not offered.
                    if (!string.IsNullOrEmpty(_firmware) && Convert.ToInt16(System.Text.RegularExpressions.Regex.Match(_firmware, "[0-9]+").Value) >= 4)
                    {
                        // HourCode is the only field whose presence depends on the firmware. It is
                        // added last, after the 18 fixed entries.
                        availableFields.Add(new DateFieldProxy((int)DateFieldsSet.HourCode, WELBEVEXRes.txtHourCode, false, false));
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary> Gets printer sequence. </summary>
        /// <param name="sDateField">  Date field. </param>
        /// <param name="oDateTime">   The date time. </param>
        /// <param name="upperCase">   (Optional) True to upper case. </param>
        /// <param name="oBarcode">    (Optional) The barcode. </param>
        /// <param name="bAddValue">   (Optional) True to add value. </param>
        /// <returns> The printer sequence. </returns>
        public override string GetPrinterSequence(string sDateField, DateTimeSource oDateTime, bool upperCase = false, BarcodeProxy oBarcode = null, bool bAddValue = true)
        {
            var firstChar = "";
            // Every field comes from SplitExpression, so a null expression throws there, and
            // tokens it cannot match arrive as free-text fields.
            var arList = ConvertToDateFieldList(sDateField);
            // The sequence starts with "3", followed by one code per field in expression order.
            // For example, "dd#MM#yy" parses to Days, Months and YearShort, all with leading
            // zeros, which gives "3" + "01" + "05" + "08" = "3010508".
            var builder = "3";
            var offset = "";
            var offsetConst = "000";
            foreach (DateFieldProxy oField in arList)
                switch (oField.FieldID)
                {
                    case (int)DateFieldsSet.Days:
                        // The leading-zero flag selects between two codes for the same unit: "01"
                        // for a padded day and "02" for a bare one. Months, calendar week and
                        // short year follow the same pattern below.
                        builder += oField.HasLeadingZero ? "01" : "02";
                        break;
                    case (int)DateFieldsSet.CalendarWeek:
                        builder += oField.HasLeadingZero ? "03" : "18";
                        break;
                    case (int)DateFieldsSet.Weekday:
                        builder += "04";
                        break;
                    case (int)DateFieldsSet.Months:
                        builder += oField.HasLeadingZero ? "05" : "06";
                        break;
                    case (int)DateFieldsSet.MonthName:
                        builder += "07";
                        break;
                    case (int)DateFieldsSet.YearShort:
                        builder += oField.HasLeadingZero ? "08" : "09";
                        break;
                    case (int)DateFieldsSet.YearLong:
                        builder += "10";
                        break;
                    case (int)DateFieldsSet.Hour:
                        // Hour, minute and second each have a single code whatever their
                        // leading-zero flag.
                        builder += "14";
                        break;
                    case (int)DateFieldsSet.Minute:
                        builder += "15";
                        break;
                    case (int)DateFieldsSet.Second:
                        builder += "16";
                        break;
                    case (int)DateFieldsSet.Julian365:
                        builder += "12";
                        break;
                    case (int)DateFieldsSet.Julian20000101:
                        builder += "13";
                        break;
                    case (int)DateFieldsSet.Text:
                        // A literal is written as "17", then its text, then char(3), which marks
                        // where the literal ends.
                        builder = builder + "17" + oField.Value + Convert.ToChar(3);
                        break;
                    case (int)DateFieldsSet.DoWCode:
                        // Substitution fields emit nothing, not even their code, unless the source
                        // has substitution rules and the matching SUBSTI_* property exists. The
                        // property value is appended unchanged after codes "50" to "53". This
                        // overload has no case for HourCode, so such a field adds nothing here.
                        if (oDateTime.HasSubstitutionRules)
                        {
                            // As in the version-aware overload below, DoWCode reads the week-day
                            // property and DayCode reads the day property.
                            if (oDateTime.GetProperty("SUBSTI_weekDayCode") != null)
                            {
                                builder = builder + "50" + oDateTime.GetProperty("SUBSTI_weekDayCode").PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.DayCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            if (oDateTime.GetProperty("SUBSTI_dayCode") != null)
                            {
                                builder = builder + "51" + oDateTime.GetProperty("SUBSTI_dayCode").PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.MonthCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            if (oDateTime.GetProperty("SUBSTI_monthCode") != null)
                            {
                                builder = builder + "52" + oDateTime.GetProperty("SUBSTI_monthCode").PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.YearCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            if (oDateTime.GetProperty("SUBSTI_yearCode") != null)
                            {
                                builder = builder + "53" + oDateTime.GetProperty("SUBSTI_yearCode").PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.YearShort1:
                        builder += "11";
                        break;
                }

            // The offset block is a one-digit kind followed by a three-digit amount. It is taken
            // from the first OFFSET_n present, checked in order 1 to 5: kind 1 or 2 for OFFSET_1,
            // 3 for OFFSET_2, 4 or 5 for OFFSET_3, 6 for OFFSET_4 and 7 for OFFSET_5.
            offset = "";
            if (oDateTime.GetProperty("OFFSET_1") != null)
            {
                // The property text must be an integer; anything else makes Convert.ToInt32 throw
                // a FormatException.
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_1").PropertyValue);
                // The "000" format pads to three digits: 5 becomes "005" and 42 becomes "042".
                // Larger or negative amounts widen the field, for example 1234 becomes "1234" and
                // -5 becomes "-005".
                offset = "1" + amount.ToString("000");
                // OFFSET_CONST only matters together with OFFSET_1 or OFFSET_3. It changes the
                // kind to "2" or "5" and fills offsetConst. For example, OFFSET_1 = 5 with
                // OFFSET_CONST = 2 gives offset "2005" and offsetConst "002".
                if (oDateTime.GetProperty("OFFSET_CONST") != null)
                {
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_1").PropertyValue);
                    offset = "2" + amount.ToString("000");
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_CONST").PropertyValue);
                    offsetConst = amount.ToString("000");
                }
            }
            else if (oDateTime.GetProperty("OFFSET_2") != null)
            {
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_2").PropertyValue);
                offset = "3" + amount.ToString("000");
            }
            else if (oDateTime.GetProperty("OFFSET_3") != null)
            {
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_3").PropertyValue);
                offset = "4" + amount.ToString("000");
                if (oDateTime.GetProperty("OFFSET_CONST") != null)
                {
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_3").PropertyValue);
                    offset = "5" + amount.ToString("000");
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_CONST").PropertyValue);
                    offsetConst = amount.ToString("000");
                }
            }
            else if (oDateTime.GetProperty("OFFSET_4") != null)
            {
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_4").PropertyValue);
                offset = "6" + amount.ToString("000");
            }
            else if (oDateTime.GetProperty("OFFSET_5") != null)
            {
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_5").PropertyValue);
                offset = "7" + amount.ToString("000");
            }

            // OFFSET_6 is only used when none of OFFSET_1 to OFFSET_5 has set an offset.
            if (offset.Length == 0 && oDateTime.GetProperty("OFFSET_6") == null)
            {
                // With no offset property at all, the block is kind 0 with amount 0.
                offset = "0000";
            }
            else if (offset.Length == 0)
            {
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_6").PropertyValue);
                // OFFSET_6 gets kind 8. For example, OFFSET_6 = 30 gives "8030".
                offset = "8" + amount.ToString("000");
            }

            if (offset.Length == 0)
            {
                offset = "0000";
            }

            // Final layout: the field codes, char(11), the four-character offset, the
            // three-character constant, 'F', then char(11). With no offsets, "dd#MM#yy" yields
            // "3010508" + char(11) + "0000000F" + char(11).
            builder = builder + firstChar + Convert.ToChar(11) + offset + offsetConst + 'F' + Convert.ToChar(11);
            return builder;
        }

        /// <summary> Gets printer sequence. </summary>
        /// <param name="sDateField">  Date field. </param>
        /// <param name="oDateTime">   The date time. </param>
        /// <param name="version">     The version. </param>
        /// <param name="oBarcode">    (Optional) The barcode. Not used here.</param>
        /// <returns> The printer sequence. </returns>
        public string GetPrinterSequence(string sDateField, DateTimeSource oDateTime, string version, BarcodeProxy oBarcode = null)
        {
            // This overload writes no leading "3". The field codes accumulate in firstChar, and
            // the tail after them depends on variable data and the version argument.
            var firstChar = "";
            var secondChar = "";
            // A substitution value containing char(3) counts as a separated table and gets a
            // different field code from a plain one.
            var thrChar = Convert.ToChar(3);
            var arList = ConvertToDateFieldList(sDateField);
            foreach (DateFieldProxy oField in arList)
                switch (oField.FieldID)
                {
                    case (int)DateFieldsSet.Days:
                        firstChar += oField.HasLeadingZero ? "01" : "02";
                        break;
                    case (int)DateFieldsSet.CalendarWeek:
                        firstChar += oField.HasLeadingZero ? "03" : "18";
                        break;
                    case (int)DateFieldsSet.Weekday:
                        firstChar += "04";
                        break;
                    case (int)DateFieldsSet.Months:
                        firstChar += oField.HasLeadingZero ? "05" : "06";
                        break;
                    case (int)DateFieldsSet.MonthName:
                        firstChar += "07";
                        break;
                    case (int)DateFieldsSet.YearShort:
                        firstChar += oField.HasLeadingZero ? "08" : "09";
                        break;
                    case (int)DateFieldsSet.YearLong:
                        firstChar += "10";
                        break;
                    case (int)DateFieldsSet.Hour:
                        firstChar += "14";
                        break;
                    case (int)DateFieldsSet.Minute:
                        firstChar += "15";
                        break;
                    case (int)DateFieldsSet.Second:
                        firstChar += "16";
                        break;
                    case (int)DateFieldsSet.Julian365:
                        firstChar += "12";
                        break;
                    case (int)DateFieldsSet.Julian20000101:
                        firstChar += "13";
                        break;
                    case (int)DateFieldsSet.Text:
                        firstChar = firstChar + "17" + oField.Value + Convert.ToChar(3);
                        break;
                    case (int)DateFieldsSet.DoWCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            const string propString = "SUBSTI_weekDayCode";
                            var oProp = oDateTime.GetProperty(propString);
                            if (oProp != null)
                            {
                                // For example, a week-day table containing char(3) is written as
                                // "54" followed by the table, and one without it as "50" followed
                                // by the table. Day, month, year and hour codes pair "55"/"51",
                                // "56"/"52", "57"/"53" and "61"/"22" in the same way.
                                firstChar += oProp.PropertyValue.Contains(thrChar.ToString()) ? "54" + oProp.PropertyValue : "50" + oProp.PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.DayCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            const string propString = "SUBSTI_dayCode";
                            var oProp = oDateTime.GetProperty(propString);
                            if (oProp != null)
                            {
                                firstChar += oProp.PropertyValue.Contains(thrChar.ToString()) ? "55" + oProp.PropertyValue : "51" + oProp.PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.MonthCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            const string propString = "SUBSTI_monthCode";
                            var oProp = oDateTime.GetProperty(propString);
                            if (oProp != null)
                            {
                                firstChar += oProp.PropertyValue.Contains(thrChar.ToString()) ? "56" + oProp.PropertyValue : "52" + oProp.PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.YearCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            const string propString = "SUBSTI_yearCode";
                            var oProp = oDateTime.GetProperty(propString);
                            if (oProp != null)
                            {
                                // For a separated year table, the table text is appended after
                                // "57".
                                firstChar += oProp.PropertyValue.Contains(thrChar.ToString()) ? "57" + oProp.PropertyValue : "53" + oProp.PropertyValue;
                            }
                        }

                        break;
                    // HourCode is only handled in this overload. Its plain form uses "22" and its
                    // separated form "61".
                    case (int)DateFieldsSet.HourCode:
                        if (oDateTime.HasSubstitutionRules)
                        {
                            const string propString = "SUBSTI_hourCode";
                            var oProp = oDateTime.GetProperty(propString);
                            if (oProp != null)
                            {
                                firstChar += oProp.PropertyValue.Contains(thrChar.ToString()) ? "61" + oProp.PropertyValue : "22" + oProp.PropertyValue;
                            }
                        }

                        break;
                    case (int)DateFieldsSet.YearShort1:
                        firstChar += "11";
                        break;
                }

            var offset = "";
            var encodedOffset = "";
            var offsetConst = "000";
            // Each unit defaults to "000". An OFFSET_n property fills only its own unit: 1 fills
            // days, 3 months, 4 years, 5 hours and 6 minutes. OFFSET_2 fills none of them.
            var dayOffset = "000";
            var monthOffset = "000";
            var yearOffset = "000";
            var hourOffset= "000";
            var minuteOffset = "000";
            var calW = "000"; 
            // The first OFFSET_n present wins, checked in order 1 to 6. encodedOffset records
            // which one it was: "0" for OFFSET_1 and OFFSET_2, "1" for 3, "2" for 4, "3" for 5 and
            // "4" for 6. It stays empty when none is present.
            if (oDateTime.GetProperty("OFFSET_1") != null)
            {
                encodedOffset = "0";
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_1").PropertyValue);
                dayOffset = amount.ToString("000");
                amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_1").PropertyValue);
                offset = "1" + amount.ToString("000");
                if (oDateTime.GetProperty("OFFSET_CONST") != null)
                {
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_1").PropertyValue);
                    offset = "2" + amount.ToString("000");
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_CONST").PropertyValue);
                    offsetConst = amount.ToString("000");
                }

            }
            else if (oDateTime.GetProperty("OFFSET_2") != null)
            {
                encodedOffset = "0";
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_2").PropertyValue);
                offset = "3" + amount.ToString("000");
            }
            else if (oDateTime.GetProperty("OFFSET_3") != null)
            {
                encodedOffset = "1";
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_3").PropertyValue);
                monthOffset = amount.ToString("000");
                amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_3").PropertyValue);
                offset = "4" + amount.ToString("000");
                if (oDateTime.GetProperty("OFFSET_CONST") != null)
                {
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_3").PropertyValue);
                    offset = "5" + amount.ToString("000");
                    amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_CONST").PropertyValue);
                    offsetConst = amount.ToString("000");
                }

            }
            else if (oDateTime.GetProperty("OFFSET_4") != null)
            {
                encodedOffset = "2";
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_4").PropertyValue);
                yearOffset = amount.ToString("000");
                offset = "6" + amount.ToString("000");

            }
            else if (oDateTime.GetProperty("OFFSET_5") != null)
            {
                encodedOffset = "3";
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_5").PropertyValue);
                hourOffset = amount.ToString("000");
                offset = "7" + amount.ToString("000");

            }
            else if (oDateTime.GetProperty("OFFSET_6") != null)
            {
                encodedOffset = "4";
                var amount = Convert.ToInt32(oDateTime.GetProperty("OFFSET_6").PropertyValue);
                minuteOffset = amount.ToString("000");
                offset = "8" + amount.ToString("000");
            }

            // OFFSET_SPECIAL is applied after the single offsets and overwrites all five units at
            // once, but only when the source has no variable data. It needs at least five
            // semicolon-separated integers, otherwise indexing or Convert.ToInt32 throws. For
            // example, "15;2;1;0;0" sets minutes "015", hours "002" and days "001".
            const string propString3 = "OFFSET_SPECIAL";
            var oProp3 = oDateTime.GetProperty(propString3);
            if ( oProp3 != null && !oDateTime.HasVariableData )
            {
                var specialOff = oProp3.PropertyValue;
                // The calendar-week part is "000" on every path.
                calW = "000";
                // min; hours; days; month; year
                minuteOffset = Convert.ToInt32(specialOff.Split(';')[0]).ToString("000");
                hourOffset = Convert.ToInt32(specialOff.Split(';')[1]).ToString("000");
                dayOffset = Convert.ToInt32(specialOff.Split(';')[2]).ToString("000");
                monthOffset = Convert.ToInt32(specialOff.Split(';')[3]).ToString("000");
                yearOffset = Convert.ToInt32(specialOff.Split(';')[4]).ToString("000");
            }
            if (offset.Length == 0)
            {
                offset = "0000";
            }

            // char(11) closes the list of field codes and separates it from the offset tail.
            firstChar = firstChar + secondChar + Convert.ToChar(11);

            // With a data source and variable data, the tail names the source instead of carrying
            // offsets. It holds the two-letter type from GetVarType, the source name, char(11) and
            // the single encodedOffset digit. This branch is checked before the version.
            if (oDateTime.DataSource != null && oDateTime.HasVariableData)
            {
                firstChar += GetVarType(oDateTime.DataSource) + oDateTime.DataSource.Name + Convert.ToChar(11);
                firstChar += encodedOffset;
            }
            else if (!string.IsNullOrEmpty(version) && Convert.ToUInt16(version) > 3)
            {
                firstChar += "O" + dayOffset + monthOffset + yearOffset + calW + minuteOffset + hourOffset;
            }
            else
            {
                // A null or empty version, or one of 3 or below, gets the short block: "F"
                // followed by day, month and year. For example, OFFSET_3 = 2 gives "F000002000".
                firstChar += "F" + dayOffset + monthOffset + yearOffset;
            }
            

            return firstChar;
        }

        /// <summary>
        /// Konvertiert eine Liste von DateFields in einen Ausdruck wie für das Drucksystem benötigt
        /// </summary>
        /// <param name="oDateFields"> Liste der DateFields.</param>
        /// <returns> Das resultat. </returns>
        public override string ConvertFieldsToExpression(ArrayList oDateFields)
        {
            // Builds the expression form that SplitExpression reads back. Each field becomes a
            // token and every token, the last included, is followed by "#". For example, padded
            // Days, the literal "/" and bare Months give dd#"/"#M#.
            var text = "";
            {
                foreach (DateFieldProxy oField in oDateFields)
                {
                    switch (oField.FieldID)
                    {
                        case (int)DateFieldsSet.Days:
                            if (oField.HasLeadingZero)
                            {
                                text += "dd";
                            }
                            else
                            {
                                text += "d";
                            }

                            break;
                        case (int)DateFieldsSet.CalendarWeek:
                            if (oField.HasLeadingZero)
                            {
                                text += "kk";
                            }
                            else
                            {
                                text += "k";
                            }

                            break;
                        case (int)DateFieldsSet.Weekday:
                            text += "w";
                            break;
                        case (int)DateFieldsSet.Months:
                            if (oField.HasLeadingZero)
                            {
                                text += "MM";
                            }
                            else
                            {
                                text += "M";
                            }

                            break;
                        case (int)DateFieldsSet.MonthName:
                            text += "MMM";
                            break;
                        case (int)DateFieldsSet.YearShort:
                            if (oField.HasLeadingZero)
                            {
                                text += "yy";
                            }
                            else
                            {
                                // A short year without a leading zero is written "v", because a
                                // single "y" already stands for YearShort1.
                                text += "v";
                            }

                            break;
                        case (int)DateFieldsSet.YearLong:
                            text += "yyyy";
                            break;
                        case (int)DateFieldsSet.Hour:
                            // Hour, minute and second always use two letters, so their
                            // leading-zero flag is not kept in the expression.
                            text += "hh";
                            break;
                        case (int)DateFieldsSet.Minute:
                            text += "mm";
                            break;
                        case (int)DateFieldsSet.Second:
                            text += "ss";
                            break;
                        case (int)DateFieldsSet.Julian365:
                            text += "J";
                            break;
                        case (int)DateFieldsSet.Julian20000101:
                            text += "JJ";
                            break;
                        case (int)DateFieldsSet.Text:
                            // Quotes keep a literal together as one token. SplitExpression reads a
                            // literal only up to the next double quote, so a value containing a
                            // quote comes back shorter.
                            text = text + "\"" + oField.Value + "\"";
                            break;
                        case (int)DateFieldsSet.DayCode:
                            text += "c1";
                            break;
                        case (int)DateFieldsSet.DoWCode:
                            text += "c2";
                            break;
                        case (int)DateFieldsSet.MonthCode:
                            text += "c3";
                            break;
                        case (int)DateFieldsSet.YearCode:
                            text += "c4";
                            break;
                        case (int)DateFieldsSet.HourCode:
                            text += "c5";
                            break;
                        case (int)DateFieldsSet.YearShort1:
                            text += "y";
                            break;
                        default:
                            // Any other field ID writes its Value unquoted, so on parsing it
                            // becomes a token of its own or free text.
                            text += oField.Value;
                            break;
                    }

                    text += "#";
                }

                return text;
            }
        }

        /// <summary>
        /// Konvertiert einen Ausdruck in eine Liste von DateFields
        /// </summary>
        /// <param name="sExpression"> Der Ausdruck.</param>
        /// <returns> Das resultat. </returns>
        public override ArrayList ConvertToDateFieldList(string sExpression) => SplitExpression(sExpression);

        /// <summary> Split expressions. </summary>
        /// <param name="sExpress"> The express.</param>
        /// <returns> The splitted expression. </returns>
        private ArrayList SplitExpression(string sExpress)
        {
            // Works in two passes. The first cuts the string into tokens: runs of one field
            // letter, quoted literals and other text. The second maps each token to a
            // DateFieldProxy, and any token it does not recognise becomes free text.
            var tokens = new ArrayList(20);
            var fields = new ArrayList();
            var pending = "";
            // Holds the digit read after a lone "c".
            var digit = 0;
            var pos = 0;
            while (pos < sExpress.Length)
            {
                var chr = sExpress[pos];
                // '#' is only skipped and does not flush pending text. Literal characters on both
                // sides of a '#' therefore join, for example "/#-" becomes the single token "/-".
                if (chr == '#')
                {
                    pos++;
                    continue;
                }
                if (chr == '"')
                {
                    // Text collected so far is flushed first so the tokens keep their order.
                    if (pending.Length > 0)
                    {
                        tokens.Add(pending);
                        pending = "";
                    }

                    var separator = "\"".ToCharArray()[0];
                    // Takes everything after the opening quote up to the next quote. Adding 2 to
                    // pos steps over both quote marks: for "ab"dd at position 0, quoted is "ab"
                    // and pos moves to 4. Without a closing quote the whole remainder is taken and
                    // pos ends past the string, which ends the loop.
                    var quoted = sExpress.Substring(pos + 1).Split(separator)[0];
                    pos = pos + quoted.Length + 2;
                    // The token keeps its quotes so the second pass can tell it is a literal. They
                    // are removed when the free-text item is built.
                    tokens.Add("\"" + quoted + "\"");
                    continue;
                }

                switch (chr)
                {
                    // These letters start field tokens. A run of the same letter is read as one
                    // token, so "ddMM" gives "dd" and "MM", while "ddd" gives one three-letter
                    // token that later becomes free text.
                    case 'v':
                    case 'y':
                    case 'w':
                    case 'k':
                    case 'M':
                    case 'c':
                    case 'm':
                    case 's':
                    case 'h':
                    case 'd':
                    case 'J':
                        if (pending.Length > 0)
                        {
                            tokens.Add(pending);
                            pending = "";
                        }

                        while (pos < sExpress.Length && sExpress[pos] == chr)
                        {
                            pending += sExpress[pos].ToString();
                            pos++;
                        }

                        // Only a lone "c" may take a following digit, and only 1 to 5 are
                        // accepted. For example, "c3" gives the token "c3", while "c7" leaves "c"
                        // on its own and the 7 is read next as text. A non-digit after "c" makes
                        // int.Parse throw, and each such case writes a log entry.
                        if (pos < sExpress.Length && pending == "c")
                        {
                            bool isNumber;
                            try
                            {
                                digit = int.Parse(sExpress[pos].ToString());
                                isNumber = true;
                            }
                            catch (Exception e)
                            {
                                Logger.Log(e, "", this);
                                isNumber = false;
                            }

                            if (isNumber && digit > 0 && digit < 6)
                            {
                                pending += sExpress[pos].ToString();
                                pos++;
                            }
                        }

                        if (pending != "")
                        {
                            tokens.Add(pending);
                            pending = "";
                        }

                        break;
                    default:
                        // Characters that are not field letters accumulate. They are added as a
                        // token only when the string ends, or flushed by the next field letter or
                        // quote.
                        pending += chr.ToString();
                        pos++;
                        if (pos == sExpress.Length)
                        {
                            tokens.Add(pending);
                        }

                        break;
                }
            }

            foreach (string sElement in tokens)
            {
                DateFieldProxy item;
                if (sElement != null)
                {
                    // Tokens are matched by length and then by content. Any token not matched
                    // falls out of the switch to the free-text item built below.
                    switch (sElement.Length)
                    {
                        case 1:
                            switch (sElement[0])
                            {

                                // Single-letter tokens always produce fields without a leading
                                // zero.
                                case 'd':
                                    item = new DateFieldProxy((int) DateFieldsSet.Days, WELBEVEXRes.txtTag, true, false);
                                    item.HasLeadingZero = false;
                                    fields.Add(item);
                                    continue;
                                case 'M':
                                    item = new DateFieldProxy((int) DateFieldsSet.Months, WELBEVEXRes.txtMonat, true, false);
                                    item.HasLeadingZero = false;
                                    fields.Add(item);
                                    continue;
                                case 'k':
                                    item = new DateFieldProxy((int) DateFieldsSet.CalendarWeek,
                                        WELBEVEXRes.txtKalenderwoche, false, false);
                                    fields.Add(item);
                                    item.HasLeadingZero = false;
                                    continue;
                                case 'w':
                                    item = new DateFieldProxy((int) DateFieldsSet.Weekday, WELBEVEXRes.txtWochentag, false, false);
                                    fields.Add(item);
                                    continue;
                                case 'v':
                                    item = new DateFieldProxy((int) DateFieldsSet.YearShort, WELBEVEXRes.txtJahrShort, true, false);
                                    // "v" maps to YearShort without a leading zero, so converting
                                    // back writes "v".
                                    item.HasLeadingZero = false;
                                    fields.Add(item);
                                    continue;
                                case 'y':
                                    item = new DateFieldProxy((int) DateFieldsSet.YearShort1, WELBEVEXRes.txtJahrShort1, true, false);
                                    item.HasLeadingZero = false;
                                    fields.Add(item);
                                    continue;
                                case 'J':
                                    item = new DateFieldProxy((int) DateFieldsSet.Julian365, WELBEVEXRes.txtJulian, false, false);
                                    item.HasLeadingZero = false;
                                    fields.Add(item);
                                    continue;
                            }



                            break;
                        case 2:
                            // Matching on the second character and then on the whole string means
                            // that, for example, "xd" fails the equality test and becomes free
                            // text.
                            switch (sElement[1])
                            {
                                case 'd':
                                    if (sElement == "dd")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.Days, WELBEVEXRes.txtTag, true, false);
                                        item.HasLeadingZero = true;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case 'M':
                                    if (sElement == "MM")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.Months, WELBEVEXRes.txtMonat, true, false);
                                        item.HasLeadingZero = true;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case 'k':
                                    if (sElement == "kk")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.CalendarWeek,
                                            WELBEVEXRes.txtKalenderwoche, true, false);
                                        fields.Add(item);
                                        item.HasLeadingZero = true;
                                        continue;
                                    }

                                    break;
                                case 'y':
                                    if (sElement == "yy")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.YearShort, WELBEVEXRes.txtJahrShort, true, false);
                                        item.HasLeadingZero = true;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case 'm':
                                    if (sElement == "mm")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.Minute, WELBEVEXRes.txtMinute, true, false);
                                        item.HasLeadingZero = true;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case 'h':
                                    if (sElement == "hh")
                                    {
                                        // "hh" and "ss" produce fields without a leading zero,
                                        // while "mm" produces one with it. Both the preview and
                                        // the printer codes ignore this flag for these three
                                        // units.
                                        item = new DateFieldProxy((int) DateFieldsSet.Hour, WELBEVEXRes.txtHour, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case 's':
                                    if (sElement == "ss")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.Second, WELBEVEXRes.txtSecond, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case 'J':
                                    if (sElement == "JJ")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.Julian20000101,
                                            WELBEVEXRes.txtUSJulian, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                // "c1" to "c5" map to DayCode, DoWCode, MonthCode, YearCode and
                                // HourCode, the same letters ConvertFieldsToExpression writes for
                                // them.
                                case '1':
                                    if (sElement == "c1")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.DayCode, WELBEVEXRes.txtDayCode, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case '2':
                                    if (sElement == "c2")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.DoWCode, WELBEVEXRes.txtDoWCode, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case '3':
                                    if (sElement == "c3")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.MonthCode, WELBEVEXRes.txtMonthCode, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case '4':
                                    if (sElement == "c4")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.YearCode, WELBEVEXRes.txtYearCode, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                                case '5':
                                    if (sElement == "c5")
                                    {
                                        item = new DateFieldProxy((int) DateFieldsSet.HourCode, WELBEVEXRes.txtHourCode, false, false);
                                        item.HasLeadingZero = false;
                                        fields.Add(item);
                                        continue;
                                    }

                                    break;
                            }

                            break;
                        case 3:
                            switch (sElement)
                            {
                                case "MMM":
                                    item = new DateFieldProxy((int) DateFieldsSet.MonthName, WELBEVEXRes.txtMonatsname, false, false);
                                    fields.Add(item);
                                    continue;
                            }

                            break;
                        case 4:
                            switch (sElement)
                            {
                                case "yyyy":
                                    item = new DateFieldProxy((int) DateFieldsSet.YearLong, WELBEVEXRes.txtJahrLong, false, false);
                                    item.HasLeadingZero = false;
                                    fields.Add(item);
                                    continue;
                            }

                            break;
                    }
                }

                // Every unmatched token becomes free text, with one leading and one trailing quote
                // removed if present. For example, "ab" in quotes becomes ab, "ddd" stays "ddd",
                // and "/-" stays "/-".
                item = new DateFieldProxy((int) DateFieldsSet.Text, WELBEVEXRes.txtFreeText, false, true);
                string str = sElement;
                if (str.StartsWith("\""))
                {
                    str = str.Substring(1);
                }

                if (str.EndsWith("\""))
                {
                    str = str.Substring(0, str.Length - 1);
                }

                item.Value = str;
                fields.Add(item);
            }

            return fields;
        }

        /// <summary> Gets the datetype for the DateFieldPicker. </summary>
        /// <returns> The template fields. </returns>
        public override ArrayList GetTemplateFields()
        {
            // Each entry is a preview of the current time, then char(2), then the pattern, so a
            // consumer can split the two at that character.
            var ar = new ArrayList(20);
            var dtm = DateTime.Now;
            var separator = char.ConvertFromUtf32(2);
            new GregorianCalendar(GregorianCalendarTypes.Localized);
            // Previews use .NET custom formatting with the current culture. "/" becomes the
            // culture's date separator and "MMM" its abbreviated month name, while the text after
            // char(2) keeps the pattern as written.
            ar.Add(dtm.ToString("dd/ MMM yyyy") + separator + "dd/ MMM yyyy");
            ar.Add(dtm.ToString("dd/ MMM yy") + separator + "dd/ MMM yy");
            ar.Add(dtm.ToString("dd/MM/yyyy") + separator + "dd/MM/yyyy");
            ar.Add(dtm.ToString("dd/MM/yy") + separator + "dd/MM/yy");
            ar.Add(dtm.ToString("dd/MM") + separator + "dd/MM");
            // The preview and the stored pattern are both "dd/M".
            ar.Add(dtm.ToString("dd/M") + separator + "dd/M");
            ar.Add(dtm.ToString("d/M/yy") + separator + "d/M/yy");
            ar.Add(dtm.ToString("yyyy/MM/dd") + separator + "yyyy/MM/dd");
            ar.Add(dtm.ToString("yy/MM/dd") + separator + "yy/MM/dd");
            // In .NET formatting, "hh" gives the hour on a 12-hour clock, so the preview shows,
            // for example, "03" at 15:00.
            ar.Add(dtm.ToString("hh:mm") + separator + "hh:mm");
            ar.Add(dtm.ToString("hh:mm:ss") + separator + "hh:mm:ss");
            return ar;
        }

        /// <summary> Convert Datetime Expression into the (based on given offsets) resulting string for the datetime. </summary>
        /// <param name="sFormating"> Der date wert.</param>
        /// <param name="obj">        Das object.</param>
        /// <returns> Das resultat. </returns>
        public override string GetDateValue(string sFormating, DateTimeSource obj)
        {
            // Parses the expression and joins the preview of each field with nothing in between.
            // For example, dd#"/"#MM on 7 March gives "07", the literal and "03".
            var arList = SplitExpression(sFormating);
            var text = "";
            {
                foreach (DateFieldProxy field in arList)
                {
                    text += GetFieldPreview(field, obj);
                }

                return text;
            }
        }

        /// <summary> Vorschau eines Formatstrings
        /// (Vorspann "=TIME" wird vollkommen ignoriert in der Bearbeitung).
        /// </summary>
        /// <param name="oField"> Das oField.</param>
        /// <param name="obj">    Das object.</param>
        /// <returns> Das resultat. </returns>
        public override string GetFieldPreview(DateFieldProxy oField, DateTimeSource obj)
        {
            // char(3) separates the entries of a separated substitution table. It is the same
            // character the version-aware GetPrinterSequence tests for.
            var separator = Convert.ToChar(3);
            var dateTime = DateTime.Now;
            var calendar = new GregorianCalendar(GregorianCalendarTypes.Localized);
            int value;

            // A special offset other than exactly "0;0;0;0;0" takes precedence over all OFFSET_n
            // properties. Its parts are applied in the order minutes, hours, days, months, years,
            // each only if present. For example, "30;0;1;0;0" moves the time 30 minutes and one
            // day ahead.
            if (obj.SpecialOffset != null && obj.SpecialOffset != "0;0;0;0;0")
            {
                var key = obj.SpecialOffset.Split(';');
                if (key.Length > 0)
                {
                    var minOffset = Convert.ToInt32(key[0]);
                    dateTime = dateTime.AddMinutes(minOffset);
                }
                if (key.Length > 1)
                {
                    var hourOffset = Convert.ToInt32(key[1]);
                    dateTime = dateTime.AddHours(hourOffset);
                }
                if (key.Length > 2)
                {
                    var dayOffset = Convert.ToInt32(key[2]);
                    dateTime = dateTime.AddDays(dayOffset);
                }
                if (key.Length > 3)
                {
                    var monthOffset = Convert.ToInt32(key[3]);
                    dateTime = dateTime.AddMonths(monthOffset);
                }
                if (key.Length > 4)
                {
                    var yearOffset = Convert.ToInt32(key[4]);
                    dateTime = dateTime.AddYears(yearOffset);
                }
            }
            else
            {
                var datePropertyProxy = obj.GetProperty("OFFSET_CONST");
                // OFFSET_CONST is added only to OFFSET_1, in days, and OFFSET_3, in months. For
                // example, OFFSET_1 = 3 with OFFSET_CONST = 2 shifts the date by 5 days.
                var constOffset = datePropertyProxy != null ? Convert.ToInt32(obj.GetProperty("OFFSET_CONST").PropertyValue) : 0;
                // Only the first OFFSET_n present is applied, checked in order 1 to 6.
                if (obj.GetProperty("OFFSET_1") != null)
                {
                    value = Convert.ToInt32(obj.GetProperty("OFFSET_1").PropertyValue) + constOffset;
                    dateTime = dateTime.AddDays(value);
                } 
                else if (obj.GetProperty("OFFSET_2") != null)
                {
                    // OFFSET_2 counts weeks, for example 2 becomes 14 days, and ignores the
                    // constant.
                    value = Convert.ToInt32(obj.GetProperty("OFFSET_2").PropertyValue) * 7;
                    dateTime = dateTime.AddDays(value);
                }
                else if (obj.GetProperty("OFFSET_3") != null)
                {
                    value = Convert.ToInt32(obj.GetProperty("OFFSET_3").PropertyValue) + constOffset;
                    dateTime = dateTime.AddMonths(value);
                }
                else if (obj.GetProperty("OFFSET_4") != null)
                {
                    value = Convert.ToInt32(obj.GetProperty("OFFSET_4").PropertyValue);
                    dateTime = dateTime.AddYears(value);
                }
                else if (obj.GetProperty("OFFSET_5") != null)
                {
                    value = Convert.ToInt32(obj.GetProperty("OFFSET_5").PropertyValue);
                    dateTime = dateTime.AddHours(value);
                }
                else if (obj.GetProperty("OFFSET_6") != null)
                {
                    value = Convert.ToInt32(obj.GetProperty("OFFSET_6").PropertyValue);
                    dateTime = dateTime.AddMinutes(value);
                }
            }

            var text = "";
            // The month name follows the current UI culture, not the formatting culture.
            var culture = CultureInfo.CurrentUICulture;
            switch (oField.FieldID)
            {
                case (int)DateFieldsSet.Days:
                    value = dateTime.Day;
                    // For example, day 7 shows as "07" with a leading zero and "7" without.
                    text = value.ToString(oField.HasLeadingZero ? "00" : "0");
                    break;
                case (int)DateFieldsSet.CalendarWeek:
                    value = GetCalendarweek(dateTime);
                    text = value.ToString();
                    if (oField.HasLeadingZero)
                    {
                        value = GetCalendarweek(dateTime);
                        text = value.ToString("00");
                    }

                    break;
                case (int)DateFieldsSet.Weekday:
                    // .NET numbers Sunday as 0 and Saturday as 6, so this shows a single digit
                    // from 0 to 6.
                    text = ((int)calendar.GetDayOfWeek(dateTime)).ToString("d");
                    break;
                case (int)DateFieldsSet.Months:
                    value = dateTime.Month;
                    text = value.ToString(oField.HasLeadingZero ? "00" : "0");
                    break;
                case (int)DateFieldsSet.MonthName:
                    text = dateTime.ToString("MMM", culture);
                    text = text.ToUpper();
                    // The abbreviation is upper-cased, padded, cut to three characters and
                    // trimmed. For example, "Sept." becomes "SEP", and a two-letter abbreviation
                    // keeps two letters.
                    text = (text + "   ").Substring(0, 3).Trim();
                    break;
                case (int)DateFieldsSet.YearShort:
                    value = dateTime.Year;
                    // Takes the last two digits of the year, so 2024 gives "24". The leading-zero
                    // flag is not consulted, so "v" and "yy" preview alike.
                    text = value.ToString("00").Substring(2, 2);
                    break;
                case (int)DateFieldsSet.YearLong:
                    value = dateTime.Year;
                    text = value.ToString("0000");
                    break;
                case (int)DateFieldsSet.Hour:
                    value = dateTime.Hour;
                    text = value.ToString("00");
                    break;
                case (int)DateFieldsSet.Minute:
                    value = dateTime.Minute;
                    text = value.ToString("00");
                    break;
                case (int)DateFieldsSet.Second:
                    value = dateTime.Second;
                    text = value.ToString("00");
                    break;
                case (int)DateFieldsSet.Julian365:
                    // Day of the year, padded to three digits, so 1 February gives "032".
                    value = calendar.GetDayOfYear(dateTime);
                    text = value.ToString("000");
                    break;
                case (int)DateFieldsSet.Julian20000101:
                    // Uses the day of the year of the previous day, so 1 February gives "031", and
                    // 1 January gives 365 or 366 from the year before.
                    value = calendar.AddDays(dateTime, -1).DayOfYear;
                    text = value.ToString("000");
                    break;
                case (int)DateFieldsSet.Text:
                    text = oField.Value;
                    break;
                case (int)DateFieldsSet.DayCode:
                    if (obj.GetProperty("SUBSTI_dayCode") != null)
                    {
                        // Day 1 selects the first entry. A table containing char(3) is split on
                        // it; otherwise each character is one entry. A table shorter than the day
                        // number throws. Without the property the preview shows "X".
                        var index = dateTime.Day - 1;
                        text = obj.GetProperty("SUBSTI_dayCode").PropertyValue.Contains(separator.ToString()) ? obj.GetProperty("SUBSTI_dayCode").PropertyValue.Split(separator)[index] : obj.GetProperty("SUBSTI_dayCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        text = "X";
                    }

                    break;
                case (int)DateFieldsSet.DoWCode:
                    if (obj.GetProperty("SUBSTI_weekDayCode") != null)
                    {
                        // Monday maps to 0 and Saturday to 5. Sunday's -1 is moved to 6, so the
                        // table is read Monday first and needs seven entries.
                        var index = Convert.ToInt32(((int)dateTime.DayOfWeek).ToString("d")) - 1;
                        if (index < 0)
                        {
                            index = 6;
                        }

                        text = obj.GetProperty("SUBSTI_weekDayCode").PropertyValue.Contains(separator.ToString()) ?
                                 obj.GetProperty("SUBSTI_weekDayCode").PropertyValue.Split(separator)[index] :
                                 obj.GetProperty("SUBSTI_weekDayCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        text = "X";
                    }

                    break;
                case (int)DateFieldsSet.MonthCode:
                    if (obj.GetProperty("SUBSTI_monthCode") != null)
                    {
                        var index = dateTime.Month - 1;
                        text = obj.GetProperty("SUBSTI_monthCode").PropertyValue.Contains(separator.ToString()) ? obj.GetProperty("SUBSTI_monthCode").PropertyValue.Split(separator)[index] : obj.GetProperty("SUBSTI_monthCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        text = "X";
                    }

                    break;
                case (int)DateFieldsSet.YearCode:
                    if (obj.GetProperty("SUBSTI_yearCode") != null)
                    {
                        // Takes the digit of the shifted year at the position of the current
                        // year's last digit, which for four-digit years is the last digit. For
                        // example, 2027 selects entry 7, so ten entries cover every year.
                        var index = Convert.ToInt32((dateTime.Year + "").Substring((DateTime.Now.Year + "").Length - 1, 1));
                        text = obj.GetProperty("SUBSTI_yearCode").PropertyValue.Contains(separator.ToString()) ?
                                  obj.GetProperty("SUBSTI_yearCode").PropertyValue.Split(separator)[index] :
                                  obj.GetProperty("SUBSTI_yearCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        text = "X";
                    }

                    break;
                case (int)DateFieldsSet.HourCode:
                    if (obj.GetProperty("SUBSTI_hourCode") != null)
                    {
                        value = dateTime.Hour;
                        // The 24-hour value is used directly as the index: midnight selects the
                        // first entry and 23:00 the 24th.
                        var index = Convert.ToInt32(value.ToString().Trim());
                        text = obj.GetProperty("SUBSTI_hourCode").PropertyValue.Contains(separator.ToString()) ?
                                  obj.GetProperty("SUBSTI_hourCode").PropertyValue.Split(separator)[index] :
                                  obj.GetProperty("SUBSTI_hourCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        text = "X";
                    }

                    break;
                case (int)DateFieldsSet.YearShort1:
                    value = dateTime.Year;
                    // Keeps only the last digit of the four-digit year, so 2024 gives "4".
                    text = value.ToString("0000").Substring(3, 1);
                    break;
            }

            // A free-text field is wrapped in quotes unless its text occurs in the string of
            // separator characters. For example, "/" or "/." stay bare, while "abc" becomes "abc"
            // in quotes.
            if (oField.IsFreeText && !":/.-; ".Contains(text))
            {
                return "\"" + text + "\"";
            }

            return text;
        }

        /// <summary> Gets the available fields for this expression. </summary>
        /// <returns> The available date fields. </returns>
        public override ArrayList GetAvailableDateFields() => availableFields;

        /// <summary> Gets a variable date/time type for MTX. </summary>
        /// <param name="oDSP">	Das OIDSP.</param>
        /// <returns> Das resultat. </returns>
        public string GetVarType(DataSourceProxy oDSP)
        {
            // Chooses the two-letter type code from the source's ToString text. Any text not
            // listed falls back to "VI", the same code as "Variable".
            var text = "";
            switch (oDSP.ToString())
            {
                case "Variable":
                    text = "VI";
                    break;
                case "Counter":
                    text = "VC";
                    break;
                case "DateTime":
                    text = "VD";
                    break;
                case "Formula":
                    text = "VF";
                    break;
                case "Frei":
                    text = "VX";
                    break;
                default:
                    text = "VI";
                    break;
            }

            return text;
        }

        #endregion Methods
    }
}

/*
 * Converts date and time field layouts between three forms: a list of DateFieldProxy entries, a
 * bracketed expression string such as "[D:2],[.],[M:2]", and a printer command sequence. It also
 * renders preview text. The constructor fills the palette of offered fields once, adding code
 * fields 20–24 only for an NWIMMLIPD driver. ConvertFieldsToExpression writes an expression and
 * splitExpression, called by ConvertToDateFieldList and GetDateValue, parses it back;
 * CheckFieldsToExpression validates a field list before conversion. GetPrinterSequence fills a
 * command template from an expression plus offsets on the DateTimeSource, and GetFieldPreview
 * computes each field's text from the current time shifted by the same source's offset properties.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using PrinterDriverDLL;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.Encoders;
using LorbeLia.TPModels;
using DataSource = PrinterDriverDLL.DataSources.Sources.DataSourceProxy;
using PrinterDriverDLL.DataSources.Sources.Helpers;
using PrinterDriverDLL.DataSources.ViewLayer;
using LorbeLia.LorbeLiaResources;

namespace LorbeLia.HelpWrappers
{
    /// <summary>
    /// Overrides the DateEncoder members with one shared token vocabulary. Field IDs 0–18 map to D,
    /// M, A, J, W, L, H, MM, S and T tokens, and IDs 20–24 map to X:1 to X:5, so any new field must
    /// be added consistently to InitFields, ConvertFieldsToExpression, splitExpression and
    /// GetFieldPreview.
    /// </summary>
    public class NWDateEncoder : DateEncoder
    {
        /// <summary>
        /// Carriage return that separates the bracketed header from the parameter body in the
        /// command templates built by GetPrinterSequence.
        /// </summary>
        private const string sRET = "\r";
        /// <summary>
        /// Stays null when the parameterless constructor is used. InitFields tolerates that, but
        /// GetPrinterSequence, CheckFieldsToExpression and GetFieldPreview call _driver.GetType()
        /// directly, so they need an instance built with a driver.
        /// </summary>
        private readonly PrinterDriver _driver;
        /// <summary>
        /// Palette of selectable fields, filled once by InitFields and handed out as this same
        /// instance by GetAvailableDateFields, so changes a caller makes to the returned list
        /// change this encoder's palette.
        /// </summary>
        private readonly ArrayList tempList = new ArrayList(20);

        /// <summary>
        /// Without a driver, InitFields adds only the 18 common fields and no code fields.
        /// </summary>
        public NWDateEncoder()
        {
            FieldType = "";
            InitFields();
        }

        /// <summary>
        /// The driver must be stored before InitFields runs, because InitFields reads its type and
        /// firmware to decide whether code fields are offered.
        /// </summary>
        public NWDateEncoder(PrinterDriver driver)
        {
            _driver = driver;
            FieldType = "";
            InitFields();
        }

        public string FieldType { get; set; }

        /// <summary>
        /// Adds fields in display order rather than ID order. ID 4 is never offered here, even
        /// though ConvertFieldsToExpression and splitExpression both handle it.
        /// </summary>
        private void InitFields()
        {
            tempList.Add(new DateFieldProxy(0, LorbeLiaRes.txtTag, true, true, false, 0));
            tempList.Add(new DateFieldProxy(1, LorbeLiaRes.txtMonat, true, true, false, 0));
            tempList.Add(new DateFieldProxy(2, LorbeLiaRes.txtMonatShort, false, false, 0));
            tempList.Add(new DateFieldProxy(3, LorbeLiaRes.txtMonatsname, false, false, 0));
            // ID 18, the one-digit year written as [A:1], is placed between the month name and the
            // two-digit year, so palette position and FieldID differ from this entry on.
            tempList.Add(new DateFieldProxy(18, LorbeLiaRes.txtJahrShort1, true, false, 0));
            tempList.Add(new DateFieldProxy(5, LorbeLiaRes.txtJahrShort, true, false, 0));
            tempList.Add(new DateFieldProxy(6, LorbeLiaRes.txtJahrLong, false, false, 0));
            tempList.Add(new DateFieldProxy(7, LorbeLiaRes.txtJulian, true, false, 0));
            tempList.Add(new DateFieldProxy(8, LorbeLiaRes.txtKalenderwoche, true, false, 0));
            tempList.Add(new DateFieldProxy(9, LorbeLiaRes.txtDoWCodeMonday, false, false, 0));
            tempList.Add(new DateFieldProxy(10, LorbeLiaRes.txtDoWCodeSunday, false, false, 0));
            tempList.Add(new DateFieldProxy(11, LorbeLiaRes.txtWochentagShort, false, false, 0));
            tempList.Add(new DateFieldProxy(12, LorbeLiaRes.txtWochentag, false, false, 0));
            tempList.Add(new DateFieldProxy(13, LorbeLiaRes.txtHour, true, false, false, 0));
            tempList.Add(new DateFieldProxy(14, LorbeLiaRes.txtHour12, true, false, false, 0));
            tempList.Add(new DateFieldProxy(15, LorbeLiaRes.txtMinute, true, true, false, 0));
            tempList.Add(new DateFieldProxy(16, LorbeLiaRes.txtSecond, true, true, false, 0));
            tempList.Add(new DateFieldProxy(17, LorbeLiaRes.txtAMPM, true, false, 0));
            // The exact type comparison means a class derived from NWIMMLIPD does not get the code
            // fields; only an instance of NWIMMLIPD itself does.
            if (_driver != null && _driver.GetType() == typeof(NWIMMLIPD))
            {
                tempList.Add(new DateFieldProxy(20, LorbeLiaRes.txtDayCode, false, false, 0));
                tempList.Add(new DateFieldProxy(21, LorbeLiaRes.txtDoWCode, false, false, 0));
                tempList.Add(new DateFieldProxy(22, LorbeLiaRes.txtMonthCode, false, false, 0));
                tempList.Add(new DateFieldProxy(23, LorbeLiaRes.txtYearCode, false, false, 0));
                // The hour code field (ID 24, token [X:5]) is offered only when the selected
                // firmware, as evaluated by PrinterDriver.Val, is 1 or more.
                if (PrinterDriver.Val(((NWIMMLIPD)_driver).SelectedFirmware) >= 1)
                {
                    tempList.Add(new DateFieldProxy(24, LorbeLiaRes.txtHourCode, false, false, 0));
                }
            }
        }

        /// <summary>
        /// Builds the ready-made layouts in a fixed order. Each entry is preview text for the
        /// current moment, then the character with code 2, then the expression that splitExpression
        /// and GetPrinterSequence understand. Because "/" and ":" in a .NET custom date format are
        /// replaced by the culture's date and time separators, the preview half can show, for
        /// example, "2024.03.05" while the expression still holds a literal [/].
        /// </summary>
        public override ArrayList GetTemplateFields()
        {
            ArrayList al = new ArrayList(20);
            DateTime x = DateTime.Now;
            // Separator between preview text and expression in every template entry; it is a
            // control character, so it cannot clash with visible text.
            string sF = char.ConvertFromUtf32(2);
            al.Add(x.ToString("dd.MMM.yyyy") + sF + "[D:2],[.],[M:3],[.],[A:4]"); //TAG2 MO3 JAHR4
            al.Add(x.ToString("dd.MMM.yy") + sF + "[D:2],[.],[M:3],[.],[A:2]"); //TAG2 MO3 JAHR2
            al.Add(x.ToString("dd.MM.yyyy") + sF + "[D:2],[.],[M:2],[.],[A:4]"); //TAG2 MO2 JAHR4
            al.Add(x.ToString("dd.MM.yy") + sF + "[D:2],[.],[M:2],[.],[A:2]"); //TAG2 MO2 JAHR2
            al.Add(x.ToString("d.MMM.yyyy") + sF + "[D:1],[.],[M:3],[.],[A:4]"); //TAG NMO3 JAHR4
            al.Add(x.ToString("d.MMM.yy") + sF + "[D:1],[.],[M:3],[.],[A:2]"); //TAG NMO3 JAHR2
            al.Add(x.ToString("d.M.yyyy") + sF + "[D:1],[.],[M:1],[.],[A:4]"); //TAG NMO JAHR4
            al.Add(x.ToString("d.M.yy") + sF + "[D:1],[.],[M:1],[.],[A:2]"); //TAG NMO JAHR2
            al.Add(x.ToString("dd.MM") + sF + "[D:2],[.],[M:2]"); //TAG MO
            al.Add(x.ToString("d.M") + sF + "[D:1],[.],[M:1]"); //TAG NMO
            // Year-first layouts. The delimiter token comes after the first field here, but
            // parsing treats delimiter position the same either way.
            al.Add(x.ToString("yyyy/MM/dd") + sF + "[A:4],[/],[M:2],[/],[D:2]"); //2000/02/01
            al.Add(x.ToString("yy/MM/dd") + sF + "[A:2],[/],[M:2],[/],[D:2]"); //00/02/01
            al.Add(x.ToString("yyyy/MMM/dd") + sF + "[A:4],[/],[M:3],[/],[D:2]"); //2000/FEB/01
            al.Add(x.ToString("yy/MMM/dd") + sF + "[A:2],[/],[M:3],[/],[D:2]"); //00/FEB/01
            al.Add(x.ToString("MM/dd") + sF + "[M:2],[/],[D:2]"); //02/01
            // [H:3] is the 12-hour hour token that splitExpression maps to ID 14, and [H:2] the
            // 24-hour token for ID 13. The label from resources is put in front of the time in the
            // preview text.
            al.Add(LorbeLiaRes.txtHour12 + " " + x.ToString("hh:mm") + sF + "[H:3],[:],[MM:2]"); //hh:mm
            al.Add(LorbeLiaRes.txtHour + " " + x.ToString("HH:mm") + sF + "[H:2],[:],[MM:2]"); //xx:mm
            // The weekday and calendar week templates show only their resource label as preview,
            // not a computed value.
            al.Add(LorbeLiaRes.txtWochentag + sF + "[L:4]"); //Wochentag
            al.Add(LorbeLiaRes.txtKalenderwoche + sF + "[W:1]"); //Kelenderwoche

            return (al);
        }

        /// <summary>
        /// Builds the printer command for one date object. It picks a template (image or text
        /// variant), fills day, month and year offsets from the source, reduces the expression to
        /// one delimiter plus a comma list of field tokens, and replaces every placeholder. Example
        /// with a driver other than NWIMMLIPD, Number 3, no offsets or substitution, not
        /// changeable, not seven-day batch, and sValue "[D:2],[.],[M:2],[.],[A:4]": the result is
        /// "[|D,3|]\rD,3,0,0,0,0,0,.;d:2,m:2,a:4".
        /// </summary>
        public override string GetPrinterSequence(string sValue, DateTimeSource oDate, bool upperCase = false, BarcodeProxy oBarcode = null, bool bAddValue = true)
        {
            // Every offset defaults to "0" so each @ placeholder always receives a number even
            // when no offset property is set.
            string dayOffset = "0";
            string monthOffset = "0";
            string yearOffset = "0";
            string timeOffset = "0";
            // For NWIMMLIPD only the first OFFSET_n property found, in the order 1 to 6, is used.
            // A value that is not numeric makes Convert.ToInt32 throw, and nothing here catches
            // it.
            if (_driver.GetType() == typeof(NWIMMLIPD))
            {
                if (oDate.GetProperty("OFFSET_1") != null)
                {
                    dayOffset = Convert.ToInt32(oDate.GetProperty("OFFSET_1").PropertyValue).ToString();
                }
                else if (oDate.GetProperty("OFFSET_2") != null)
                {
                    // OFFSET_2 holds weeks and is written as days. For example, a value of 3 gives
                    // a dayOffset of "21".
                    dayOffset = (Convert.ToInt32(oDate.GetProperty("OFFSET_2").PropertyValue) * 7).ToString();
                }
                else if (oDate.GetProperty("OFFSET_3") != null)
                {
                    monthOffset = (Convert.ToInt32(oDate.GetProperty("OFFSET_3").PropertyValue)).ToString();
                }
                else if (oDate.GetProperty("OFFSET_4") != null)
                {
                    yearOffset = Convert.ToInt32(oDate.GetProperty("OFFSET_4").PropertyValue).ToString();
                }
                else if (oDate.GetProperty("OFFSET_5") != null)
                {
                    int iDay = Convert.ToInt32(oDate.GetProperty("OFFSET_5").PropertyValue);
                    iDay = (iDay * 7);
                    iDay.ToString();
                }
                else if (oDate.GetProperty("OFFSET_6") != null)
                {
                    int iDay = Convert.ToInt32(oDate.GetProperty("OFFSET_6").PropertyValue);
                    iDay.ToString();
                }
            }
            else if ((oDate.SpecialOffset != null) && (oDate.SpecialOffset != "0;0;0;0;0"))
            {
                // Other drivers take offsets from SpecialOffset, laid out as
                // minutes;hours;days;months;years, the same order GetFieldPreview applies. Only
                // positions 2 to 4 reach the sequence, and missing trailing parts keep "0". For
                // example, "0;0;5;1" gives day "5", month "1" and year "0". The exact string
                // "0;0;0;0;0" skips this block.
                string[] offsets = Split(oDate.SpecialOffset, ";");
                if (offsets.Length > 0)
                {
                    string Minutes = offsets[0];
                }

                if (offsets.Length > 1)
                {
                    string Hours = offsets[1];
                }

                if (offsets.Length > 2)
                {
                    // Parts are copied as text without parsing, so any spaces are only removed by
                    // the Trim calls when the placeholders are filled.
                    dayOffset = offsets[2];
                }

                if (offsets.Length > 3)
                {
                    monthOffset = offsets[3];
                }

                if (offsets.Length > 4)
                {
                    yearOffset = offsets[4];
                }
            }

            // DateChangeable is read here once and read again directly later; both refer to the
            // same property.
            bool bFormattable = oDate.DateChangeable;

            // Placeholders: @N is the field number, @D/@M/@Y are the offsets, @T is the time
            // offset flag, <TABLE> is the substitution table, <DELIMITER> is the single separator,
            // and <FIELDS> is the comma token list. The command letter appears in both the header
            // and the body, and Replace fills every occurrence.
            string tempImageFormat = "[|D,@N|]\rD,@N,@D,@M,@Y,@T,<TABLE>,<DELIMITER>;<FIELDS>";
            // The seven-day batch variant differs from the default image template only in its
            // command letter.
            if (oDate.SevenDayBatch)
            {
                tempImageFormat = "[|H,@N|]\rH,@N,@D,@M,@Y,@T,<TABLE>,<DELIMITER>;<FIELDS>";
            }

            // The text variant (W) is used whenever the expression contains time tokens; it has no
            // offset placeholders, so day, month and year offsets do not reach time sequences.
            string tempTextFormat = "[|W,@N|]\rW,@N,<TABLE>,<DELIMITER>;<FIELDS>";
            if (bFormattable || oDate.HasSubstitutionRules)
            {
                // The F variant adds <PROMPT>, <DAY>, <MONTH> and <YEAR>, and it is the only
                // template that uses them. With substitution rules but neither a changeable date
                // nor an X: token, the image template stays D or H.
                if (oDate.DateChangeable || oDate.Value.Contains("X:"))
                {
                    tempImageFormat = "[|F,@N,0,1|]" + sRET + "F,@N,@D,@M,@Y,@T,<TABLE>,<DELIMITER>;<FIELDS>;<PROMPT>,<DAY>,<MONTH>,<YEAR>";
                }
                tempTextFormat = "[|W,@N|]" + sRET + "W,@N,<TABLE>,<DELIMITER>;<FIELDS>";
            }
            string tempFormat = tempImageFormat;
            // These substring tests select the text template. For example, "[H:2],[:],[MM:2]"
            // contains "H:". Date-only expressions keep the image template chosen above.
            if ((sValue.Contains("H:")) || (sValue.Contains("MM:")) || (sValue.Contains("S:")) || (sValue.Contains("T:")))
            {
                tempFormat = tempTextFormat;
                if (_driver.GetType() != typeof(NWIMMLIPD))
                {
                    // Drivers other than NWIMMLIPD receive the minute token as M, so "[MM:2]" is
                    // sent as "m:2" after lowercasing.
                    sValue = sValue.Replace("[MM:", "[M:");
                }
            }
            string tempFields = "";
            // Splitting on "],[" leaves the outer brackets on the first and last pieces, for
            // example "[D:2" and "A:4]". The next step removes them.
            string[] fields = sValue.Split(new string[] { "],[" }, StringSplitOptions.None);
            int j = 0;
            string Delimiter = "";
            foreach (string iField in fields)
            {
                string dField = iField;
                dField = dField.Replace("[", "").Replace("]", "");
                // A piece counts as a field token only if it is 3 or 4 characters long and
                // contains a colon, for example "D:2" or "MM:2". Anything else, such as "." or
                // ":", becomes the delimiter. When several delimiters appear, the last one wins,
                // and a 3- or 4-character delimiter that contains a colon would be taken as a
                // field.
                if (dField.Length != 3 && dField.Length != 4 || !dField.Contains(":"))
                {
                    Delimiter = dField;
                }
                else
                {
                    if (j > 0)
                        tempFields += ",";

                    // Tokens are lowercased unless upperCase is set, so "D:2" is written as "d:2";
                    // the delimiter text is never changed.
                    if (!upperCase)
                        tempFields += dField.ToLower();
                    else
                        tempFields += dField;

                    // j counts emitted fields so that the comma is written only between tokens,
                    // never in front of the first one.
                    j++;
                }
            }
            // Replace substitutes every occurrence, so the number goes into both the header and
            // the body of the template.
            tempFormat = tempFormat.Replace("@N", oDate.Number.ToString().Trim());
            tempFormat = tempFormat.Replace("@D", dayOffset.Trim());
            tempFormat = tempFormat.Replace("@M", monthOffset.Trim());
            tempFormat = tempFormat.Replace("@Y", yearOffset.Trim());
            // @T is "1" only when the source has TimeOffset set; otherwise it stays "0".
            if (oDate.TimeOffset)
            {
                timeOffset = "1";
            }
            tempFormat = tempFormat.Replace("@T", timeOffset.Trim());
            // Without substitution rules the table slot is always "0", whatever TableNumber holds.
            tempFormat = tempFormat.Replace("<TABLE>", (oDate.HasSubstitutionRules ? oDate.TableNumber.ToString() : "0"));
            tempFormat = tempFormat.Replace("<DELIMITER>", Delimiter);
            tempFormat = tempFormat.Replace("<FIELDS>", tempFields);
            // These date replacements only change the F template; in the other templates the tags
            // are absent and Replace leaves them unchanged.
            if (oDate.DateChangeable)
            {
                // An unset CurrentDate is replaced by now and written back to the source object,
                // so later calls reuse that same date.
                if (oDate.CurrentDate == DateTime.MinValue)
                    oDate.CurrentDate = DateTime.Now;

                tempFormat = tempFormat.Replace("<DAY>", oDate.CurrentDate.Day.ToString());
                tempFormat = tempFormat.Replace("<MONTH>", oDate.CurrentDate.Month.ToString());
                // The year is sent as the calendar year plus 48. For example, 2024 is written as
                // "2072".
                tempFormat = tempFormat.Replace("<YEAR>", ((oDate.CurrentDate.Year + 48)).ToString());
            }
            else
            {
                // If the date is not changeable, today's date fills the tags instead of the
                // source's CurrentDate.
                tempFormat = tempFormat.Replace("<DAY>", DateTime.Now.Day.ToString());
                tempFormat = tempFormat.Replace("<MONTH>", DateTime.Now.Month.ToString());
                tempFormat = tempFormat.Replace("<YEAR>", ((DateTime.Now.Year + 48)).ToString());
            }

            // The prefix is inserted last, so placeholder-like text inside it is left untouched.
            tempFormat = tempFormat.Replace("<PROMPT>", oDate.Prefix);
            return (tempFormat);
        }

        /// <summary>
        /// Runs three checks in order and, at the first failure, shows a message box and returns
        /// false. The checks are: at most one distinct non-empty free-text delimiter; no mix of
        /// date and time fields; and, for NWIMMLIPD only, a code field (IDs 20–24) must stand
        /// alone. Each element must be a DateFieldProxy, or the foreach cast throws.
        /// </summary>
        public override bool CheckFieldsToExpression(ArrayList oDateFields)
        {
            string sDelimiter = "";
            // The first non-empty free-text value becomes the delimiter. A later one that is
            // different and non-empty is rejected, while empty values are ignored. For example,
            // "." followed by "." passes, and "." followed by "/" fails.
            foreach (DateFieldProxy iField in oDateFields)
            {
                if (iField.IsFreeText)
                {
                    if (sDelimiter.Length > 0)
                    {
                        if (sDelimiter != iField.Value && iField.Value.Length > 0)
                        {
                            MessageBox.Show(LorbeLiaRes.OnlyOneDelimiterPossible, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            return (false);
                        }
                    }
                    if (sDelimiter.Length == 0)
                        sDelimiter = iField.Value;
                }
            }
            // With this condition, IDs below 13 or from 18 up count as date fields, and IDs 13 to
            // 17 (hour, 12-hour, minute, second, AM/PM) count as time fields. A day field together
            // with a minute field is therefore rejected.
            bool bDateField = false;
            bool bTimeField = false;
            foreach (DateFieldProxy iField in oDateFields)
            {
                if (!iField.IsFreeText)
                {
                    if (iField.FieldID < 13 || iField.FieldID == 18 || iField.FieldID >= 18)
                        bDateField = true;
                    else
                        bTimeField = true;
                }
            }
            if (bDateField && bTimeField)
            {
                MessageBox.Show(LorbeLiaRes.NoDateTimeMixtureAllowed, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return (false);
            }

            bool bCodeField = false;
            bool bElseField = false;
            int iCodeCount = 0;
            // Other drivers skip this loop, so both flags stay false and the code check below
            // always passes for them.
            if (_driver.GetType() == typeof(NWIMMLIPD))
            {
                foreach (DateFieldProxy iField in oDateFields)
                {
                    if (!iField.IsFreeText)
                    {
                        // IDs 20 to 24 are the X:1 to X:5 code fields. One of them alone passes.
                        // X:1 with D:2 fails because of the mixture, and X:1 with X:3 fails
                        // because iCodeCount reaches 2.
                        if (iField.FieldID >= 20 && iField.FieldID < 25)
                        {
                            iCodeCount++;
                            bCodeField = true;
                        }
                        else
                            bElseField = true;
                    }
                }
            }

            // The test is on the whole list, so the order of the fields does not affect the
            // outcome.
            if ((bElseField && bCodeField) || iCodeCount > 1)
            {
                MessageBox.Show(LorbeLiaRes.txtCodeMixtureNotAllowed, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Writes the expression for a field list. The delimiter token comes from the last
        /// free-text field, whatever its position, and is placed at the front. Then each
        /// non-free-text field adds its token followed by a comma. For example, Day with leading
        /// zero, ".", then Month with leading zero gives "[.],[D:2],[M:2]", and splitExpression
        /// turns that back into Day, ".", Month.
        /// </summary>
        public override string ConvertFieldsToExpression(ArrayList oDateFields)
        {
            // Each assignment overwrites the previous one, so with several free-text fields only
            // the last value is kept. An empty value still produces "[],".
            string sDelimiter = "";
            foreach (DateFieldProxy iField in oDateFields)
            {
                if (iField.IsFreeText)
                    sDelimiter = "[" + iField.Value + "],";
            }

            // IDs with no case here, such as 19, add nothing to the expression.
            foreach (DateFieldProxy iField in oDateFields)
            {
                if (!iField.IsFreeText)
                {
                    switch (iField.FieldID)
                    {
                        // The HasLeadingZero flag picks the width digit: 2 for the padded form and
                        // 1 for the plain form. The same rule applies to month, week, hour,
                        // minute, second and AM/PM.
                        case 0:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[D:2],";
                            else
                                sDelimiter += "[D:1],";
                            break;
                        case 1:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[M:2],";
                            else
                                sDelimiter += "[M:1],";
                            break;
                        case 2:
                            sDelimiter += "[M:3],";
                            break;
                        case 3:
                            sDelimiter += "[M:4],";
                            break;
                        // ID 4 becomes [A:0]; splitExpression maps [A:0] back to ID 4, and
                        // GetFieldPreview shows the fourth digit of the year for it.
                        case 4:
                            sDelimiter += "[A:0],";
                            break;
                        case 5:
                            sDelimiter += "[A:2],";
                            break;
                        case 6:
                            sDelimiter += "[A:4],";
                            break;
                        case 7:
                            if (iField.HasLeadingZero)
                            {
                                if (iField.Flags == 1)
                                    sDelimiter += "[J:3],";
                                else
                                    sDelimiter += "[J:3],";
                            }
                            else
                                sDelimiter += "[J:1],";
                            break;
                        case 8:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[W:2],";
                            else
                                sDelimiter += "[W:1],";
                            break;
                        case 9:
                            sDelimiter += "[L:1],";
                            break;
                        case 10:
                            sDelimiter += "[L:2],";
                            break;
                        case 11:
                            sDelimiter += "[L:3],";
                            break;
                        case 12:
                            sDelimiter += "[L:4],";
                            break;
                        case 13:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[H:2],";
                            else
                                sDelimiter += "[H:1],";
                            break;
                        case 14:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[H:4],";
                            else
                                sDelimiter += "[H:3],";
                            break;
                        case 15:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[MM:2],";
                            else
                                sDelimiter += "[MM:1],";
                            break;
                        case 16:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[S:2],";
                            else
                                sDelimiter += "[S:1],";
                            break;
                        case 17:
                            if (iField.HasLeadingZero)
                                sDelimiter += "[T:2],";
                            else
                                sDelimiter += "[T:1],";
                            break;
                        // ID 18, the one-digit year, uses [A:1], which is separate from ID 4's
                        // [A:0].
                        case 18:
                            sDelimiter += "[A:1],";
                            break;
                        // Code fields map in order: IDs 20 to 24 become X:1 to X:5.
                        // GetPrinterSequence selects the F template when it finds any "X:" in the
                        // expression.
                        case 20:
                            sDelimiter += "[X:1],";
                            break;
                        case 21:
                            sDelimiter += "[X:2],";
                            break;
                        case 22:
                            sDelimiter += "[X:3],";
                            break;
                        case 23:
                            sDelimiter += "[X:4],";
                            break;
                        case 24:
                            sDelimiter += "[X:5],";
                            break;
                    }
                }
            }
            // Removes the trailing comma left by the last token. An empty list gives "", and a
            // list holding only free text gives just the delimiter token.
            if (sDelimiter.EndsWith(","))
                sDelimiter = sDelimiter.Substring(0, sDelimiter.Length - 1);

            return (sDelimiter);
        }

        /// <summary>
        /// Parses an expression back into DateFieldProxy entries with splitExpression.
        /// </summary>
        public override ArrayList ConvertToDateFieldList(string sExpression)
        {
            return (splitExpression(sExpression));
        }

        /// <summary>
        /// Parses an expression into fields. It drops the first character, splits on ']' only (the
        /// first character of "],["), and strips "]" and ",[" from each piece. For
        /// "[D:2],[.],[M:2]" the pieces are "D:2", ",[.", ",[M:2" and "", which give the entries
        /// "D:2", ".", "M:2" and an empty one. An empty expression gives an empty list, and any
        /// exception inside the try returns the entries parsed so far.
        /// </summary>
        private ArrayList splitExpression(string sExpress)
        {
            string sDelimiter = "";
            ArrayList oList = new ArrayList();
            // This check is outside the try, so a null expression throws here instead of returning
            // an empty list.
            if (sExpress.Length == 0)
                return (oList);
            try
            {
                // Substring(1) assumes the expression starts with "[". A one-character expression
                // leaves one empty piece, which adds nothing.
                string[] sStrings = sExpress.Substring(1).Split("],[".ToCharArray()[0]);

                foreach (string sString in sStrings)
                {
                    // Once a delimiter has been seen and the list holds an entry, a delimiter
                    // entry is inserted before each further non-empty piece, including pieces that
                    // are delimiters themselves. Parsing "[D:2],[.],[M:2],[.],[A:4]" therefore
                    // gives Day, ".", Month, ".", ".", Year.
                    if (sDelimiter != "" && sString != "" && oList.Count > 0)
                    {
                        DateFieldProxy df = new DateFieldProxy(0, sDelimiter, true, true, 0);
                        df.Value = sDelimiter;
                        oList.Add(df);
                    }
                    // Removing "]" and ",[" turns ",[M:2" into "M:2". A delimiter that contains
                    // these characters itself would be changed by this step.
                    string sEntry = sString.Replace("]", "").Replace(",[", "");
                    switch (sEntry)
                    {
                        case "D:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(0, LorbeLiaRes.txtTag, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Tag
                                break;
                            }
                        case "D:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(0, LorbeLiaRes.txtTag, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Tag
                                break;
                            }
                        case "M:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(1, LorbeLiaRes.txtMonat, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df);//Monat
                                break;
                            }
                        case "M:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(1, LorbeLiaRes.txtMonat, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Monat
                                break;
                            }
                        case "M:3":
                            {
                                DateFieldProxy df = new DateFieldProxy(2, LorbeLiaRes.txtMonatShort, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Monat3
                                break;
                            }
                        case "M:4":
                            {
                                DateFieldProxy df = new DateFieldProxy(3, LorbeLiaRes.txtMonatsname, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Monatsname
                                break;
                            }
                        // [A:0] produces ID 4 but uses the year code label, while the code field
                        // for the year is ID 23 with token [X:4].
                        case "A:0":
                            {
                                DateFieldProxy df = new DateFieldProxy(4, LorbeLiaRes.txtYearCode, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Jahr Code
                                break;
                            }
                        case "A:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(18, LorbeLiaRes.txtJahrShort1, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Jahr1
                                break;
                            }
                        case "A:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(5, LorbeLiaRes.txtJahrShort, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Jahr kurz
                                break;
                            }
                        case "A:4":
                            {
                                DateFieldProxy df = new DateFieldProxy(6, LorbeLiaRes.txtJahrLong, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Jahr lang
                                break;
                            }
                        case "J:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(7, LorbeLiaRes.txtJulian, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Julian
                                break;
                            }
                        case "J:3":
                            {
                                DateFieldProxy df = new DateFieldProxy(7, LorbeLiaRes.txtJulian, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Julian
                                break;
                            }
                        // [J:4] produces the same padded Julian field as [J:3], with Flags set to
                        // 1.
                        case "J:4":
                            {
                                DateFieldProxy df = new DateFieldProxy(7, LorbeLiaRes.txtJulian, true, false, 0);
                                df.HasLeadingZero = true;
                                df.Flags = 1;
                                oList.Add(df); //Julian fullday
                                break;
                            }
                        case "W:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(8, LorbeLiaRes.txtKalenderwoche, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Kaldenderwoche
                                break;
                            }
                        case "W:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(8, LorbeLiaRes.txtKalenderwoche, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Kaldenderwoche
                                break;
                            }
                        case "L:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(9, LorbeLiaRes.txtDoWCodeMonday, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Tagesbuchstabe
                                break;
                            }
                        case "L:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(10, LorbeLiaRes.txtDoWCodeSunday, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Tagesbuchstabe
                                break;
                            }
                        case "L:3":
                            {
                                DateFieldProxy df = new DateFieldProxy(11, LorbeLiaRes.txtWochentagShort, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Wochentag3
                                break;
                            }
                        case "L:4":
                            {
                                DateFieldProxy df = new DateFieldProxy(12, LorbeLiaRes.txtWochentag, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Wochentag
                                break;
                            }
                        case "H:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(13, LorbeLiaRes.txtHour, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Stunde
                                break;
                            }
                        case "H:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(13, LorbeLiaRes.txtHour, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Stunde
                                break;
                            }
                        case "H:3":
                            {
                                DateFieldProxy df = new DateFieldProxy(14, LorbeLiaRes.txtHour12, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Stunde12
                                break;
                            }
                        case "H:4":
                            {
                                DateFieldProxy df = new DateFieldProxy(14, LorbeLiaRes.txtHour12, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Stunde12
                                break;
                            }
                        case "MM:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(15, LorbeLiaRes.txtMinute, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Minute
                                break;
                            }
                        case "MM:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(15, LorbeLiaRes.txtMinute, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Minute
                                break;
                            }
                        case "S:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(16, LorbeLiaRes.txtSecond, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //Sekunde
                                break;
                            }
                        case "S:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(16, LorbeLiaRes.txtSecond, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //Sekunde
                                break;
                            }
                        case "T:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(17, LorbeLiaRes.txtAMPM, true, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df); //vorm. nachm
                                break;
                            }
                        case "T:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(17, LorbeLiaRes.txtAMPM, true, false, 0);
                                df.HasLeadingZero = true;
                                oList.Add(df); //vorm. nachm
                                break;
                            }
                        case "X:1":
                            {
                                DateFieldProxy df = new DateFieldProxy(20, LorbeLiaRes.txtDayCode, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df);// Day Code
                                break;
                            }
                        case "X:2":
                            {
                                DateFieldProxy df = new DateFieldProxy(21, LorbeLiaRes.txtDoWCode, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df);
                                break;
                            }
                        case "X:3":
                            {
                                DateFieldProxy df = new DateFieldProxy(22, LorbeLiaRes.txtMonthCode, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df);
                                break;
                            }
                        case "X:4":
                            {
                                DateFieldProxy df = new DateFieldProxy(23, LorbeLiaRes.txtYearCode, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df);
                                break;
                            }
                        case "X:5":
                            {
                                DateFieldProxy df = new DateFieldProxy(24, LorbeLiaRes.txtHourCode, false, false, 0);
                                df.HasLeadingZero = false;
                                oList.Add(df);
                                break;
                            }
                        // Any piece that matches no token becomes the current delimiter, including
                        // unknown tokens such as "X:9". Empty pieces, such as the one after the
                        // last "]", leave the delimiter unchanged.
                        default:
                            if (sEntry.Length > 0)
                                sDelimiter = sEntry;
                            break;
                    }
                }
            }
            catch (Exception) { }
            // Entries come back in expression order with delimiter entries in between;
            // GetDateValue relies on that order to join the previews.
            return (oList);
        }

        /// <summary>
        /// Splits on a whole separator string. If the split throws, for example when s is null, it
        /// returns an empty array, and callers that test Length then add no offsets.
        /// </summary>
        public static string[] Split(string s, string separator)
        {
            try
            {
                return s.Split(new string[] { separator }, StringSplitOptions.None);
            }
            catch (Exception) { }
            return new string[0];
        }

        /// <summary>
        /// Builds the display text for a whole expression. It parses the expression with
        /// splitExpression, appends GetFieldPreview for each entry, and then folds doubled
        /// separators. For example, the list Day, ".", Month, ".", ".", Year on 5 March 2024 gives
        /// "05.03..2024", which becomes "05.03.2024".
        /// </summary>
        public override string GetDateValue(string sFormating, DateTimeSource obj)
        {
            ArrayList oList = splitExpression(sFormating);
            string sDate = "";
            int iDelimiterCount = 0;
            foreach (DateFieldProxy iDate in oList)
            {
                string sFieldContent = GetFieldPreview(iDate, obj);
                if (iDate.Name.Length == 1 && iDelimiterCount < 1)
                    iDelimiterCount++;
                else
                    iDelimiterCount = 0;
                if (iDelimiterCount <= 1)
                    sDate += sFieldContent;
            }
            // Each Replace makes one pass over the string, so three identical separators in a row
            // fold to two, not one.
            sDate = sDate.Replace("//", "/");
            sDate = sDate.Replace("..", ".");
            sDate = sDate.Replace("--", "-");
            sDate = sDate.Replace(";;", ";");
            sDate = sDate.Replace("  ", " ");
            sDate = sDate.Replace("::", ":");
            return (sDate);
        }


        /// <summary>
        /// Returns the display text for one field. Free text comes back unchanged. Otherwise it
        /// starts from now, applies the offset properties and then SpecialOffset, and formats the
        /// selected part of the date. Substitution lists for code and name fields are read from
        /// SUBSTI_ properties, either as entries separated by the character with code 3 or as one
        /// character per entry. A list that is too short throws. IDs that have no case return "".
        /// </summary>
        public override string GetFieldPreview(DateFieldProxy oField, DateTimeSource obj)
        {
            if (oField.IsFreeText)
                return (oField.Value);

            // The offsets below move this value step by step. An Add call that throws, such as a
            // step past year 9999, is caught and leaves the value as it was before that step.
            DateTime previewTime = DateTime.Now;
            GregorianCalendar gregCal = new GregorianCalendar();
            gregCal.CalendarType = GregorianCalendarTypes.Localized;

            int iDay = 0;
            int iMonth = 0;
            int iYear = 0;
            int iDays = 0;
            int iHour = 0;
            int constant = 0;
            char delimiter = Convert.ToChar(0x03);

            //Add constant offset
            if (obj.GetProperty("OFFSET_CONST") != null)
            {
                // OFFSET_CONST is added to the OFFSET_1 day count, the OFFSET_2 week count and the
                // OFFSET_3 month count, but not to the OFFSET_4 year count. A non-numeric value
                // throws, since no Convert call here is inside a try.
                constant = Convert.ToInt32(obj.GetProperty("OFFSET_CONST").PropertyValue);
            }
            if (_driver.GetType() == typeof(NWIMMLIPD))
            {
                // OFFSET_1 is tested on its own, not as part of the else-if chain, so it combines
                // with the first of OFFSET_2 to OFFSET_4 found. For example, OFFSET_1 = 2,
                // OFFSET_CONST = 1 and OFFSET_3 = 1 give +3 days and +2 months.
                if (obj.GetProperty("OFFSET_1") != null)
                {
                    iDay = Convert.ToInt32(obj.GetProperty("OFFSET_1").PropertyValue);
                    iDay = iDay + constant;
                    try
                    {
                        previewTime = previewTime.AddDays(iDay);
                    }
                    catch (Exception) { }
                }
                // OFFSET_2 counts weeks. A value of 2 with a constant of 0 moves the preview
                // forward 14 days.
                if (obj.GetProperty("OFFSET_2") != null)
                {
                    iDays = Convert.ToInt32(obj.GetProperty("OFFSET_2").PropertyValue);
                    iDays = iDays + constant;
                    try
                    {
                        previewTime = previewTime.AddDays(iDays * 7);
                    }
                    catch (Exception) { }
                }
                else if (obj.GetProperty("OFFSET_3") != null)
                {
                    iMonth = Convert.ToInt32(obj.GetProperty("OFFSET_3").PropertyValue);
                    iMonth = iMonth + constant;
                    try
                    {
                        previewTime = previewTime.AddMonths(iMonth);
                    }
                    catch (Exception) { }
                }
                else if (obj.GetProperty("OFFSET_4") != null)
                {
                    // The year offset is applied without the constant.
                    iYear = Convert.ToInt32(obj.GetProperty("OFFSET_4").PropertyValue);
                    try
                    {
                        previewTime = previewTime.AddYears(iYear);
                    }
                    catch (Exception) { }
                }
                else if (obj.GetProperty("OFFSET_5") != null)
                {
                    int iDay1 = Convert.ToInt32(obj.GetProperty("OFFSET_5").PropertyValue);
                    iDay1 = (iDay1 * 7);
                    try
                    {
                        previewTime = previewTime.AddHours(iDay1);
                    }
                    catch (Exception) { }
                }
                else if (obj.GetProperty("OFFSET_6") != null)
                {
                    iHour = Convert.ToInt32(obj.GetProperty("OFFSET_6").PropertyValue);
                    iHour = (iHour * 7);
                    try
                    {
                        previewTime = previewTime.AddHours(iHour);
                    }
                    catch (Exception) { }
                }
            }
            else
            {
                // Drivers other than NWIMMLIPD use the same day, week, month and year rules,
                // without the two extra branches.
                if (obj.GetProperty("OFFSET_1") != null)
                {
                    iDay = Convert.ToInt32(obj.GetProperty("OFFSET_1").PropertyValue);
                    iDay = iDay + constant;
                    try
                    {
                        previewTime = previewTime.AddDays(iDay);
                    }
                    catch (Exception) { }
                }
                if (obj.GetProperty("OFFSET_2") != null)
                {
                    int iDay1 = Convert.ToInt32(obj.GetProperty("OFFSET_2").PropertyValue);
                    iDay1 = iDay1 + constant;
                    try
                    {
                        previewTime = previewTime.AddDays((iDay1 * 7));
                    }
                    catch (Exception) { }
                }
                else if (obj.GetProperty("OFFSET_3") != null)
                {
                    iMonth = Convert.ToInt32(obj.GetProperty("OFFSET_3").PropertyValue);
                    iMonth = iMonth + constant;
                    try
                    {
                        previewTime = previewTime.AddMonths(iMonth);
                    }
                    catch (Exception) { }
                }
                else if (obj.GetProperty("OFFSET_4") != null)
                {
                    iYear = Convert.ToInt32(obj.GetProperty("OFFSET_4").PropertyValue);
                    try
                    {
                        previewTime = previewTime.AddYears(iYear);
                    }
                    catch (Exception) { }
                }
            }

            // SpecialOffset is applied after the OFFSET_ properties and for every driver, in the
            // order minutes;hours;days;months;years. For example, "30;2;0;0;0" adds 30 minutes and
            // then 2 hours. These calls are not inside a try, so a non-numeric part or an
            // out-of-range result throws.
            if ((obj.SpecialOffset != null) && (obj.SpecialOffset != "0;0;0;0;0"))
            {
                string[] offsets = Split(obj.SpecialOffset, ";");
                if (offsets.Length > 0)
                {
                    previewTime = previewTime.AddMinutes(Convert.ToInt32(offsets[0]));
                }
                if (offsets.Length > 1)
                {
                    previewTime = previewTime.AddHours(Convert.ToInt32(offsets[1]));
                }
                if (offsets.Length > 2)
                {
                    previewTime = previewTime.AddDays(Convert.ToInt32(offsets[2]));
                }
                if (offsets.Length > 3)
                {
                    previewTime = previewTime.AddMonths(Convert.ToInt32(offsets[3]));
                }
                if (offsets.Length > 4)
                {
                    previewTime = previewTime.AddYears(Convert.ToInt32(offsets[4]));
                }
            }


            // Stays empty for any FieldID that matches no case below.
            string dtContent = "";
            switch (oField.FieldID)
            {
                case 0: //Tag mit 0
                    dtContent = previewTime.Day.ToString(oField.HasLeadingZero ? "00" : "0");//1.Feld Tag
                    break;
                case 1: //Monat1
                    dtContent = previewTime.Month.ToString(oField.HasLeadingZero ? "00" : "0");//2.Feld Monat
                    break;
                case 2: //Monat3
                    // The abbreviation uses the UI culture, is padded with spaces before being cut
                    // to 3 characters, then uppercased and trimmed. An English "Mar" gives "MAR",
                    // and a 2-letter abbreviation keeps its 2 letters.
                    dtContent = (previewTime.ToString("MMM", CultureInfo.CurrentUICulture) + "   ").Substring(0, 3).ToUpper().Trim();
                    break;
                case 3: //Monatsname
                    {
                        // Table 255 shows the month name in the current culture as it is. Any
                        // other table uppercases it and may replace it with a substitution entry.
                        if (obj.TableNumber == 255)
                            dtContent = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Convert.ToInt16(previewTime.ToString("MM")));
                        else
                        {
                            dtContent = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(Convert.ToInt16(previewTime.ToString("MM"))).ToUpper();

                            // The entry is chosen by month minus 1, so March uses index 2. In the
                            // single-character form, a value such as twelve letters gives one
                            // letter per month.
                            if (obj.GetProperty("SUBSTI_monthCode") != null && obj.HasSubstitutionRules)
                            {                              
                                int index = (Convert.ToInt32(previewTime.Month) - 1);
                                if(obj.GetProperty("SUBSTI_monthCode").PropertyValue.Contains(delimiter.ToString()))
                                    dtContent = obj.GetProperty("SUBSTI_monthCode").PropertyValue.Split(delimiter)[index];
                                else
                                    dtContent = obj.GetProperty("SUBSTI_monthCode").PropertyValue[index].ToString();
                            }

                        }
                        break;
                    }
                case 4: //Jahr1
                    // Takes the fourth character of the year, so 2024 gives "4". A year with fewer
                    // than four digits makes Substring throw.
                    dtContent = previewTime.Year.ToString("0").Substring(3, 1);
                    break;
                case 5: //Jahr2
                    // Two-digit year from the "yy" format: 2024 gives "24".
                    dtContent = previewTime.ToString("yy");//2.Feld Jahr
                    break;
                case 6: //Jahr4
                    dtContent = previewTime.Year.ToString("0000");//2.Feld Jahr
                    break;
                case 7: //Julian+ Tag des Jahres
                    // Day of the year from 1 to 366. 5 February gives "36", or "036" with leading
                    // zero.
                    if (!oField.HasLeadingZero)
                        dtContent = previewTime.DayOfYear.ToString();
                    else
                        dtContent = previewTime.DayOfYear.ToString("000");

                    break;
                case 8: // Kalenderwoche
                    // Week number from the current culture's calendar with the FirstFourDayWeek
                    // rule and Monday as the first day. Near the turn of the year this .NET rule
                    // can give 53 where ISO 8601 gives 1.
                    int week = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                        previewTime, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                    if (!oField.HasLeadingZero)
                        dtContent = week.ToString();
                    else
                        dtContent = week.ToString("00");

                    break;
                case 9: // Wochentag im Monat(Monday Start)
                    // The DayOfWeek enum value as a number: Sunday is 0, Monday is 1, and so on up
                    // to Saturday, which is 6.
                    dtContent = ((int)previewTime.DayOfWeek).ToString();//3.Feld Wochentag
                    break;
                case 10: // Wochentag im Monat(Sunday Start)
                    // The loop always ends on a Monday, whose enum value is 1, so the result is
                    // the weekday value plus 1: Sunday gives 1 and Saturday gives 7.
                    DateTime monday = previewTime;
                    while (monday.DayOfWeek != DayOfWeek.Monday)
                        monday = monday.AddDays(-1);

                    // For example, on a Wednesday the result is 1 + 3 = "4".
                    dtContent = ((((int)monday.DayOfWeek) + (int)previewTime.DayOfWeek)).ToString();//3.Feld Wochentag
                    break;
                case 11: // Wochentag Kurz
                    dtContent = previewTime.ToString("ddd", CultureInfo.CurrentCulture);//3.Feld Wochentag
                    break;
                case 12: // Wochentag
                    // The English enum name in capitals, such as "TUESDAY", whatever the culture.
                    // Table 255 keeps the mixed-case name, and substitution rules replace it.
                    dtContent = previewTime.DayOfWeek.ToString().ToUpper();//3.Feld Wochentag
                    
                    if (obj.TableNumber == 255)
                        dtContent = previewTime.DayOfWeek.ToString();
                        
                    else if (obj.HasSubstitutionRules && obj.GetProperty("SUBSTI_weekDayCode") != null)
                    {
                        // Maps Monday to 0 through Saturday to 5 and moves Sunday from -1 to 6, so
                        // the substitution list needs seven entries starting with Monday.
                        int index = (Convert.ToInt32(previewTime.DayOfWeek.ToString("d")) - 1);
                        if (index < 0)
                            index = 6;

                        if (obj.GetProperty("SUBSTI_weekDayCode").PropertyValue.Contains(delimiter.ToString()))
                            dtContent = obj.GetProperty("SUBSTI_weekDayCode").PropertyValue.Split(delimiter)[index];
                        else
                            dtContent = obj.GetProperty("SUBSTI_weekDayCode").PropertyValue[index].ToString();
                    }

                    break;
                case 13: //Stunde
                    if (!oField.HasLeadingZero)
                        dtContent = previewTime.Hour.ToString();
                    else
                        dtContent = previewTime.Hour.ToString("00");

                    break;
                case 14: //12 Stunde
                    // "hh" is never "00", because midnight and noon give "12", so trimming zeros
                    // leaves at least one digit: "09" becomes "9".
                    if (!oField.HasLeadingZero)
                        dtContent = (previewTime.ToString("hh")).TrimStart('0');
                    else
                        dtContent = previewTime.ToString("hh");

                    break;
                case 15: //Minuten
                    if (!oField.HasLeadingZero)
                        dtContent = previewTime.Minute.ToString();
                    else
                        dtContent = previewTime.Minute.ToString("00");

                    break;
                case 16: //Sekunden
                    if (!oField.HasLeadingZero)
                        dtContent = previewTime.Second.ToString();
                    else
                        dtContent = previewTime.Second.ToString("00");

                    break;
                case 17: //AMPM
                    // AM/PM always uses the en-US designators. The leading-zero flag adds a space
                    // in front instead of padding, giving " PM".
                    if (!oField.HasLeadingZero)
                        dtContent = previewTime.ToString("tt", new CultureInfo("en-US", false).DateTimeFormat);
                    else
                        dtContent = " " + previewTime.ToString("tt", new CultureInfo("en-US", false).DateTimeFormat);

                    break;
                case 18: //1-stellig Jahr
                    // Second digit of the two-digit year: 2024 gives "4", the same result as ID 4
                    // for four-digit years.
                    dtContent = previewTime.ToString("yy").Substring(1, 1);
                    break;
                case 20: //Tages Code //Day Code
                    //ArmExceptionGuard
                    if (obj.GetProperty("SUBSTI_dayCode") != null)
                    {
                        // The day of the month minus 1 gives an index from 0 to 30, so the day
                        // code list needs 31 entries. Without the property, the field shows "X".
                        int index = (Convert.ToInt32(previewTime.Day) - 1);
                        if (index < 0)
                            index = 0;

                        if (obj.GetProperty("SUBSTI_dayCode").PropertyValue.Contains(delimiter.ToString()))
                            dtContent = obj.GetProperty("SUBSTI_dayCode").PropertyValue.Split(delimiter)[index];
                        else
                            dtContent = obj.GetProperty("SUBSTI_dayCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        dtContent = "X";
                    }
                    break;
                case 21: //Tages Code2 //Weekday Code2
                    //ArmExceptionGuard
                    if (obj.GetProperty("SUBSTI_weekDayCode") != null)
                    {
                        // Monday becomes 0 and Saturday 5. Sunday's -1 is raised to 0, so Sunday
                        // uses the same entry as Monday.
                        int index = (Convert.ToInt32(previewTime.DayOfWeek.ToString("d")) - 1);
                        if (index < 0)
                            index = 0;

                        if (obj.GetProperty("SUBSTI_weekDayCode").PropertyValue.Contains(delimiter.ToString()))
                            dtContent = obj.GetProperty("SUBSTI_weekDayCode").PropertyValue.Split(delimiter)[index];
                        else
                            dtContent = obj.GetProperty("SUBSTI_weekDayCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        dtContent = "X";
                    }
                    break;

                case 22: //Monats Code //Month Code
                    //ArmExceptionGuard
                    if (obj.GetProperty("SUBSTI_monthCode") != null)
                    {
                        // The month minus 1 gives an index from 0 to 11, so 12 entries are needed.
                        int index = (Convert.ToInt32(previewTime.Month) - 1);
                        if (index < 0)
                            index = 0;

                        if (obj.GetProperty("SUBSTI_monthCode").PropertyValue.Contains(delimiter.ToString()))
                            dtContent = obj.GetProperty("SUBSTI_monthCode").PropertyValue.Split(delimiter)[index];
                        else
                            dtContent = obj.GetProperty("SUBSTI_monthCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        dtContent = "X";
                    }
                    break;

                case 23: //Jahr Code //Year Code

                    //ArmExceptionGuard
                    if (obj.GetProperty("SUBSTI_yearCode") != null)
                    {
                        // The last digit of the year is the index, so 2024 uses entry 4 and the
                        // list needs 10 entries.
                        int index = (Convert.ToInt32(previewTime.Year.ToString().Substring(previewTime.Year.ToString().Length - 1, 1)));

                        if (index < 0)
                            index = 0;

                        if (obj.GetProperty("SUBSTI_yearCode").PropertyValue.Contains(delimiter.ToString()))
                            dtContent = obj.GetProperty("SUBSTI_yearCode").PropertyValue.Split(delimiter)[index];
                        else
                            dtContent = obj.GetProperty("SUBSTI_yearCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        dtContent = "X";
                    }
                    break;

                case 24: //Hour Code
                    //ArmExceptionGuard
                    if (obj.GetProperty("SUBSTI_hourCode") != null)
                    {
                        // The 24-hour hour is the index, from 0 to 23, so the hour code list needs
                        // 24 entries.
                        int index = (Convert.ToInt32(previewTime.Hour));

                        if (index < 0)
                            index = 0;

                        if (obj.GetProperty("SUBSTI_hourCode").PropertyValue.Contains(delimiter.ToString()))
                            dtContent = obj.GetProperty("SUBSTI_hourCode").PropertyValue.Split(delimiter)[index];
                        else
                            dtContent = obj.GetProperty("SUBSTI_hourCode").PropertyValue[index].ToString();
                    }
                    else
                    {
                        dtContent = "X";
                    }
                    break;
            }
            return dtContent;
        }

        /// <summary>
        /// Returns the palette built by InitFields in its display order, as the same list instance
        /// each time.
        /// </summary>
        public override ArrayList GetAvailableDateFields()
        {
            return (tempList);
        }
    }
}

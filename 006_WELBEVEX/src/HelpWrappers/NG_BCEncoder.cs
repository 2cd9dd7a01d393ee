/*
 * Turns a BarcodeProxy into the text command a printer driver sends for one barcode, and reports
 * where that barcode should be placed. A single instance is created on first use through
 * getInstance and shared after that. The only state it keeps is that instance and the terminator
 * character. There are three overloads of GetBarcodeSequence. The "B" form writes position, height
 * and angle first, then line widths and a counter, variable or fixed data section. The "#B" form
 * first corrects the position the same way the PointF overload does, then adds a data-source part
 * and fields specific to the barcode type, using private lookups for type IDs and matrix version
 * numbers.
 */
using System;
using System.Linq;
using System.Text;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL;
using System.Drawing;
using System.Windows.Forms;

namespace WELBEVEX.HelpWrappers
{
    public class NG_BCEncoder
    {
        /// <summary>
        /// Created by the first getInstance call and returned unchanged by every later call.
        /// </summary>
        private static NG_BCEncoder myInstance;

        /// <summary>
        /// The character with code 11 is appended after each variable-length text part, such as a
        /// prompt, prefix, suffix, data value or data source name, so the end of that part can be
        /// found. Fixed-width numeric fields get no terminator.
        /// </summary>
        readonly char cTER = Convert.ToChar(11);

        #region "Constructor"
        /// <summary>
        /// The constructor is private, so the only way to get an instance is through getInstance.
        /// </summary>
        private NG_BCEncoder()
        {

        }

        /// <summary>
        /// Returns the instance of the NG_BCEncoder
        /// </summary>
        /// <returns></returns>
        public static NG_BCEncoder getInstance()
        {
            // The instance is created once, when it is first needed; every later call returns that
            // same object.
            if (myInstance == null)
            {
                myInstance = new NG_BCEncoder();
            }
            return myInstance;
        }
        #endregion

        #region "Methods"

        #region "LXChart"
        /// <summary>
        /// Builds a "B"-prefixed sequence in this order: the type ID, then X, Y and height as
        /// five-digit whole numbers, then the angle code and "UD". After that come four two-digit
        /// line widths, a readable-line digit and a data section that starts with S, V or F. X and
        /// Y are written as given, without the corrections applied by the other two overloads.
        /// Example: Code 128 at angle 0 with x 12.4, y 300 and height 80 starts "B00" "00012"
        /// "00300" "00080" "0" "UD".
        /// </summary>
        public string GetBarcodeSequence(BarcodeProxy oBarcode, float x, float y, float width, float height)
        {
            string thisbarcode = "";
            // Collects everything after the header; it is appended to thisbarcode once, at the
            // end.
            string Properties_Part = "";
            //Determine the drawing angle-- from
            //The specified values in the PDI
            string strAngle = "0";
            // newheight stays 0 when the angle is not one of the four listed cases, so the height
            // field then becomes "00000".
            float newheight = 0;
            float newX = x;
            float newY = y;
            // The cast drops any fraction, so 90.5 becomes 90. Other values, such as 45, fall
            // through the switch and keep angle code "0".
            int iAngle = (int)oBarcode.Angle;
            switch (iAngle)
            {
                case 0:
                    strAngle = "0";
                    newheight = height;
                    break;
                // At 90 and 270 degrees the bars run along the given width, so the width is
                // written into the height field.
                case 90:
                    strAngle = "1";
                    newheight = width;
                    break;
                case 180:
                    strAngle = "2";
                    newheight = height;
                    break;
                case 270:
                    strAngle = "3";
                    newheight = width;
                    break;
            }
            // The "00000" format rounds each float to a whole number and pads it to five digits. A
            // value above 99999 gives a longer field, and a negative value gets a leading minus
            // sign; both shift every field that follows.
            thisbarcode = "B" + this.getBarcodeTypeID(oBarcode) + newX.ToString("00000") + newY.ToString("00000") + newheight.ToString("00000") + strAngle + "UD";

            // Four two-digit widths come next. For UPCE they are thin, wide (LineWidth × Relation)
            // and two zeros. For EAN8 they are thin followed by the wide width three times. Any
            // other type gets 1×, 2×, 3× and 4× the line width. Example: LineWidth 3 in the
            // default case gives "03060912".
            switch (oBarcode.BarcodeType)
            {
                case BarcodeProxy.eBarcodeType.UPCE:
                    {
                        Properties_Part = Properties_Part + (oBarcode.LineWidth.ToString("00")) + (oBarcode.LineWidth * oBarcode.Relation).ToString("00") +
                            (0).ToString("00") + (0).ToString("00");
                        break;
                    }
                case BarcodeProxy.eBarcodeType.EAN8:
                    {
                        // Example: LineWidth 2 and Relation 2.5 give a wide width of 5, so this
                        // appends "02050505".
                        Properties_Part = Properties_Part + (oBarcode.LineWidth.ToString("00")) + (oBarcode.LineWidth * oBarcode.Relation).ToString("00") +
                                (oBarcode.LineWidth * oBarcode.Relation).ToString("00") + (oBarcode.LineWidth * oBarcode.Relation).ToString("00");
                        break;
                    }

                default:
                    {
                        Properties_Part = Properties_Part + (oBarcode.LineWidth.ToString("00")) + ((oBarcode.LineWidth * 2).ToString("00")) +
                            ((oBarcode.LineWidth * 3).ToString("00")) + ((oBarcode.LineWidth * 4).ToString("00"));
                        break;
                    }
            }
            // Convert.ToByte on a bool yields 1 or 0, so the readable-line flag is always one
            // digit.
            Properties_Part = Properties_Part + System.Convert.ToByte(oBarcode.HasReadableLine).ToString();

            // The counter check comes first, so a barcode flagged as both counter and variable is
            // encoded as a counter. The counter branch requires DataSource to actually be a
            // Counter, because the cast throws otherwise.
            if (oBarcode.IsCounter)
            {
                Properties_Part += "S";
                // Start, stop, step, duration and reset are each padded on the left with '0' to
                // seven characters. PadLeft never shortens text, so longer values widen their
                // field. Example: StartValue "15" becomes "0000015".
                Properties_Part += (((Counter)oBarcode.DataSource).StartValue).PadLeft(7, '0');
                Properties_Part += (((Counter)oBarcode.DataSource).StopValue).PadLeft(7, '0');
                // Convert.ToInt32 on the step text throws FormatException for non-numeric text and
                // returns 0 for a null string.
                if (System.Convert.ToInt32(((Counter)oBarcode.DataSource).StepValue) > 0)
                {
                    Properties_Part += (((Counter)oBarcode.DataSource).StepValue).PadLeft(7, '0');
                }
                else
                {
                    Properties_Part += (((Counter)oBarcode.DataSource).StepValue).PadLeft(7, '0');
                }
                Properties_Part += (((Counter)oBarcode.DataSource).Duration).PadLeft(7, '0');
                Properties_Part += (((Counter)oBarcode.DataSource).ResetValue).PadLeft(7, '0');
                // Pad character, then prefix plus terminator, then suffix plus two terminators.
                // With the terminator added after the branches, a counter section ends with three
                // terminators in a row.
                Properties_Part += (oBarcode.DataSource.PadChar);
                Properties_Part += (oBarcode.DataSource.Prefix + cTER.ToString());
                Properties_Part += (oBarcode.DataSource.Suffix + cTER.ToString() + cTER.ToString());
            }
            else if (oBarcode.IsVariable)
            {
                Properties_Part += "V";
                // Prompt must not be null here, because Length is read from it directly.
                if (((VariableText)oBarcode.DataSource).Prompt.Length > 0)
                {
                    Properties_Part += (((VariableText)oBarcode.DataSource).Prompt + cTER);
                }
                else
                {
                    // When the prompt is empty, the barcode's name is used as the prompt text
                    // instead.
                    Properties_Part += (oBarcode.Name + cTER.ToString()); //Set prompt to default name, if none is given
                }
                // The data follows the prompt terminator directly; its own terminator is added
                // once, after the branches.
                Properties_Part += (oBarcode.ValueWithoutChecksum);
            }
            else
            {
                // Fixed-data branch. ITF-14 keeps its full Value, checksum included. Code 2/5
                // Interleaved drops exactly one leading '0', so "0123456" becomes "123456" and
                // "00123" becomes "0123". Every other subtype uses the value without its checksum.
                Properties_Part += "F";
                if (oBarcode.BarcodeSubType == "ITF-14")
                {
                    Properties_Part += (oBarcode.Value);
                }
                else if (oBarcode.BarcodeSubType == "Code 2/5 Interleaved")
                {
                    if (oBarcode.Value.StartsWith("0"))
                    {
                        Properties_Part += (oBarcode.Value).Substring(1);
                    }
                    else
                    {
                        Properties_Part += (oBarcode.Value);
                    }
                }
                else
                {
                    Properties_Part += (oBarcode.ValueWithoutChecksum);
                }
            }
            // Every data branch, counter, variable and fixed, ends with this single terminator.
            Properties_Part += cTER.ToString();

            // The final string is the header followed by the properties and data section, with
            // nothing in between.
            thisbarcode = thisbarcode + Properties_Part;

            return thisbarcode;
        }

        /// <summary>
        /// Returns only the corrected origin for the barcode, using the same correction rules as
        /// the "#B" overload, but builds no string. Callers can use it to place a barcode without
        /// encoding it.
        /// </summary>
        public PointF GetBarcodeSequence(BarcodeProxy oBarcode, float x, float y)
        {
            float newX = x;
            float newY = y;

            // The correction is LineWidth × 5 for the listed subtypes. "Code-93" and every
            // unlisted subtype leave it at 0. Example: LineWidth 2 gives 10.
            float lBarcodeCorrectionX = 0;

            switch (oBarcode.BarcodeSubType)
            {
                case "UPC A":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2; ;
                    break;
                case "Databar":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "PDF417":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "EAN-13":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "EAN-8":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "Code 128":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "Code-93":
                    break;
            }

            // Only EAN_128 without a readable line is moved, by twice the correction. X goes down
            // at 0 and 270 degrees, Y goes down at 90, and nothing moves at 180. The correction
            // depends on the subtype string, so an EAN_128 whose subtype is not listed above moves
            // by 0. Example: subtype "Code 128", LineWidth 2, angle 0 and x 100 gives x 80.
            if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.EAN_128)
            {
                //If there is no readable line, correct by a few points towards the left-hand side
                if (oBarcode.HasReadableLine == false)
                {
                    switch ((int)oBarcode.Angle)
                    {
                        case 0:
                            newX = newX - (2 * lBarcodeCorrectionX);
                            break;
                        case 90:
                            newY = newY - (2 * lBarcodeCorrectionX);
                            break;
                        case 180:
                            break;
                        case 270:
                            newX = newX - (2 * lBarcodeCorrectionX);
                            break;
                    }
                }
            }
            else if (oBarcode.BarcodeSubType == "QR-Code")
            {
                newX = newX + (oBarcode.ModuleSize / 4);
            }
            else if (oBarcode.BarcodeSubType == "Hanxin-Code")
            {
                newX = newX + (oBarcode.ModuleSize / 4);
            }

            // Y is returned unchanged except in the EAN_128 case at 90 degrees.
            PointF retPoint = new PointF(newX, newY);
            return retPoint;
        }
        #endregion



        /// <summary>
        /// Returns the Barcode sequence of given barcode instance for GDI26
        /// </summary>
        /// <param name="oBarcode">Barcode instance for which the sequence has to be created</param>
        /// <returns>Barcode sequence in order to print</returns>
        public string GetBarcodeSequence(BarcodeProxy oBarcode, float x, float y, float width, float height, string version)
        {
            // Builds the "#B" sequence. It first repeats, inline, the position correction of the
            // PointF overload. Then it writes the type ID, corrected X and Y, the angle code and
            // an invert digit, followed by the data-source part and a property block chosen by
            // BarcodeType. Unlike the "B" form, the height sits inside the property block, and the
            // 2D types write Height × 12 rather than the given height.
            string thisbarcode = "";

            //Determine the drawing angle-- from
            //The specified values in the PDI
            string strAngle = "0";
            // newheight starts at the given height, so an unlisted angle keeps the height here
            // instead of writing "00000" as the "B" form does.
            float newheight = height;
            float newX = x;
            float newY = y;
            int iAngle = (int)oBarcode.Angle;
            switch (iAngle)
            {
                case 0:
                    strAngle = "0";
                    newheight = height;
                    break;
                case 90:
                    strAngle = "1";
                    newheight = width;
                    break;
                case 180:
                    strAngle = "2";
                    newheight = height;
                    break;
                case 270:
                    strAngle = "3";
                    newheight = width;
                    break;
            }

            // The table below must stay in step with the PointF overload, or the two methods will
            // place the same barcode differently.
            float lBarcodeCorrectionX = 0;

            switch (oBarcode.BarcodeSubType)
            {
                case "UPC A":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2; ;
                    break;
                case "Databar":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "PDF417":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "EAN-13":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "EAN-8":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "Code 128":
                    lBarcodeCorrectionX = (oBarcode.LineWidth * 10) / 2;
                    break;
                case "Code-93":
                    break;
            }

            // Example: an EAN_128 with subtype "Code 128", LineWidth 3, no readable line and angle
            // 90 has its Y reduced by 30.
            if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.EAN_128)
            {
                //If there is no readable line, correct by a few points towards the left-hand side
                if (oBarcode.HasReadableLine == false)
                {
                    switch ((int)oBarcode.Angle)
                    {
                        case 0:
                            newX = newX - (2 * lBarcodeCorrectionX);
                            break;
                        case 90:
                            newY = newY - (2 * lBarcodeCorrectionX);
                            break;
                        case 180:
                            break;
                        case 270:
                            newX = newX - (2 * lBarcodeCorrectionX);
                            break;
                    }
                }
            }
            else if (oBarcode.BarcodeSubType == "QR-Code")
            {
                // The same quarter-module shift as in the PointF overload.
                newX = newX + (oBarcode.ModuleSize / 4);
            }
            else if (oBarcode.BarcodeSubType == "Hanxin-Code")
            {
                newX = newX + (oBarcode.ModuleSize / 4);
            }
            //Build the generic start of a barcode sequence
            thisbarcode = "#B" + this.getBarcodeTypeID(oBarcode) + newX.ToString("00000") + newY.ToString("00000") + strAngle + Convert.ToInt32(oBarcode.IsInverted).ToString("0");

            //Build the two main types of sequence: variable/counter, freitext
            //Sequence type for variable and counter-based barcodes
            string strFreitextVariable = "";
            // A bound data source is used only when its name is not "" and the source object
            // exists. A null name is not equal to "", so it passes the first test. Example: a
            // Counter source named "LOT" gives "VC" + "LOT" + terminator.
            if ((oBarcode.DataSourceName != "") && (oBarcode.DataSource != null))
            {
                // GetVarType chooses the two-letter code from the source's ToString text, not from
                // its runtime type.
                strFreitextVariable += this.GetVarType(oBarcode.DataSource);
                strFreitextVariable += oBarcode.DataSourceName + cTER;
            }
            else
            {
                // Without a bound source, the value without its checksum goes through
                // Replace_BarcodeSymbols and is sent as fixed data after "F".
                strFreitextVariable += "F" + NGModels.NGPrinterDriver.Replace_BarcodeSymbols(oBarcode.ValueWithoutChecksum) + cTER;

            }
            // The data-source part always ends with a terminator before the fixed-width property
            // fields begin.
            thisbarcode += strFreitextVariable;

            //Build the barcode properties constant: Specific for each barcode, just likedefined
            //In the PDI file

            switch (oBarcode.BarcodeType)
            {
                // Code_128 fields are a five-digit height, a two-digit line width, a readable-line
                // digit and a GS1 digit. Example: height 80.4, LineWidth 2, readable and not GS1
                // give "00080" "02" "1" "0".
                case BarcodeProxy.eBarcodeType.Code_128:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line/digits
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0");//1D barcode
                        break;
                    }

                case BarcodeProxy.eBarcodeType.EAN_128:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0");;//1D barcode
                        break;
                    }

                // UPCE and EAN8 add the wide width (LineWidth × Relation) and end with the
                // checksum flag. EAN13 also adds the wide width but ends with the GS1 flag
                // instead.
                case BarcodeProxy.eBarcodeType.UPCE:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += (oBarcode.LineWidth * oBarcode.Relation).ToString("00");//wide line 4
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.HasCheckSum).ToString("0"); ;//1D Barcode
                        break;
                    }
                case BarcodeProxy.eBarcodeType.EAN13:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += (oBarcode.LineWidth * oBarcode.Relation).ToString("00");//wide line 4
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0");;//1D Barcode
                        break;
                    }
                case BarcodeProxy.eBarcodeType.EAN8:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += (oBarcode.LineWidth * oBarcode.Relation).ToString("00");//wide line 4
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.HasCheckSum).ToString("0"); ;//1D Barcode
                        break;
                    }
                // ITF14 and Interleaved_2of5 add EncodingType as two digits after the GS1 digit;
                // the other linear types have no such field.
                case BarcodeProxy.eBarcodeType.ITF14:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0");;//1D Barcode
                        thisbarcode += (oBarcode.EncodingType).ToString("00");
                        break;
                    }
                case BarcodeProxy.eBarcodeType.Interleaved_2of5:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D Barcode
                        thisbarcode += (oBarcode.EncodingType).ToString("00");//wide line 4
                        break;
                    }
                case BarcodeProxy.eBarcodeType.Code39:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D Barcode
                        break;
                    }
                case BarcodeProxy.eBarcodeType.Databar:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D Barcode
                        break;
                    }
                // PDF417 has no height or readable-line field. Its fields are module size (two
                // digits), columns and rows (three digits each), the literal "200", a one-digit
                // CharacterSet and the GS1 digit.
                case BarcodeProxy.eBarcodeType.PDF417:
                    {
                        thisbarcode += (oBarcode.ModuleSize).ToString("00");//Module Size
                        thisbarcode += (oBarcode.Columns).ToString("000");//Columns
                        thisbarcode += (oBarcode.Rows).ToString("000");//Rows
                        thisbarcode += "200";//Max pencil width
                        thisbarcode += (oBarcode.CharacterSet).ToString("0");//HorzVert
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D Barcode
                        break;
                    }
                // Get2DData returns an empty string, so no data is inserted at this point for
                // Maxicode. The type code comes next, then the height in points, line width, font
                // height and SegmentsPerRow.
                case BarcodeProxy.eBarcodeType.Maxicode:
                    {
                        thisbarcode += this.Get2DData(oBarcode);//Get Data string

                        // Math.Abs makes a negative ZintBarcodeType print as positive, padded to
                        // four digits.
                        thisbarcode += Math.Abs(oBarcode.ZintBarcodeType).ToString("0000");//BCType 
                        float fRotateHeight = oBarcode.Height * 12;//12 points per mm
                        if ((oBarcode.Angle == 90) || (oBarcode.Angle == 270))
                        {
                            fRotateHeight = oBarcode.Width * 12;//12 points per mm
                        }
                        //Get Height minus font height if human readable line is printed
                        if (oBarcode.HasReadableLine  ==  true)
                        {
                            // With a readable line, the rotated millimetre value is replaced by
                            // newheight minus the font height, which leaves room for the text.
                            fRotateHeight = newheight - oBarcode.BarcodeFont.Height ;
                        }
                        //Never let the height become negative
                        if (fRotateHeight < 0)
                        {
                            // Falls back to the millimetre-based height when subtracting the font
                            // height gives a negative value. Example: newheight 60, font height 80
                            // and Height 5 give -20, which becomes 60.
                            fRotateHeight = oBarcode.Height * 12;
                            if ((oBarcode.Angle == 90) || (oBarcode.Angle == 270))
                            {
                                fRotateHeight = oBarcode.Width * 12;//12 points per mm
                            }
                        }
                        thisbarcode += fRotateHeight.ToString("00000");
                        thisbarcode += (oBarcode.LineWidth).ToString("00");//Base Heigth
                        // Convert.ToInt32 on a float rounds to the nearest whole number, with
                        // halves going to the even neighbour, so 12.5 becomes 12 and 13.5 becomes
                        // 14.
                        float fFontHeight = 0;//Set to zero to surpress the human readable line print
                        if (oBarcode.HasReadableLine == true && (oBarcode.ReadablePosition != AlignmentPositions.None))
                        {
                            fFontHeight = oBarcode.BarcodeFont.Height + oBarcode.LineWidth;
                        }
                        thisbarcode += Convert.ToInt32(fFontHeight).ToString("00000");
                        thisbarcode += Convert.ToInt32(oBarcode.SegmentsPerRow).ToString("00");//Rotary
                        break;
                    }
                // QR and MicroQR share one layout: a two-digit version index, module size, Height
                // × 12 as five digits, an ECC digit, an input-mode digit and the GS1 digit. Ecc
                // "M", "Q" and "H" map to 2, 3 and 4. The match is case-sensitive, so any other
                // text, including "L", "m" or null, gives 1.
                case BarcodeProxy.eBarcodeType.QRCode:
                case BarcodeProxy.eBarcodeType.MicroQRCode:
                    {
                        //Version Part
                        int iEccLevel = 1;
                        switch (oBarcode.Ecc)
                        {
                            case "M":
                                iEccLevel = 2;
                                break;
                            case "Q":
                                iEccLevel = 3;
                                break;
                            case "H":
                                iEccLevel = 4;
                                break;
                        }

                        // The version is looked up from the Columns × Rows text, and a size that
                        // is not in the table gives 1. Example: 25 rows and 25 columns give "02".
                        thisbarcode += (Convert.ToInt32(this.GetQRCodeVersion(oBarcode.Rows, oBarcode.Columns)).ToString("00"));
                        thisbarcode += (oBarcode.ModuleSize).ToString("00");
                        //QR Code height in points
                        thisbarcode += ((oBarcode.Height * 12).ToString("00000"));
                        thisbarcode += (iEccLevel.ToString("0"));
                        thisbarcode += (oBarcode.InputMode).ToString("0");//Ascii/Binary
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D
                        break;
                    }
                // Same layout as QR, but the version index comes from the Data Matrix table, which
                // also contains rectangular sizes.
                case BarcodeProxy.eBarcodeType.Datamatrix:
                    {
                        //Version Part
                        int iEccLevel = 1;
                        switch (oBarcode.Ecc)
                        {
                            case "M":
                                iEccLevel = 2;
                                break;
                            case "Q":
                                iEccLevel = 3;
                                break;
                            case "H":
                                iEccLevel = 4;
                                break;
                        }

                        thisbarcode += (Convert.ToInt32(this.GetDMCodeVersion(oBarcode.Rows, oBarcode.Columns)).ToString("00"));
                        thisbarcode += (oBarcode.ModuleSize).ToString("00");
                        //QR Code height in points
                        thisbarcode += ((oBarcode.Height * 12).ToString("00000"));
                        thisbarcode += (iEccLevel.ToString("0"));
                        thisbarcode += (oBarcode.InputMode).ToString("0");//Ascii/Binary
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D
                        break;
                    }
                // Same layout as QR, with the version taken from the Hanxin table.
                case BarcodeProxy.eBarcodeType.Hanxin:
                    {
                        //Version Part
                        int iEccLevel = 1;
                        switch (oBarcode.Ecc)
                        {
                            case "M":
                                iEccLevel = 2;
                                break;
                            case "Q":
                                iEccLevel = 3;
                                break;
                            case "H":
                                iEccLevel = 4;
                                break;
                        }

                        thisbarcode += (Convert.ToInt32(this.GetHanxinCodeVersion(oBarcode.Rows, oBarcode.Columns)).ToString("00"));
                        thisbarcode += (oBarcode.ModuleSize).ToString("00");
                        //QR Code height in points
                        thisbarcode += ((oBarcode.Height * 12).ToString("00000"));
                        thisbarcode += (iEccLevel.ToString("0"));
                        thisbarcode += (oBarcode.InputMode).ToString("0");//Ascii/Binary
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D
                        break;
                    }
                // RSSExpanded writes the type code, a two-digit SegmentsPerRow and the line width
                // cast to int, which drops any fraction. Then comes the height in points, using
                // the width at 90 or 270 degrees, and finally the Ecc digit.
                case BarcodeProxy.eBarcodeType.RSSExpanded:
                    {
                        thisbarcode += Math.Abs(oBarcode.ZintBarcodeType).ToString("0000");//BCType 
                        thisbarcode += (oBarcode.SegmentsPerRow).ToString("00");//Segments per Row
                        thisbarcode += ((int)oBarcode.LineWidth).ToString("00");//LineWidth 
                        float fRotateHeight = oBarcode.Height * 12;//12 points per mm
                        if ((oBarcode.Angle == 90) || (oBarcode.Angle == 270))
                        {
                            fRotateHeight = oBarcode.Width * 12;//12 points per mm
                        }
                        thisbarcode += fRotateHeight.ToString("00000");
                        // Here Ecc must be numeric text: Convert.ToInt32 throws FormatException
                        // for text such as "M" and returns 0 for null.
                        thisbarcode += Convert.ToInt32(oBarcode.Ecc).ToString("0");//ECC Level 0..9
                        break;
                    }
                // Any type not listed above gets the same four fields as Code_128.
                default:
                    {
                        thisbarcode += (newheight.ToString("00000"));//barcode height is 5 characters
                        thisbarcode += (oBarcode.LineWidth.ToString("00"));//thin line 2
                        thisbarcode += Convert.ToInt32(oBarcode.HasReadableLine).ToString("0");//human readable line
                        thisbarcode += Convert.ToInt32(oBarcode.IsGs1Conform).ToString("0"); ;//1D Barcode
                        break;
                    }

            }
            // The result carries no trailing terminator; the last field is fixed-width.
            return thisbarcode;
        }

        /// <summary>
        /// Create a data sting for the special 2D barcode
        /// </summary>
        /// <returns></returns>
        private string Get2DData(BarcodeProxy oBarcode)
        {
            // Returns an empty string for every barcode, so the Maxicode case adds nothing at this
            // position.
            return "";
        }

        /// <summary>
        /// QR calcculation routine
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        private int GetQRCodeVersion(int rows, int columns)
        {
            // The position of each size in this array is the number returned. Index 0 holds
            // "Auto", so the square sizes start at 1.
            string[] QRCodeVersion = { 	"Auto",
								"21x21",
								"25x25",
								"29x29",
								"33x33",
								"37x37",
								"41x41",
								"45x45",
								"49x49",
								"53x53",
								"57x57",
                                "61x61",
								"65x65",
								"69x69",
								"73x73",
								"77x77",
								"81x81",
								"85x85",
								"89x89",
								"93x93",
								"97x97",
								"101x101",
								"105x105",
								"109x109",
								"113x113",
								"117x117",
								"121x121",
								"125x125",
								"129x129",
								"133x133",
								"137x137",
								"141x141",
								"145x145",
								"149x149",
								"153x153",
								"157x157",
								"161x161",
								"165x165",
								"169x169",
								"173x173",
								"177x177"};

            // The counter starts at 1 and i - 1 is returned, so the result is the array index.
            // "21x21" gives 1 and "177x177" gives 40. "Auto" can never match, because the search
            // text is always digits around an "x".
            int i = 1;
            foreach (string version in QRCodeVersion)
            {
                string indicator = columns.ToString() + "x" + rows.ToString();
                if (version == indicator)
                {
                    return (i - 1);
                }
                i++;
            }
            // A size that is not in the table returns 1, the same value as "21x21", so callers
            // cannot tell a miss from that size.
            return (1);
        }

        /// <summary>
        /// Hanxin Code calculation routine
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        private int GetHanxinCodeVersion(int rows, int columns)
        {
            // This table holds the same entries as the QR table, so both lookups give the same
            // index for any size.
            string[] HanxinCodeVersion = { 	"Auto",
								"21x21",
								"25x25",
								"29x29",
								"33x33",
								"37x37",
								"41x41",
								"45x45",
								"49x49",
								"53x53",
								"57x57",
                                "61x61",
								"65x65",
								"69x69",
								"73x73",
								"77x77",
								"81x81",
								"85x85",
								"89x89",
								"93x93",
								"97x97",
								"101x101",
								"105x105",
								"109x109",
								"113x113",
								"117x117",
								"121x121",
								"125x125",
								"129x129",
								"133x133",
								"137x137",
								"141x141",
								"145x145",
								"149x149",
								"153x153",
								"157x157",
								"161x161",
								"165x165",
								"169x169",
								"173x173",
								"177x177"};

            int i = 1;
            foreach (string version in HanxinCodeVersion)
            {
                string indicator = columns.ToString() + "x" + rows.ToString();
                if (version == indicator)
                {
                    return (i - 1);
                }
                i++;
            }
            return (1);
        }

        private int GetDMCodeVersion(int rows, int columns)
        {
            //From Help-guide
            string[] DMCodeVersion = { 	"Auto",
								"10x10",
								"12x12",
								"14x14",
								"16x16",
								"18x18",
								"20x20",
								"22x22",
								"24x24",
								"26x26",
								"32x32",
								"36x36",
                                "40x40",
								"44x44",
								"48x48",
								"52x52",
								"64x64",
								"72x72",
								"80x80",
								"88x88",
								"96x96",
								"104x104",
								"120x120",
                                "132x132",
								"144x144",
								//Rectangular versions 8 Row versions
								"8x18","8x32","12x26","12x36","16x36","16x48","8x48","8x64","8x80","8x96","8x120","8x144",
								//Rectangular versions 12 Row versions
								"12x64","12x88","16x64",
								//Rectangular versions 16 Row versions
								"20x36","20x44","20x64","22x48","24x48","24x64","26x40","26x48","26x64"};

            // As in the other lookups, a match returns its array index. A miss returns 1, which is
            // also the index of "10x10".
            int i = 1;
            foreach (string version in DMCodeVersion)
            {
                string indicator = columns.ToString() + "x" + rows.ToString();
                if (version == indicator)
                {
                    return (i - 1);
                }
                i++;
            }
            return (1);
        }

        /// <summary>
        /// Get the output angle in GDI format from given Angle
        /// </summary>
        /// <param name="iAngle"></param>
        /// <returns></returns>
        private string getAngleID(int iAngle)
        {
            // This method maps 0, 90, 180 and 270 degrees to "1" through "4", and anything else to
            // "0". The sequences above write their angle codes inline as "0" to "3" and do not use
            // this method.
            string angle;
            switch (iAngle)
            {
                case 0:
                    angle = "1";
                    break;
                case 90:
                    angle = "2";
                    break;
                case 180:
                    angle = "3";
                    break;
                case 270:
                    angle = "4";
                    break;
                default:
                    angle = "0";
                    break;
            }
            return angle;
        }

        /// <summary>
        /// Call this function to return coded variable options for given datasource
        /// </summary>
        /// <param name="oDSP"></param>
        /// <returns></returns>
        public string GetVarType(DataSourceProxy oDSP)
        {
            // Matches the exact, case-sensitive ToString text of the source. Unknown text falls
            // back to "VI", the same code as "Variable". Calling ToString on a null source throws
            // NullReferenceException.
            string strVar = "";
            switch (oDSP.ToString())
            {
                case "Variable":
                    strVar = "VI";
                    break;
                case "Counter":
                    strVar = "VC";
                    break;
                case "DateTime":
                    strVar = "VD";
                    break;
                case "Formula":
                    strVar = "VF";
                    break;
                case "Frei":
                    strVar = "VX";
                    break;
                default:
                    strVar = "VI";
                    break;
            }
            return strVar;
        }

        /// <summary>
        /// Returns the selected barcode ID for GDI
        /// </summary>
        /// <param name="oBarcode"></param>
        /// <returns></returns>
        private string getBarcodeTypeID(BarcodeProxy oBarcode)
        {
            ///Test for Subtypes
            if (oBarcode.BarcodeSubType == "PDF417")
            {
                // The subtype test runs before any type test, so a "PDF417" subtype gets "12"
                // whatever its BarcodeType is.
                return "12";
            }

            // Checked in this order, first match wins. UPCE and EAN13 both give "02", and
            // Interleaved_2of5 shares "12" with the PDF417 subtype. Code_128 and every unlisted
            // type give "00". RSSExpanded is not listed here, so its sequences also start with
            // "00".
            if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Code_128)
            {
                return "00";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.EAN_128)
            {
                return "01";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.UPCE)
            {
                return "02";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.EAN13)
            {
                return "02";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.EAN8)
            {
                return "03";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.ITF14)
            {
                return "04";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Code39)
            {
                return "05";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Databar)
            {
                return "06";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.PDF417)
            {
                // Reached only when BarcodeType is PDF417 but the subtype text is not "PDF417".
                return "07";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Maxicode)
            {
                return "09";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.QRCode)
            {
                return "10";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Hanxin)
            {
                return "11";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Interleaved_2of5)
            {
                return "12";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.MicroQRCode)
            {
                return "13";
            }
            else if (oBarcode.BarcodeType == BarcodeProxy.eBarcodeType.Datamatrix)
            {
                return "14";
            }
            else
            {
                // Unlisted types share the Code_128 ID, so the printer cannot tell them apart by
                // this field alone.
                return "00";
            }
        }
        #endregion

    }
}

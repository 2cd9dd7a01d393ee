/*
 * Parses a label file already loaded into a LabelViewer into definition and printable elements.
 * ParseFileContent distinguishes two layouts. Files starting with "<MLI" have their key=value
 * header read into the static LabelProperties. Other files have a name, a repetition count and a
 * byte-length header, followed by a fonts;properties; block. In both cases the label size is
 * scaled by the resolution and zoom factors. ParseLabelContent then walks FileContentByteArray
 * element by element, sending each line through the type-code switch into DefinitionList or
 * PrintableList. Offsets are counted in bytes, so decoded text is re-encoded with CurrentEncoding
 * before advancing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalbebex.Galledex.WYSWYGControls.Definitions;
using Dalbebex.Galledex.WYSWYGControls.Printables;

namespace Dalbebex.Galledex.WYSWYGControls
{
    public static class LabelContentFactory
    {
        /// <summary>
        /// Static and replaced on every MLI parse, so it holds only the most recently parsed MLI
        /// header and is shared by every viewer.
        /// </summary>
        public static Dictionary<string, string> LabelProperties { get; set; }

        #region Utilities

        /// <summary>
        /// Null elements are ignored. Definitions go to DefinitionList and printables to
        /// PrintableList; anything else throws. An element implementing both interfaces is added
        /// only to DefinitionList.
        /// </summary>
        private static void AddElement(this LabelViewer labelViewer, IElement element)
        {
            if (element == null)
                return;

            if (element is IDefinitionElement)
                labelViewer.DefinitionList.Add(element as IDefinitionElement);
            else
            {
                if (!(element is IPrintableElement))
                    throw new Exception("Invalid Element Type");

                labelViewer.PrintableList.Add(element as IPrintableElement);
            }
        }

        private static void AddElement(
            this LabelViewer labelViewer,
            Enumerations.ElementCodeTypes header,
            string properties,
            string data,
            string content,
            byte[] contentArray)
        {
            IElement element;

            // Maps the one-letter header to its element class. D, F and H share the date
            // definition, which receives the header to tell them apart. G is rejected here because
            // graphics are built in ParseLabelContent from their binary payload.
            switch (header)
            {
                case Enumerations.ElementCodeTypes.A:
                    element = new DefinitionAlphaNumeric(labelViewer, properties, data, content, contentArray);
                    break;

                case Enumerations.ElementCodeTypes.B:
                    element = new PrintableBarcode(labelViewer, properties, data, content, contentArray);
                    break;

                case Enumerations.ElementCodeTypes.C:
                    element = new DefinitionCounter(labelViewer, properties, data, content, contentArray);
                    break;

                case Enumerations.ElementCodeTypes.D:
                case Enumerations.ElementCodeTypes.F:
                case Enumerations.ElementCodeTypes.H:
                    element = new DefinitionDate(labelViewer, header, properties, data, content, contentArray);
                    break;
                case Enumerations.ElementCodeTypes.G:
                    throw new Exception("Invalid Element Type");
                case Enumerations.ElementCodeTypes.K:
                    element = new DefinitionShiftCode(labelViewer, properties, data, content, contentArray);
                    break;

                case Enumerations.ElementCodeTypes.L:
                    element = new PrintableFrame(labelViewer, properties, data, content, contentArray);
                    break;
                case Enumerations.ElementCodeTypes.N:
                    element = new DefinitionNumeric(labelViewer, properties, data, content, contentArray);
                    break;
                case Enumerations.ElementCodeTypes.T:
                    element = new PrintableText(labelViewer, properties, data, content, contentArray);
                    break;
                case Enumerations.ElementCodeTypes.W:
                    element = new DefinitionHour(labelViewer, properties, data, content, contentArray);
                    break;

                default:
                    throw new Exception("Invalid Element Type");
            }

            AddElement(labelViewer, element);
        }

        /// <summary>
        /// Returns the character index of the first "&lt;LI" at or after startIndex, or startIndex
        /// unchanged when none is found.
        /// </summary>
        private static int GetBeginLabelDataPosition(string fileContentString, int startIndex)
        {
            var position = startIndex;
            while (position < fileContentString.Length - 3)
            {
                if (fileContentString.Substring(position, 3) == "<LI")
                {
                    startIndex = position;
                    break;
                }

                position++;
            }
            return startIndex;
        }

        /// <summary>
        /// Checks every offset of bytes and records each offset where findBytes matches, in
        /// ascending order. Overlapping matches are all reported. In this file it searches for
        /// single bytes such as ';' and '&gt;'.
        /// </summary>
        public static unsafe List<long> IndexesOf(this byte[] bytes, byte[] findBytes)
        {
            var indexes = new List<long>();

            fixed (byte* source = bytes)
            {
                fixed (byte* tofind = findBytes)
                {
                    long index = 0;
                    var s = source;
                    var sEnd = source + bytes.Length;
                    while (s < sEnd)
                    {
                        var found = true;
                        var t = s;
                        var f = tofind;
                        var tEnd = tofind + findBytes.Length;
                        while (found && f < tEnd)
                        {
                            found = *f == *t;
                            ++f;
                            ++t;
                        }
                        if (found)
                        {
                            indexes.Add(index);
                        }
                        ++index;
                        ++s;
                    }
                    return indexes;
                }
            }
        }

        /// <summary>
        /// Copies length bytes starting at startIndex into a new array. Array.Copy throws if the
        /// range runs past the end of source.
        /// </summary>
        private static byte[] GetNewArrayBytes(byte[] source, int startIndex, int length)
        {
            var fileContentSegment = new byte[length];
            Array.Copy(source, startIndex, fileContentSegment, 0, length);
            return fileContentSegment;
        }

        private static string GetNewString(byte[] fileContentByteArray, int startIndex, int length, System.Text.Encoding encoding)
        {
            var segment = GetNewArrayBytes(fileContentByteArray, startIndex, length);
            var result = encoding.GetString(segment, 0, segment.Length);
            return result;
        }

        /// <summary>
        /// Reads the MLI header: the text before the first ';', with "&lt;MLI " removed, split on
        /// commas. The first token is skipped and the rest are key=value pairs, so "&lt;MLI
        /// LABEL1,FORMAT_WIDTH=400,FORMAT_HEIGHT=300;" stores two size entries. A duplicate key or
        /// a pair without '=' throws. Returns the character count before the first ';'.
        /// </summary>
        public static int ParseLabelProperties_Mli(this LabelViewer labelViewer)
        {
            LabelProperties = new Dictionary<string, string>();
            var properties = labelViewer.FileContentString.Replace("<MLI ", "").Split(";".ToCharArray()[0])[0].Split(',');
            var index = 0;

            foreach (var property in properties)
            {
                if (index > 0)
                {
                    var keyValuePair = property.Split("=".ToCharArray()[0]);
                    LabelProperties.Add(keyValuePair[0], keyValuePair[1]);
                }
                index++;
            }
            return labelViewer.FileContentString.Split(";".ToCharArray()[0])[0].Length;
        }

        #endregion

        #region Parse File Content

        public static void ParseFileContent(this LabelViewer labelViewer)
        {
            // Defaults to the non-MLI printer type; only content that starts with "<MLI" switches
            // to the MLI branch.
            labelViewer.PrinterType = Enumerations.PrinterType.RENRIRIA;

            if (labelViewer.FileContentString.StartsWith("<MLI"))
            {
                labelViewer.PrinterType = Enumerations.PrinterType.MLI;

                // Parse Label Properties
                ParseLabelProperties_Mli(labelViewer);

                // If either size key is missing, an MLI file produces no elements and the sizes
                // stay as they were.
                if (LabelProperties != null && LabelProperties.ContainsKey("FORMAT_WIDTH") && LabelProperties.ContainsKey("FORMAT_HEIGHT"))
                {
                    var currWidth = int.Parse(LabelProperties["FORMAT_WIDTH"]);
                    var currHeight = int.Parse(LabelProperties["FORMAT_HEIGHT"]);
                    var originalSize = new System.Drawing.Size(currWidth, currHeight);

                    labelViewer.OriginalSize = originalSize;
                    // Pixel size is file units × ResolutionFactor × ZoomFactor, truncated. For
                    // example, width 400 with factors 2 and 1.5 gives 1200.
                    labelViewer.LabelSize = new System.Drawing.Size(
                        (int)(originalSize.Width * PrintableBase.ResolutionFactor * labelViewer.ZoomFactor),
                        (int)(originalSize.Height * PrintableBase.ResolutionFactor * labelViewer.ZoomFactor));
                    labelViewer.ClientSize = labelViewer.LabelSize;

                    // Element bytes start just after the first ';' byte and end at the last '>'
                    // byte, both found in the raw array. A file with no ';' or no '>' throws here.
                    var headerSeparatorPosition = labelViewer.FileContentByteArray.IndexesOf(System.Text.Encoding.ASCII.GetBytes(";"))[0] + 1;

                    var trailerSeparatorIndexes = labelViewer.FileContentByteArray.IndexesOf(System.Text.Encoding.ASCII.GetBytes(">"));
                    var trailerSeparatorPosition = (int)trailerSeparatorIndexes[trailerSeparatorIndexes.Count - 1];

                    ParseLabelContent(labelViewer, (int)headerSeparatorPosition, (int)trailerSeparatorPosition);
                }
            }
            else
            {
                // Parse Header Format
                var position = GetBeginLabelDataPosition(labelViewer.FileContentString, 0);

                // the UTF8 and current encoding provide different offsets
                var headerByteIndex = labelViewer.CurrentEncoding.GetBytes(labelViewer.FileContentString.Substring(0, position))
                    .Length;

                // The header fields come from the UTF-8 view of the whole file: label name,
                // repetition count and the body length in bytes. Fewer than three comma-separated
                // fields throws.
                var headerString = labelViewer.FileContentUTF8String;
                var headerDetails = headerString.Split(',');
                var labelName = headerDetails[0];
                var numberOfRepetitions = headerDetails[1];
                var labelLength = int.Parse(headerDetails[2]);

                // Re-measuring the rebuilt header in UTF-8 moves headerByteIndex to the first byte
                // of the body; for example, "L1,1,250," adds 9 bytes.
                var header = string.Format("{0},{1},{2},", labelName, numberOfRepetitions, labelLength);
                headerByteIndex += System.Text.Encoding.UTF8.GetBytes(header).Length;

                // The body's end is fixed at labelLength bytes after its start, before any element
                // is read.
                var trailerByteIndex = headerByteIndex + labelLength;

                // The body is decoded with CurrentEncoding, unlike the header, which was read as
                // UTF-8.
                var content = GetNewString(labelViewer.FileContentByteArray, headerByteIndex, labelLength, labelViewer.CurrentEncoding);

                // Expects an optional comma-separated font list, a ';', then word and comma
                // properties ending in ';'. Match takes the first place in the body where this
                // pattern fits, and no match throws.
                var dataRegExp = new System.Text.RegularExpressions.Regex(@"(?<fonts>([\w ]+,*)+)?;(?<properties>([\w,])+);");
                var result = dataRegExp.Match(content);

                if (!result.Success)
                    throw new Exception("Unable to recognize the initial parameters of the label");

                // Extra Fonts
                labelViewer.ExtraFonts = result.Groups["fonts"].Value.Split(',').Where(r => r != string.Empty).ToArray();

                // Label Properties
                var properties = result.Groups["properties"].Value.Split(',').Where(r => r != string.Empty).ToArray();
                // Empty tokens have already been dropped, so indexes count only non-empty ones.
                // Properties "P,300,400" give height 300 and width 400.
                var height = int.Parse(properties[1]);
                var width = int.Parse(properties[2]);
                var originalSize = new System.Drawing.Size(width, height);
                labelViewer.OriginalSize = originalSize;
                labelViewer.LabelSize = new System.Drawing.Size(
                    (int)(originalSize.Width * PrintableBase.ResolutionFactor * labelViewer.ZoomFactor),
                    (int)(originalSize.Height * PrintableBase.ResolutionFactor * labelViewer.ZoomFactor));
                labelViewer.ClientSize = labelViewer.LabelSize;

                // Moves past the matched block plus one more character, measured in
                // CurrentEncoding bytes, so element parsing starts right after it.
                headerByteIndex += labelViewer.CurrentEncoding.GetBytes(content.Substring(0, result.Value.Length + 1)).Length;

                ParseLabelContent(labelViewer, headerByteIndex, trailerByteIndex);
            }
        }

        /// <summary>
        /// Each pass decodes from startIndex onward, skips a leading '\r', and reads the first
        /// character as the element code. A code the lookup maps to 0 consumes only the single byte
        /// added at the bottom of the loop. G elements carry a binary payload of declared length;
        /// every other element runs to the next '\r'.
        /// </summary>
        private static void ParseLabelContent(this LabelViewer labelViewer, int startIndex, int endIndex)
        {
            while (startIndex < endIndex)
            {
                // Decodes from startIndex up to one byte before the end of the array; only the
                // prefix belonging to the current element is used.
                var content = labelViewer.CurrentEncoding.GetString(
                    labelViewer.FileContentByteArray,
                    startIndex,
                    labelViewer.FileContentByteArray.Length - startIndex - 1);
                // Records the skipped '\r' so that byte offsets into FileContentByteArray stay
                // aligned with the trimmed string.
                var newLineCharSkipped = 0;
                if (content.StartsWith("\r"))
                {
                    content = content.Substring(1);
                    newLineCharSkipped = 1;
                }

                if (content.Length > 0)
                {
                    var elementCodeType = Enumerations.GetElementCodeTypeOrDefault(content.Substring(0, 1));
                    if (elementCodeType != 0)
                    {
                        if (elementCodeType == Enumerations.ElementCodeTypes.G)
                        {
                            // The graphic header holds type, x, y, direction and payload length as
                            // word tokens, each followed by a comma; the payload follows the last
                            // comma.
                            var dataRegExp = new System.Text.RegularExpressions.Regex(
                                @"(?<graphic>(\w)+),(?<posx>(\w)+),(?<posy>(\w)+),(?<printDirection>(\w)+),(?<datalength>(\w)+),");
                            var result = dataRegExp.Match(content);
                            // If the header does not match, nothing is consumed here and the loop
                            // moves on by one byte.
                            if (result.Success)
                            {
                                // Getting Point
                                var posx = int.Parse(result.Groups["posx"].Value);
                                var posy = int.Parse(result.Groups["posy"].Value);
                                // Just below, a direction code d becomes (d - 1) × 90 cast to
                                // PrintDirections, so codes 1 to 4 give 0, 90, 180 and 270.
                                var point = new System.Drawing.Point(posx, posy);

                                // Getting Print Direction
                                var printDirection = (Enumerations.PrintDirections)((int.Parse(result.Groups["printDirection"].Value) - 1) * 90);

                                // Getting Data Length
                                var dataLength = int.Parse(result.Groups["datalength"].Value);

                                // Parsing the content
                                var editDataLength = labelViewer.CurrentEncoding.GetBytes(result.Value).Length;
                                // The payload starts after the skipped '\r' and the header's
                                // encoded bytes. Its dataLength bytes are copied without decoding,
                                // so binary image data passes through unchanged.
                                var editDataLineStartIndex = startIndex + editDataLength + newLineCharSkipped;

                                var graphFileContentByteArray = GetNewArrayBytes(
                                    labelViewer.FileContentByteArray,
                                    editDataLineStartIndex,
                                    dataLength);
                                // The element's content bytes cover the header plus the payload,
                                // copied from the same starting point.
                                var editDataLineByteArray = new byte[editDataLength + dataLength];
                                Array.Copy(
                                    labelViewer.FileContentByteArray,
                                    startIndex + newLineCharSkipped,
                                    editDataLineByteArray,
                                    0,
                                    editDataLength + dataLength);
                                var editLineContentString = labelViewer.CurrentEncoding.GetString(editDataLineByteArray, 0, editDataLineByteArray.Length);
                                // Advances past the '\r', the header and the payload in a single
                                // step.
                                startIndex = startIndex + newLineCharSkipped + editDataLength + dataLength;

                                AddElement(
                                    labelViewer,
                                    new PrintableGraphic(labelViewer, point, printDirection, graphFileContentByteArray, editLineContentString, editDataLineByteArray));
                            }
                        }
                        else
                        {
                            String editLineContentString = null;

                            // A non-graphic element ends at the next '\r', or at the end of the
                            // decoded text when there is none.
                            if (content.Contains("\r"))
                                editLineContentString = content.Substring(0, content.IndexOf("\r"));
                            else
                                editLineContentString = content;

                            // The line's byte length in CurrentEncoding, not its character count,
                            // advances startIndex, because multi-byte characters make the two
                            // differ.
                            var editDataLength = labelViewer.CurrentEncoding.GetBytes(editLineContentString).Length;

                            var editDataLineByteArray = new byte[editDataLength];
                            Array.Copy(labelViewer.FileContentByteArray, startIndex + newLineCharSkipped, editDataLineByteArray, 0, editDataLength);
                            startIndex = startIndex + newLineCharSkipped + editDataLength;

                            // Splits "tag,properties;value": properties is everything up to the
                            // first ';' and value is the rest of the line. A line without ';'
                            // gives an empty value, so "N,1,Qty,5,3,0" passes properties
                            // "1,Qty,5,3,0" with empty data.
                            var dataRegExp = new System.Text.RegularExpressions.Regex(@"(?<tag>(\w)+),(?<properties>([^;])+)(;(?<value>(.)+))*");
                            var result = dataRegExp.Match(editLineContentString);
                            if (result.Success)
                            {
                                // A line that fails the match adds no element, even though its
                                // bytes have already been consumed above.
                                AddElement(
                                    labelViewer,
                                    elementCodeType,
                                    result.Groups["properties"].Value,
                                    result.Groups["value"].Value,
                                    editLineContentString,
                                    editDataLineByteArray);
                            }
                        }
                    }
                }

                // This one-byte step moves past a terminator byte, or past a byte whose first
                // character is not a known code.
                startIndex += 1; // The last //r//n
            }
        }
        #endregion
    }
}

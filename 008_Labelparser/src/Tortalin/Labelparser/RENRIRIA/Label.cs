/*
 * Parses a label held as bytes into a header (name, size, font text), a properties line and two
 * element lists, and writes them back as bytes. Load resets the state and decodes the bytes.
 * ParseLabel then reads the header and properties and passes the byte offset of the first element
 * to ParseLabelElements. That method walks the remaining bytes and dispatches on each code letter
 * to build definition or printable elements. Message symbols are evaluated only after every
 * element exists. Rebuild reassembles everything and recomputes the size field, and static helpers
 * find and read a header in a raw buffer.
 */
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;
using Tortalin.Labelparser.RENRIRIA.MessageSymbols;
using Tortalin.Labelparser.RENRIRIA.PrintableElements;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Tortalin.Labelparser.RENRIRIA
{
    /// <summary>
    /// Holds one parsed label, with definition elements and printable elements kept in two separate
    /// lists in the order they were read.
    /// </summary>
    public class Label
    {
        public Encoding ContentEncoding { get; set; }
        public byte[] LabelContentBytes { get; set; }
        public string LabelContentString { get; set; }
        public string OrginalString { get; set; }

        public string LabelName { get; set; }
        /// <summary>
        /// Holds the header's size field as read; ParseLabel does not check it against the bytes,
        /// and Rebuild overwrites it with a freshly computed value.
        /// </summary>
        public int SizeOfLabelContent { get; set; }
        /// <summary>
        /// Everything between the size field and the first ';' of the header, commas included, kept
        /// as text so Rebuild can write it back unchanged; Rebuild needs it set, which only
        /// ParseLabel does.
        /// </summary>
        public string FontAuxVerbatime { get; set; }

        public int NumberOfFields { get; set; }
        /// <summary>
        /// The properties line stores tenths: ParseLabelProperties divides these and the ribbon
        /// values by 10, and Rebuild multiplies back and rounds, so "04130" reads as 413.0 and is
        /// written as "4130" without leading zeros.
        /// </summary>
        public float printHeigh { get; set; }
        public float printWidth { get; set; }
        public float XOffset { get; set; }
        public float YOffset { get; set; }

        /// <summary>
        /// Filled through addElement while parsing; the getters return these same list instances,
        /// so a caller's changes to them show up in Rebuild and the warnings.
        /// </summary>
        private List<BaseDefinitionElement> definitionElements;
        private List<BasePrintableElement> printableElements;
        private Regex regExAuxPlusProperties;
        private Regex regExLabelElement;
        private Regex regExLabelGraphic;

        private int _byteCountPropertyPart;
        internal int ByteCountPropertyPart
        {
            get
            {
                return _byteCountPropertyPart;
            }
            set
            {
                // Shifts SizeOfLabelContent by the new minus the old value, so the read must come
                // before the field is overwritten.
                SizeOfLabelContent += value - ByteCountPropertyPart;
                _byteCountPropertyPart = value;
            }
        }
        public float RibbonAdvance { get; set; }
        public float RibbonRewind { get; set; }
        public bool SaveVariableField { get; set; }

        /// <summary>
        /// The greedy .* cannot cross '\n', so the match ends at the last header on the first line
        /// that has one, and match.Value also covers every character before that header on its
        /// line.
        /// </summary>
        private const string LABELNAMESIZE_REGEX = @".*<LI,([\w ]{1,35}),(\d{1,10}),";
        private static readonly Regex fastLabelNameSizeRegEx = new Regex(LABELNAMESIZE_REGEX);

        public Label()
        {
            // Leaves both lists empty and FontAuxVerbatime null until Load runs.
            Initialize();
        }

        public Label(string path)
        {
            Initialize();
            Load(path);
        }

        public Label(byte[] bytes)
        {
            Initialize();
            Load(bytes);
        }

        private void Initialize()
        {
            definitionElements = new List<BaseDefinitionElement>();
            printableElements = new List<BasePrintableElement>();
            // Only the element scan decodes and counts with ContentEncoding; Load and ParseLabel
            // always use UTF-8, so their byte offsets agree only while this stays UTF-8.
            ContentEncoding = Encoding.UTF8;
            regExLabelGraphic = new Regex(@"(?<graphic>(\w)+),(?<posx>(\w)+),(?<posy>(\w)+),(?<printDirection>(\w)+),(?<datalength>(\w)+),");
            regExAuxPlusProperties = new Regex(@"(?<fonts>([\w ]+,*)+)?;(?<properties>([\w-,])+);");
            // Captures the tag, the properties up to the first ';' and an optional value after it;
            // value is empty when no ';' follows.
            regExLabelElement = new Regex(@"(?<tag>(\w)+),(?<properties>([^;])+)(;(?<value>(.)+))*");
        }
        public void RemoveDupes()
        {
            if (definitionElements == null || definitionElements.Count() < 1)
                return;
            // Distinct compares elements through their Equals and GetHashCode.
            definitionElements = definitionElements.Distinct().ToList(); ;
        }
        /// <summary>
        ///Returns the label content in a byte array (with the length of properties and the elements, stands first and than the elements)
        ///Example:
        ///<I,ART_9+10,15,+0000+000,SYV,G26607140;
        ///18,00800,00690,10  1,00,0,0;
        ///A1,12,043,1,2,2,R,E,0000001;
        ///A2,07,097,1,2,2,R,E,0003104;
        /// 
        /// is a byte array of every single line with the \r char
        /// </summary>
        /// <returns></returns>
        public byte[] Rebuild()
        {
            var properties = new StringBuilder(1000);
            // Writes the fields in the order ParseLabelProperties reads them, with each tenths
            // value times 10 and rounded to even; e.g. printHeigh 413.0 gives 4130, and 0.25 gives
            // 2.5, which rounds to 2.
            properties.Append(NumberOfFields)
                                    .Append(",")
                                    .Append(string.Format("{0:g}", (int)Math.Round((printHeigh * 10f))))
                                    .Append(",")
                                    .Append(string.Format("{0:g}", (int)Math.Round((printWidth * 10f))))
                                    .Append(",")
                                    .Append(string.Format("{0:g}", (int)Math.Round((XOffset * 10f))))
                                    .Append(",")
                                    .Append(string.Format("{0:g}", (int)Math.Round((YOffset * 10f))))
                                    .Append(",")
                                    .Append(string.Format("{0:g}", (int)Math.Round((RibbonAdvance * 10f))))
                                    .Append(",")
                                    .Append(string.Format("{0:g}", (int)Math.Round((RibbonRewind * 10f))))
                                    .Append(",")
                                    .Append((SaveVariableField) ? "1" : "0")
                                    .Append(";\r");
            var encodedProperties = Encoding.UTF8.GetBytes(properties.ToString());
                    
            // Starts with the properties bytes, ';' and CR included; each element then adds its
            // length plus one for its CR.
            int lengthOfProperties = encodedProperties.Length;

            // Declare Objects
            var labelElements = new byte[] { };
            // All definition elements are written before all printable elements, whatever order
            // they had in the loaded bytes.
            foreach (var element in definitionElements)
            {
                // AssembleString runs before ElementDataLength is read; a graphic rebuilds its
                // ElementBytes inside AssembleString, so the length counted matches the bytes
                // written.
                labelElements = CombineBytes(labelElements, element.AssembleString());
                labelElements = CombineBytes(labelElements, Encoding.UTF8.GetBytes("\r"));
                lengthOfProperties = lengthOfProperties + element.ElementDataLength + 1;
            }

            foreach (var element in printableElements)
            {
                labelElements = CombineBytes(labelElements, element.AssembleString());
                labelElements = CombineBytes(labelElements, Encoding.UTF8.GetBytes("\r"));
                lengthOfProperties = lengthOfProperties + element.ElementDataLength + 1;
            }

            // The closing '>' is written but not counted in the size.
            var encodedLabelEnd = Encoding.UTF8.GetBytes(">");

            var encodedLabelsElements = CombineBytes(labelElements, encodedLabelEnd);
            // The size counts the properties and element bytes plus the font text and one for its
            // ';', but not "<LI,name,size,"; e.g. 20 property bytes, one 30-byte element and 9
            // font characters give 20 + 31 + 9 + 1 = 61.
            SizeOfLabelContent = lengthOfProperties + FontAuxVerbatime.Length + 1;
            var beginOfLabel = new StringBuilder(1000);
            beginOfLabel.Append("<LI,");
            beginOfLabel.Append(LabelName);
            beginOfLabel.Append(",");
            beginOfLabel.Append(SizeOfLabelContent);
            beginOfLabel.Append(",");
            beginOfLabel.Append(FontAuxVerbatime);
            beginOfLabel.Append(";");

            var encodedBeginOfLabel = Encoding.UTF8.GetBytes(beginOfLabel.ToString());


            var combinedLabel = new byte[encodedBeginOfLabel.Length + encodedProperties.Length + encodedLabelsElements.Length];

            System.Buffer.BlockCopy(encodedBeginOfLabel, 0, combinedLabel, 0, encodedBeginOfLabel.Length);
            System.Buffer.BlockCopy(encodedProperties, 0, combinedLabel, encodedBeginOfLabel.Length, encodedProperties.Length);
            System.Buffer.BlockCopy(encodedLabelsElements, 0, combinedLabel, encodedBeginOfLabel.Length + encodedProperties.Length, encodedLabelsElements.Length);

            return combinedLabel;
        }

        /// <summary>
        /// Load a Label from a File.
        /// </summary>
        /// <param name="path">Specify the path for the File.</param>
        public void Load(string path)
        {
            // Reads the whole file into memory and parses it as Load(byte[]) does; a missing path
            // raises FileNotFoundException carrying the path.
            if (File.Exists(path))
            {
                try
                {
                    var bytes = new byte[0];
                    using (Stream fileStream = File.OpenRead(path))
                    {
                        bytes = new byte[fileStream.Length];

                        fileStream.Read(bytes, 0, (int)fileStream.Length);
                    }
                    Load(bytes);

                }
                catch (IOException ex)
                {
                    throw ex;
                }
            }
            else
            {
                throw new FileNotFoundException(path);
            }
        }
        /// <summary>
        /// Load a Label from a Byte array.
        /// </summary>
        /// <param name="bytes">Insert label as byte array.</param>
        public void Load(byte[] bytes)
        {
            // Clearing and resetting first makes a second Load replace the earlier label rather
            // than append to it. SaveVariableField is reset because its property is optional,
            // while the other numeric properties are reassigned when the properties line parses.
            definitionElements.Clear();
            printableElements.Clear();
            LabelName = "";
            printHeigh = 0;
            printWidth = 0;
            XOffset = 0;
            YOffset = 0;
            SaveVariableField = false;
            LabelContentBytes = bytes;
            LabelContentString = System.Text.Encoding.UTF8.GetString(LabelContentBytes, 0, LabelContentBytes.Length);
            ParseLabel();

            // Runs after all elements are parsed, so the full element lists exist when message
            // symbols are created from the label.
            evaluateMessages();
        }

        private void evaluateMessages()
        {
            foreach (var element in printableElements)
            {

                element.EvaluateMessage();
            }
        }


        private void addElement(BaseDefinitionElement element)
        {
            definitionElements.Add(element);
        }

        private void addElement(BasePrintableElement element)
        {
            printableElements.Add(element);
        }
        public BaseDefinitionElement GetADefinitionElement(ElementCodeTypes elementCode, int elementNumber)
        {
            //iterate backways, because the printer takes the last defined element of his type
            for (var i = GetDefinitionElements().Count; i > 0; i--)
            {
                var element = GetDefinitionElements().ElementAt(i - 1);
                if (element.ElementCode == elementCode && element.ElementNumber == elementNumber)
                {
                    return element;
                }
            }
            // A missing code and number pair is an error here, not a null result.
            throw new LabelException("The ElementCode: " + elementCode.ToString() + " with the ElementNumer: " + elementNumber.ToString() + " doesn't exist.");
        }
        /// <summary>
        /// Collects, in order of first use across printable elements, the definition elements of
        /// codes A, C, N and F that message symbols refer to. Symbols without a reference and other
        /// codes are skipped, and a reference already collected is not added again.
        /// </summary>
        public List<IElement> GetVariableDefinitionElements()
        {
            var elements = new List<IElement>();
            foreach (var printableElement in GetPrintableElements())
            {
                foreach (var ms in printableElement.MessageSymbols)
                {
                    if (ms.DefinitionElementReference != null)
                        switch (ms.DefinitionElementReference.ElementCode)
                        {
                            case ElementCodeTypes.A:
                            case ElementCodeTypes.C:
                            case ElementCodeTypes.N:
                            case ElementCodeTypes.F:
                                if (!elements.Contains(ms.DefinitionElementReference))
                                    elements.Add(ms.DefinitionElementReference);
                                break;
                        }
                }
            }
            return elements;
        }
        public List<BasePrintableElement> GetPrintableElements()
        {
            return printableElements;
        }
        public List<BaseDefinitionElement> GetDefinitionElements()
        {
            return definitionElements;
        }
        /// <summary>
        /// With no printable elements this returns only the "must be loaded" message, even for a
        /// loaded label that simply has none.
        /// </summary>
        public List<string> GetLabelWarnings()
        {
            var warnings = new List<string>();



            //uses a printable element
            if (printableElements.Count() > 0)
            {
                //Check if there are double defined elements
                var toDelete = new List<BaseDefinitionElement>();
                // Every copy of a duplicated code and number goes into toDelete, while the
                // identical warning text is added once; e.g. two A1 elements give a single "exists
                // 2 times" warning.
                foreach (var dElement in GetDefinitionElements())
                {
                    var sameTypeElements = from eType in GetDefinitionElements()
                                           where eType.ElementCode == dElement.ElementCode
                                           select eType;
                    int numberOfElementsWithEqualElementNumber = 0;
                    foreach (var element in sameTypeElements)
                    {
                        if (element.ElementNumber == dElement.ElementNumber)
                        {
                            numberOfElementsWithEqualElementNumber++;
                        }
                    }
                    if (numberOfElementsWithEqualElementNumber > 1)
                    {
                        var strBuilder = new StringBuilder();
                        strBuilder.Append("The element: ").Append(dElement.ElementCode).Append(dElement.ElementNumber).Append(" exists ").Append(numberOfElementsWithEqualElementNumber).Append(" times. The printer will only takes the latest one. The older elements are useless");
                        var warning = strBuilder.ToString();
                        if (!warnings.Contains(warning))
                        {
                            warnings.Add(warning);
                        }
                        toDelete.Add(dElement);
                    }
                }

                //Check for non used, non double elements
                var definitionElementsUsed = new List<BaseDefinitionElement>();
                // Null references from unresolved symbols are added as well; they match no
                // element.
                foreach (var element in GetPrintableElements())
                {
                    foreach (var messageSymbol in element.MessageSymbols)
                    {
                        definitionElementsUsed.Add(messageSymbol.DefinitionElementReference);
                    }
                }
                foreach (var defElem in GetDefinitionElements())
                {
                    // Elements already reported as duplicates are not reported again as unused.
                    if (!definitionElementsUsed.Contains(defElem) && !toDelete.Contains(defElem))
                    {
                        var strBuilder = new StringBuilder();
                        strBuilder.Append("The element ");
                        strBuilder.Append(defElem.ElementCode);
                        strBuilder.Append(defElem.ElementNumber);
                        strBuilder.Append(" is never used.");
                        warnings.Add(strBuilder.ToString());
                    }
                }
                return warnings;
            }
            else
            {
                warnings.Add("The label must loaded before getting the label warnings!");
                return warnings;
            }
        }

        /// <summary>
        /// Combines one byte array with a second. The length of the array first is preserved
        /// For example first{66,60,1} & second{34,2}
        /// The return array would be {66,60,1,34,2} 
        /// </summary>
        /// <param name="first">This array will comes at the head after the combination</param>
        /// <param name="second">This array will comes at the tail of the combination</param>
        /// <returns></returns>
        public static byte[] CombineBytes(byte[] first, byte[] second)
        {
            // Always allocates a new array and leaves both inputs unchanged; a null argument
            // throws.
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }

        /// <summary>
        /// Reads the label name and the label size from the <LI header at the start of the buffer.
        /// </summary>
        public static string GetLabelNameAndSize(byte[] labelData, int labelDataOffset, int labelDataLength, out int size, out int preSize)
        {
            // init
            size = -1;
            preSize = -1;

            // check for null or empty
            if (labelData == null || labelData.Length < 1)
            {
                // Null or empty data returns null with size and preSize left at -1.
                return null;
            }

            // check if buffer has any data
            if (labelData.Length < labelDataOffset + labelDataLength)
            {
                throw new ArgumentException("offset / buffer length mismatch");
            }

            string utf8String;
            try
            {
                // Only the first 100 bytes from the offset are decoded, so a header starting later
                // is not found.
                utf8String = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength > 100 ? 100 : labelDataLength); // 100 chars is enough
            }
            catch (Exception)
            {
                return null; // unable to cast
            }

            // run
            var match = fastLabelNameSizeRegEx.Match(utf8String);
            if (match.Success)
            {
                // preSize is the UTF-8 byte count of the whole match; for a buffer starting
                // "<LI,ART_1,35," it is 13, and size is 35.
                preSize = Encoding.UTF8.GetByteCount(match.Value);
                // Ten digits can exceed Int32.MaxValue, in which case Int32.Parse throws
                // OverflowException, which is not caught here.
                size = Int32.Parse(match.Groups[2].Value);
                return match.Groups[1].Value;
            }
            // nothing found
            return null;
        }


        /// <summary>
        /// Runs the same checks and match as GetLabelNameAndSize but returns only the name.
        /// </summary>
        public static string GetLabelName(byte[] labelData, int labelDataOffset, int labelDataLength)
        {
            // check for null or empty
            if (labelData == null || labelData.Length < 1)
            {
                return null;
            }

            // check if buffer has any data
            if (labelData.Length < labelDataOffset + labelDataLength)
            {
                throw new ArgumentException("offset / buffer length mismatch");
            }

            string utf8String;
            try
            {
                utf8String = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength > 100 ? 100 : labelDataLength); // 100 chars is enough
            }
            catch (Exception)
            {
                return null; // unable to cast
            }
            // run
            var match = fastLabelNameSizeRegEx.Match(utf8String);
            if (match.Success)
            {
                return match.Groups[1].Value;
                
            }
            // nothing found
            return null;
        }
        /// <summary>
        /// Returns the first index where the four bytes tested below occur in sequence, or -1. The
        /// bound i &lt; bufferLength - 3 still tests a run ending on the last byte. The search is
        /// limited by bufferLength, not buffer.Length, and lengths under four return -1.
        /// </summary>
        public static int FindLIHeader(byte[] buffer, int bufferLength)
        {
            if (bufferLength > 3)
            {
                for (int i = 0; i < (bufferLength - 3); i++)
                {
                    if (buffer[i] == 0x3c && buffer[i + 1] == 0x4C && buffer[i + 2] == 0x49 && buffer[i + 3] == 0x2c)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// It parses the label. So you can take out the informations that you want
        /// </summary>
        public void ParseLabel()
        {
            try
            {
                // Splits on every ';': part 0 holds "<LI,name,size,fonts" and part 1 holds the
                // properties line.
                var labelParts = LabelContentString.Split(';');
                var first = labelParts[0];

                var firstParts = first.Split(',');

                //<I,ART_223_5        9,35,+0000+000,SYV,G26607202;08,04130,00480,20  1,00,0,0
                // <LI,name,sizance up to the end, font&auximaginComma seperated, example ART_223_5  9, 35, +0000+000,SYV,G26607202 
                LabelName = firstParts[1];
                SizeOfLabelContent = Int32.Parse(firstParts[2]);
                // The font text is all of part 0 after the third comma; e.g.
                // "<LI,ART_1,35,+0000+000,SYV" yields "+0000+000,SYV".
                FontAuxVerbatime = first.Substring(firstParts[0].Length + 1 + firstParts[1].Length + 1 + firstParts[2].Length + 1, first.Length - (firstParts[0].Length + 1 + firstParts[1].Length + 1 + firstParts[2].Length + 1));
                // countBytes is a UTF-8 byte offset, not a character index, because element
                // parsing indexes LabelContentBytes.
                int countBytes = Encoding.UTF8.GetByteCount(String.Format("{0},{1},{2},", firstParts[0], firstParts[1], firstParts[2]));


               
                // Rebuilds "fonts;properties;" as text only to count its bytes, so countBytes ends
                // just after the second ';'.
                var auxPlusProperties = String.Format("{0};{1};", FontAuxVerbatime, LabelContentString.Split(';')[1]);

                countBytes += Encoding.UTF8.GetByteCount(auxPlusProperties);

                var afterAuxProperties = LabelContentBytes.Skip(countBytes).ToArray();
                // Skips one CR after the properties line so the element scan begins at the first
                // element; only byte 13 is checked.
                if (afterAuxProperties[0] == 13)
                {
                    countBytes++;
                }

                var properties = auxPlusProperties.Split(';')[1];
                ParseLabelProperties(properties);

                ParseLabelElements(countBytes);

            }
            catch (Exception ex)
            {
                // Any failure, such as an index or format error from a malformed header, is
                // wrapped in LabelException with the cause as inner exception.
                throw new LabelException("Error in parsing the label" +
                                         Environment.NewLine + ex.Message, ex);
            }
        }
        public void ParseLabelProperties(string properties)
        {
            try
            {
                string[] details = properties.Split(',');

                // Needs at least seven comma-separated integers, and an eighth sets
                // SaveVariableField when above 0; e.g. "08,04130,00480,20,00,0,0" gives 8 fields,
                // height 413.0, width 48.0, XOffset 2.0 and zeros for the rest.
                NumberOfFields = Int32.Parse(details[0]);
                printHeigh = Int32.Parse(details[1]) / 10f;
                printWidth = Int32.Parse(details[2]) / 10f;
                XOffset = Int32.Parse(details[3]) / 10f;
                YOffset = Int32.Parse(details[4]) / 10f;
                RibbonAdvance = Int32.Parse(details[5]) / 10f;
                RibbonRewind = Int32.Parse(details[6]) / 10f;
                if (details.Length > 7)
                {
                    SaveVariableField = Int32.Parse(details[7]) > 0;
                }
            }
            catch (Exception ex)
            {
                // Fewer than seven values or a non-integer field ends here, with the whole
                // properties text in the message.
                throw new LabelException("Error in parsing the label properties: " + properties, ex);
            }

        }

        private void ParseLabelElements(int startByteIndex)
        {
            int countOfReadElementBytes = LabelContentBytes.Length - startByteIndex;
            // i counts bytes past startByteIndex; at each position the rest of the bytes is
            // decoded and tested for an element start, a code letter followed by ','.
            for (int i = 0; i < countOfReadElementBytes; i++)
            {

                try
                {
                    var strWith1ByteCoding = ContentEncoding.GetString(LabelContentBytes, i + startByteIndex, LabelContentBytes.Length - i - startByteIndex);

                    if (strWith1ByteCoding.Length > 1 && strWith1ByteCoding[1] == ',')
                    {

                        ElementCodeTypes currentElementCodeType = tryToGetElementCodeType(strWith1ByteCoding[0]);
                        if (currentElementCodeType != ElementCodeTypes.UNKNOWN)
                        {

                            if (currentElementCodeType == ElementCodeTypes.G)
                            {
                                // The graphic gets the absolute byte index, and i jumps over its
                                // header and binary picture, so picture bytes are never taken for
                                // element starts; the loop's i++ then steps one byte further.
                                i += ParseGraphicElement(strWith1ByteCoding, i + startByteIndex);

                            }
                            else if (!(strWith1ByteCoding.EndsWith(currentElementCodeType.ToString() + "\r>") && !strWith1ByteCoding.Contains("G,")))
                            {

                                // i moves by the element's byte length and the loop adds one,
                                // passing the CR that ends the line; e.g. a 20-byte element at
                                // offset 0 puts the next test at offset 21.
                                i = i + ParseAnElement(currentElementCodeType, strWith1ByteCoding);

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        private int ParseGraphicElement(string labelElementsToParse, int currentIndex)
        {
            var match = regExLabelGraphic.Match(labelElementsToParse);
            if (match.Success)
            {
                //Parse "G,xPos,yPos,pictoDirection,length,"
                int posX = Int32.Parse(match.Groups["posx"].Value);
                int posY = Int32.Parse(match.Groups["posy"].Value);
                // Direction digits 1 to 4 map to 0, 90, 180 and 270 degrees; e.g. "G,10,20,2,5,"
                // gives Degree90 with 5 data bytes.
                PrintDirections printDirection = (PrintDirections)((Int32.Parse(match.Groups["printDirection"].Value) - 1) * (int)90);
                int dataLength = Int32.Parse(match.Groups["datalength"].Value);
                //"G,posX,posY,Direction,dataLength,"
                int headerLength = (int)ContentEncoding.GetByteCount(match.Value);
                //Data of the graphic without the header
                int startOfPic = currentIndex + headerLength;
                var graphicData = new byte[dataLength];
                // The picture is copied from the raw bytes, not the decoded string, because
                // decoding would alter binary data; a dataLength past the end of the buffer
                // throws.
                System.Array.Copy(LabelContentBytes, startOfPic, graphicData, 0, dataLength);

                var wholeElement = new byte[headerLength + dataLength];
                System.Array.Copy(LabelContentBytes, currentIndex, wholeElement, 0, wholeElement.Length);
                addElement(new PrintableGraphic(posX, posY, printDirection, wholeElement, graphicData));
                // For "G,10,20,2,5," and 5 data bytes this returns 12 + 5 = 17.
                return dataLength + headerLength; // return the length of the choped off characters
            }
            else
            {
                throw new LabelException("A grahic element in the label is not correctly as defined in the specification");
            }


        }

        private int ParseAnElement(ElementCodeTypes elementCode, string labelElementsToParse)
        {
            // The element text ends at the first CR or LF; with neither, endIndex is -1 and
            // Substring throws.
            var endIndex = labelElementsToParse.IndexOfAny(new char[] { '\r', '\n' });
            var elementParts = labelElementsToParse.Substring(0, endIndex);

            var match = regExLabelElement.Match(elementParts);

            //If a element will be added to the list then the difference between the string and the bytes must be calculated, because we are iterate over
            //the bytes and not on the strings
            int stringIndex = 0;

            if (match.Success)
            {
                string properties = match.Groups["properties"].Value;
                string value = match.Groups["value"].Value;
                // These are the UTF-8 bytes of the matched text, without the CR that ends the
                // line.
                var elementBytes = System.Text.Encoding.UTF8.GetBytes(match.Value);

                // D, H, F, T, W and X elements with an empty value are dropped, while C, A, N, B,
                // L and K are always added; in every case the matched bytes are still consumed by
                // the caller.
                switch (elementCode)
                {
                    case ElementCodeTypes.C:
                        addElement(new DefinitionCounter(properties, elementBytes));
                        break;
                    case ElementCodeTypes.D:
                        if (!string.IsNullOrEmpty(value))
                        {
                            addElement(new DefinitionOneDayBatch(properties, value, elementBytes));
                        }
                        break;
                    case ElementCodeTypes.H:
                        if (!string.IsNullOrEmpty(value))
                        {
                            addElement(new DefinitionSevenDayBatch(properties, value, elementBytes));
                        }
                        break;
                    case ElementCodeTypes.F:
                        if (!string.IsNullOrEmpty(value))
                        {
                            addElement(new DefinitionVariableDateCalendar(properties, value, elementBytes, this));
                        }
                        break;
                    case ElementCodeTypes.A:
                        addElement(new DefinitionAlphaNumeric(properties, elementBytes, this));
                        break;
                    case ElementCodeTypes.N:
                        addElement(new DefinitionNumeric(properties, elementBytes, this));
                        break;
                    case ElementCodeTypes.B:
                        addElement(new PrintableBarcode(this, properties, value, elementBytes));
                        break;
                    case ElementCodeTypes.T:
                        if (!string.IsNullOrEmpty(value))
                        {
                            addElement(new PrintableText(this, properties, value, elementBytes));
                        }
                        break;
                    case ElementCodeTypes.L:
                        addElement(new PrintableLineFrame(properties, elementBytes));
                        break;
                    case ElementCodeTypes.K:
                        addElement(new DefinitionShiftCode(properties, elementBytes));
                        break;
                    case ElementCodeTypes.W:
                        if (!string.IsNullOrEmpty(value))
                        {
                            addElement(new DefinitionTime(properties, value, elementBytes));
                        }
                        break;
                    case ElementCodeTypes.X:
                        if (!string.IsNullOrEmpty(value))
                        {
                            addElement(new DefinitionTime(properties, value, elementBytes));
                        }
                        break;

                }
                // Returns the byte length of the match, because the caller advances over bytes.
                return ContentEncoding.GetByteCount(match.Value) + stringIndex;
            }
            else
            {
                var valuestring = "";
                if ((match.Value).Length > 0)
                {
                    valuestring = ": " + match.Value;
                }
                throw new LabelException("The label contains a false elementCode " + elementCode.ToString() + valuestring);
            }
        }

        /// <summary>
        /// Only the upper-case letters listed map to codes; anything else, lower case included, is
        /// UNKNOWN, and the caller skips that byte.
        /// </summary>
        private ElementCodeTypes tryToGetElementCodeType(char elementCodeCharacter)
        {
            switch (elementCodeCharacter)
            {

                case 'A': return ElementCodeTypes.A;
                case 'B': return ElementCodeTypes.B;
                case 'C': return ElementCodeTypes.C;
                case 'D': return ElementCodeTypes.D;
                case 'F': return ElementCodeTypes.F;
                case 'G': return ElementCodeTypes.G;
                case 'H': return ElementCodeTypes.H;
                case 'K': return ElementCodeTypes.K;
                case 'L': return ElementCodeTypes.L;
                case 'N': return ElementCodeTypes.N;
                case 'T': return ElementCodeTypes.T;
                case 'W': return ElementCodeTypes.W;
                case 'X': return ElementCodeTypes.X;
                default: return ElementCodeTypes.UNKNOWN;

            }
        }
    }
}

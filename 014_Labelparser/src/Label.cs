/*
 * Turns raw label bytes into an object model and back. Load decodes the bytes as UTF-8, and
 * ParseLabel splits the text at its first two semicolons into the header (name, declared size,
 * font auxiliary text) and the comma-separated label properties. It then walks the remaining bytes
 * one element at a time, dispatching on the first character to build definition elements and
 * printable elements. Once parsing ends, each printable element evaluates its message. Rebuild
 * reverses the process and recomputes the declared size, and static helpers read the header
 * straight from a raw buffer without building a Label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Labelparser.DefinitionElement;
using Labelparser.PrintableElements;

namespace Labelparser
{
    public class Label
    {

        /// <summary>
        /// The greedy leading .* stops at line breaks, so the match ends at the last "&lt;LI," on
        /// the first line that is followed by a valid name and size. Group 1 is 1 to 35 word
        /// characters or spaces and group 2 is 1 to 10 digits. The match ends at the comma after
        /// the size, so "&lt;LI,BOX A,250,F;" yields "BOX A" and "250".
        /// </summary>
        private const string LABELNAMESIZE_REGEX= @".*<LI,([\w ]{1,35}),(\d{1,10}),";

        /// <summary>
        /// optimized fast regexp to retrieve label name and size at the start of a label
        /// </summary>
        private static readonly Regex fastLabelNameSizeRegEx;

        /// <summary>
        /// Kept in parse order. Entries with the same code and number can coexist until RemoveDupes
        /// runs, and both lookups and warnings depend on this order.
        /// </summary>
        private List<BaseDefinitionElement> definitionElements;
        /// <summary>
        /// Kept in parse order, which is also the order Rebuild writes them, after all definition
        /// elements.
        /// </summary>
        private List<BasePrintableElement> printableElements;

        public Label()
        {
            Initialize();

        }

        /// <summary>
        /// Built once and shared by all instances and by the static header helpers, which need no
        /// Label instance.
        /// </summary>
        static Label()
        {
            fastLabelNameSizeRegEx = new Regex(LABELNAMESIZE_REGEX);            
        }

        public Label(String path)
        {
            Initialize();
            Load(path);
        }

        public Label(byte[] bytes)
        {
            Initialize();
            Load(bytes);
        }

        /// <summary>
        /// Every constructor runs this before anything else, so the lists and regexes exist before
        /// Load. ContentEncoding is the encoding ParseLabelElements uses to slice the byte buffer.
        /// </summary>
        private void Initialize()
        {
            definitionElements = new List<BaseDefinitionElement>();
            printableElements = new List<PrintableElements.BasePrintableElement>();
            ContentEncoding = Encoding.UTF8;
            // Five comma-terminated tokens: tag, x, y, print direction and the byte length of the
            // binary data after the last comma. For example, "G1,100,50,1,2048," gives a
            // datalength of 2048.
            regExLabelGraphic = new Regex(@"(?<graphic>(\w)+),(?<posx>(\w)+),(?<posy>(\w)+),(?<printDirection>(\w)+),(?<datalength>(\w)+),");
            // Splits "aux;properties;" into the optional font list before the first ';' and the
            // property list before the second.
            regExAuxPlusProperties = new Regex(@"(?<fonts>([\w ]+,*)+)?;(?<properties>([\w-,])+);");
            // The tag includes the element number. For example, "T3,10,20,1;Hello" gives tag "T3",
            // properties "10,20,1" and value "Hello"; the value is optional.
            regExLabelElement = new Regex(@"(?<tag>(\w)+),(?<properties>([^;])+)(;(?<value>(.)+))*");
        }

        /// <summary>
        /// Distinct uses the Equals and GetHashCode overrides of BaseDefinitionElement. Elements
        /// with the same runtime type, code and number therefore collapse to the first one in list
        /// order.
        /// </summary>
        public void RemoveDupes()
        {
            if (definitionElements == null || definitionElements.Count < 1) return;
            definitionElements = definitionElements.Distinct().ToList();
        }

        /// <summary>
        /// Writes "&lt;LI,name,size,aux;", then "properties;\r", then every definition element and
        /// every printable element, each followed by "\r", and finally "&gt;". Properties are
        /// written in tenths, which undoes the division by 10 in ParseLabelProperties.
        /// </summary>
        public byte[] Rebuild()
        {
            //label properties string
            StringBuilder labelPropsString = new StringBuilder(1000);
            // Suppose there are 3 fields, height 25.4, width 50, offsets 1 and 0, ribbon values
            // 2.5 and 0, and saving on. The result is "3,254,500,10,0,25,0,1;\r", which is 23
            // bytes.
            labelPropsString
                .Append(NumberOfFields).Append(",")
                .Append(string.Format("{0:g}", (int)Math.Round(printHeigh*10f))).Append(",")
                .Append(string.Format("{0:g}", (int)Math.Round(printWidth * 10f))).Append(",")
                .Append(string.Format("{0:g}", (int)Math.Round(XOffset * 10f))).Append(",")
                .Append(string.Format("{0:g}", (int)Math.Round(YOffset * 10f))).Append(",")
                .Append(string.Format("{0:g}", (int)Math.Round(RibbonAdvance * 10f))).Append(",")
                .Append(string.Format("{0:g}", (int)Math.Round(RibbonRewind * 10f))).Append(",")
                .Append((SaveVariableField) ? "1" : "0").Append(";\r");
            byte[] labelproperitesWithCrLfBytes = Encoding.UTF8.GetBytes(labelPropsString.ToString());
            // labelLength starts at the byte count of the property part and grows by each
            // element's ElementDataLength plus one byte for its carriage return. The
            // "<LI,name,size," prefix and the closing '>' are never added.
            int labelLength = labelproperitesWithCrLfBytes.Length;

            // Each CombineBytes call allocates a new array holding everything appended so far.
            byte[] elementBytes = new byte[0];
            //Build definition elements part
            foreach (BaseDefinitionElement definitionElement in definitionElements)
            {
                
                // Add the definition element to the byte array
                elementBytes = CombineBytes(elementBytes, definitionElement.AssembleString());
                // Add the CR
                elementBytes = CombineBytes(elementBytes, Encoding.UTF8.GetBytes("\r"));
                labelLength += definitionElement.ElementDataLength + 1;

            }

            //Build printable elements
            foreach (BasePrintableElement printableElement in printableElements)
            {
                // Add the printable element to the byte array
                elementBytes = CombineBytes(elementBytes, printableElement.AssembleString());
                // Add the CR
                elementBytes = CombineBytes(elementBytes, Encoding.UTF8.GetBytes("\r"));
                labelLength += printableElement.ElementDataLength + 1;
            }

            byte[] libyte = Encoding.UTF8.GetBytes(">");
            byte[] labelcontent = CombineBytes(elementBytes, libyte);

            // The aux text length is added, plus one for the ';' that follows it. For example, 23
            // property bytes, one 10-byte element with its CR, and aux "F1" give 23 + 11 + 2 + 1 =
            // 37. This value replaces the size read at load and goes into the header.
            SizeOfLabelContent = labelLength + FontAuxVerbatime.Length + 1;

            //Label Header string
            StringBuilder labelHeaderString = new StringBuilder(1000);
            labelHeaderString.Append("<LI,");
            labelHeaderString.Append(LabelName);
            labelHeaderString.Append(",");
            labelHeaderString.Append(SizeOfLabelContent);
            labelHeaderString.Append(",");
            labelHeaderString.Append(FontAuxVerbatime);
            labelHeaderString.Append(";");
            byte[] labelHeaderBytes = Encoding.UTF8.GetBytes(labelHeaderString.ToString());

            //Build the entire label into one byte array
            byte[] outBuffer = new byte[labelHeaderBytes.Length + labelproperitesWithCrLfBytes.Length + labelcontent.Length];
            System.Buffer.BlockCopy(labelHeaderBytes, 0, outBuffer, 0, labelHeaderBytes.Length);
            System.Buffer.BlockCopy(labelproperitesWithCrLfBytes, 0, outBuffer, labelHeaderBytes.Length, labelproperitesWithCrLfBytes.Length);
            System.Buffer.BlockCopy(labelcontent, 0, outBuffer, labelHeaderBytes.Length + labelproperitesWithCrLfBytes.Length, labelcontent.Length);
            return outBuffer;
        }

        /// <summary>
        /// Reads the whole file into one array and hands it to Load(byte[]). A missing path raises
        /// FileNotFoundException carrying the path.
        /// </summary>
        public void Load(String path)
        {
            if (File.Exists(path))
            {
                try
                {
                    using (Stream fs = File.OpenRead(path))
                    {
                        byte[] b = new byte[fs.Length];
                        fs.Read(b, 0, (int) fs.Length);
                        this.Load(b);
                    }
                }
                catch (IOException e)
                {
                    throw e;
                }

            }
            else
            {
                throw new FileNotFoundException(path);
            }
        }

        public void Load(byte[] bytes)
        {
            //First time someone has loaded anything into
            //this label, there is nothing to clear
            //
            //Next time they load something into an
            //already loaded label, we must clear
            //the printablelements, definitionelements,
            //labelname, printheigh, printwidth,
            //xoffset and yoffset.
            definitionElements.Clear();
            printableElements.Clear();
            LabelName = "";
            printHeigh = 0;
            printWidth = 0;
            XOffset = 0;
            YOffset = 0;
            SaveVariableField = false;

            // The raw bytes are kept because element parsing works on byte offsets into them. The
            // decoded string is used only to split the header and properties.
            LabelContentBytes = bytes;
            LabelContentString = Encoding.UTF8.GetString(LabelContentBytes,0, LabelContentBytes.Length);
            ParseLabel();
            // Called only after the whole label is parsed. By then every definition element,
            // including those later in the file, is already in the list.
            evaluateMessages();
        }

        //Looping through all the PrintableElements and
        //calling their individual evaluateMessage methods
        private void evaluateMessages()
        {
            foreach (BasePrintableElement printableElement in printableElements)
            {
                printableElement.EvaluateMessage();
            }
        }

        /// <summary>
        /// The overload is chosen by the static type of the argument, which is how ParseAnElement
        /// routes each new element to the correct list.
        /// </summary>
        private void addElement(BaseDefinitionElement element)
        {
            definitionElements.Add(element);
        }
        private void addElement(BasePrintableElement element)
        {
            printableElements.Add(element);
        }

        /// <summary>
        /// Walks the list backwards, so when a code and number occur several times, the last one
        /// parsed is returned. Throws LabelException if nothing matches.
        /// </summary>
        public BaseDefinitionElement GetADefinitionElement(ElementCodeTypes elementCode, int elementNumber)
        {
            for(int j = GetDefinitionElements().Count; j > 0; j--)
            {
                BaseDefinitionElement dElement = GetDefinitionElements().ElementAt(j - 1);
                if (dElement.ElementCode == elementCode && dElement.ElementNumber == elementNumber)
                {
                    return dElement;
                }
            }
            throw new LabelException("The ElementCode: " + elementCode + " with the ElementNumer: " + elementNumber + " doesn't exist.");
        }

        /// <summary>
        /// Collects the definition elements that printable elements' message symbols refer to,
        /// keeping only codes A, C, F and N. Contains uses the overridden Equals, so an element
        /// equal by type, code and number is added once, in order of first reference.
        /// </summary>
        public List<IElement> GetVariableDefinitionElements()
        {
            List<IElement> vDefinitionElements = new List<IElement>();
            foreach (BasePrintableElement printableElement in this.GetPrintableElements())
            {
                foreach (MessageSymbols.BaseMessageSymbol messageSymbol in printableElement.MessageSymbols)
                {
                    if (messageSymbol.DefinitionElementReference != null)
                    {
                        switch(messageSymbol.DefinitionElementReference.ElementCode)
                        {
                            case ElementCodeTypes.A:
                            case ElementCodeTypes.C:
                            case ElementCodeTypes.F:
                            case ElementCodeTypes.N:
                                if (!vDefinitionElements.Contains(messageSymbol.DefinitionElementReference)) vDefinitionElements.Add(messageSymbol.DefinitionElementReference);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return vDefinitionElements;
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
        /// Without printable elements, the list holds only the not-loaded message. Otherwise,
        /// duplicate warnings come first, followed by definition elements that no message symbol
        /// refers to.
        /// </summary>
        public List<String> GetLabelWarnings()
        {
            List<String> out_warnings = new List<String>();
            if (printableElements.Count > 0)
            {
                //Duplicate CL element
                List<BaseDefinitionElement> toRemove = new List<BaseDefinitionElement>();
                foreach (BaseDefinitionElement dElement in GetDefinitionElements())
                {
                    // The count includes the current element itself, so a single occurrence gives
                    // 1. Two C1 entries each count 2 and build the same text twice, and the
                    // Contains check below keeps only one warning.
                    IEnumerable<BaseDefinitionElement> foo = GetDefinitionElements().Where(eType => eType.ElementCode == dElement.ElementCode);
                    int count = 0;
                    foreach (BaseDefinitionElement clElement in foo)
                    {
                        if (clElement.ElementNumber == dElement.ElementNumber)
                            count++;
                    }
                    if (count > 1)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("The element: ").Append(dElement.ElementCode).Append(dElement.ElementNumber).Append(" exists ").Append(count).Append(" times. The printer will only takes the latest one. The older elements are useless");
                        string warning = sb.ToString();
                        if (!out_warnings.Contains(warning)) out_warnings.Add(warning);
                        // Every copy of a duplicate is recorded here so that none of them also
                        // gets an unused warning.
                        toRemove.Add(dElement);
                    }
                }
                List<BaseDefinitionElement> usedElements = new List<BaseDefinitionElement>(); 
                foreach (BasePrintableElement pElement in this.GetPrintableElements())
                {

                    foreach (MessageSymbols.BaseMessageSymbol mToken in pElement.MessageSymbols)
                    {
                        // A reference can be null. A null entry never equals a definition element,
                        // so it does not affect the check below.
                        usedElements.Add(mToken.DefinitionElementReference );
                    }
                }
                foreach (BaseDefinitionElement dElement in this.GetDefinitionElements())
                {
                    // Contains uses the overridden Equals, so an element counts as used when any
                    // referenced element has the same type, code and number.
                    if (!usedElements.Contains(dElement) && !toRemove.Contains(dElement))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append("The element ").Append(dElement.ElementCode).Append(dElement.ElementNumber).Append(" is never used.");
                        out_warnings.Add(sb.ToString());
                    }

                }
                return out_warnings;
            }
            else
            {
                out_warnings.Add("The label must loaded before getting the label warnings!");
                return out_warnings;
            }

        }

        public Encoding ContentEncoding { get; set; }

        public byte[] LabelContentBytes { get; set; }

        public string LabelContentString { get; set; }

        public string OrginalString { get; set; }

        public string LabelName { get; set; }

        public int SizeOfLabelContent { get; set; }

        public string FontAuxVerbatime {get;set;}

        public int NumberOfFields { get; set; }

        public float printHeigh { get; set; }
        public float printWidth { get; set; }

        public float XOffset { get; set; }
        public float YOffset { get; set; }

        //Keeps track of the number of bytes that the label properties part of a label uses.
        //This is used in the set method to update the byte count of the property part of
        //the label.
        private int _byteCountPropertyPart;
        internal int ByteCountPropertyPart
        {
            get
            {
                return _byteCountPropertyPart;
            }
            set
            {
                // The getter reads the old value before the field is replaced, so
                // SizeOfLabelContent shifts by new minus old. For example, going from 20 to 23
                // raises it by 3. Swapping the two statements would make the shift zero.
                SizeOfLabelContent += value - ByteCountPropertyPart;
                _byteCountPropertyPart = value;
            }
        }

        public float RibbonAdvance { get; set; }
        public float RibbonRewind { get; set; }

        public bool SaveVariableField { get; set; }

        /// <summary>
        /// Returns a new array holding first followed by second; neither input is modified.
        /// </summary>
        public static byte[] CombineBytes(byte[] first, byte[] second)
        {
            byte[] output = new byte[first.Length + second.Length];
            System.Buffer.BlockCopy(first, 0, output, 0, first.Length);
            System.Buffer.BlockCopy(second, 0, output, first.Length, second.Length);
            return output;
        }

        /// <summary>
        /// Only the first 100 bytes from labelDataOffset are decoded, or fewer if labelDataLength
        /// is smaller, so the header must start inside that window. The method returns null, with
        /// size and preSize left at -1, for null or empty input, when decoding throws, or when the
        /// pattern does not match.
        /// </summary>
        public static string GetLabelNameAndSize(byte[] labelData, int labelDataOffset, int labelDataLength, out int size, out int preSize)
        {
            size = -1;
            preSize = -1;
            if (labelData == null || labelData.Length < 1) return null;
            // An offset plus length past the end of the buffer is treated as a caller error: it
            // throws instead of returning null.
            if (labelData.Length < (labelDataOffset + labelDataLength)) throw new ArgumentException("offset / buffer length mismatch");
            String content;
            try
            {
                content = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength > 100 ? 100 : labelDataLength);
            }
            catch (Exception)
            {
                return null;
            }
            Match labelnameEx = fastLabelNameSizeRegEx.Match(content);
            if (labelnameEx.Success)
            {
                // Counts the UTF-8 bytes from the window start through the comma after the size.
                // For "<LI,BOX A,250," this is 14, the position where the aux text begins.
                preSize = Encoding.UTF8.GetByteCount(labelnameEx.Value);
                // The pattern allows ten digits, so a value above Int32.MaxValue makes int.Parse
                // throw an OverflowException, which is not caught here.
                size = int.Parse(labelnameEx.Groups[2].Value);
                return labelnameEx.Groups[1].Value;
            }
            else return null;
        }

        /// <summary>
        /// Uses the same window and match as GetLabelNameAndSize but returns only the name.
        /// </summary>
        public static string GetLabelName(byte[] labelData, int labelDataOffset, int labelDataLength)
        {
            if (labelData == null || labelData.Length < 1) return null;
            if (labelData.Length < (labelDataOffset + labelDataLength)) throw new ArgumentException("offset / buffer length mismatch");
            String content; 
            try
            {
                content = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength>100?100:labelDataLength);
            }
            catch (Exception)
            {
                return null;
            }
            Match labelnameEx = fastLabelNameSizeRegEx.Match(content);
            if (labelnameEx.Success)
            {
                return labelnameEx.Groups[1].Value;
            }
            else return null;
        }

        /// <summary>
        /// Returns the index of the first ASCII "&lt;LI," within the first bufferLength bytes. It
        /// returns -1 when the sequence is absent or bufferLength is below 4. For example,
        /// "xx&lt;LI,A" gives 2. bufferLength must not exceed buffer.Length.
        /// </summary>
        public static int FindLIHeader(byte[] buffer, int bufferLength)
        {
            if (bufferLength > 3)
            {
                // Stopping at bufferLength - 4 keeps i + 3 inside the window.
                for (int i = 0; i <= bufferLength - 4; i++)
                {
                    // Check if "<LI," header is located at "i"
                    if (buffer[i].Equals((byte)'<') && buffer[i + 1].Equals((byte)'L') && buffer[i + 2].Equals((byte)'I') && buffer[i + 3].Equals((byte)','))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public void ParseLabel()
        {
            try
            {
                // Everything before the first ';' is "<LI,name,size,aux". Any failure in this
                // method, such as a missing field or a non-numeric size, reaches the caller as a
                // LabelException.
                string bodyAndFooter = LabelContentString.Split(';')[0];
                //First part of the label properties are
                //the label name, SizeOfLabelContent and the font auxiliary verbatim.
                string[] header = bodyAndFooter.Split(',');
                LabelName = header[1];
                SizeOfLabelContent = Int32.Parse(header[2]);
                // The aux text is the remainder after the third comma rather than header[3],
                // because it can contain commas. For example, "<LI,LBL,120,F1,F2" gives "F1,F2".
                FontAuxVerbatime = bodyAndFooter.Substring(header[0].Length + 1 +
                                                           header[1].Length + 1 +
                                                           header[2].Length + 1,
                                                           bodyAndFooter.Length -
                                                           (header[0].Length + 1 +
                                                            header[1].Length + 1 +
                                                            header[2].Length + 1));

                //Assigning a number of bytes that could be "safely removed"
                //from the file when parsing it, because those bytes will
                //be added again when the file is assembled again.
                //
                //We need to do this to correctly parse the label elements.
                //We need a correct index to begin with and the byte index
                //in the < LI,Name,SizeOfLabelContent,

                int startByteIndex = Encoding.UTF8.GetByteCount(string.Format("{0},{1},{2},", 
                                                header[0], header[1], header[2]));
                // Rebuilds "aux;properties;" from the text before the second ';'. Adding its byte
                // count moves startByteIndex just past that ';', normally onto the carriage return
                // that ends the property part, which element parsing skips as an unknown
                // character.
                string auxVerbaimLabelProfile = string.Format("{0};{1};", FontAuxVerbatime,
                                                LabelContentString.Split(';')[1]);

                //The byteCount should be updated
                startByteIndex += Encoding.UTF8.GetByteCount(auxVerbaimLabelProfile);

                //At this point startByteIndex should denote teh first byte where
                //an element definition could begin.

                #region Parsing the aux verbatim and labeldescription

                //Extract the aux font, and the label properties
                //All of it is needed to assemble the object
                //again before render it to the LPA
                Match auxVerbatimLabelProfile = regExAuxPlusProperties.Match(auxVerbaimLabelProfile);

                //Do this before moving on, the data is important
                ParseLabelProperties(auxVerbatimLabelProfile);


                #endregion


                #region Parsing label elements
                // Takes a byte offset rather than a character index, because graphic data is
                // binary and need not decode one-to-one into characters.
                ParseLabelElements(startByteIndex);


                #endregion



            }
            catch (Exception exc)
            {
                throw new LabelException("Error in parsing the label - see inner exception for more details", exc);
            }
        }


        /// <summary>
        /// Values are whole tenths, so "254" becomes 25.4f. A failed match throws before any
        /// property changes. A failed parse throws after the earlier properties are already set.
        /// Without an eighth value, SaveVariableField keeps whatever value it already held.
        /// </summary>
        public void ParseLabelProperties(Match labelProperties)
        {
            if (!labelProperties.Success)
                throw new LabelException("Unable to parse label properties: regular expression did not match. Label name: " + this.LabelName);

            try
            {
                string properties = labelProperties.Groups["properties"].Value;
                string[] headerDesc = properties.Split(',');
                //Assigning the properties of
                //the label file.
                NumberOfFields = Int32.Parse(headerDesc[0]);
                printHeigh = Int32.Parse(headerDesc[1])/10f;
                printWidth = Int32.Parse(headerDesc[2])/10f;
                XOffset = Int32.Parse(headerDesc[3])/10f;
                YOffset = Int32.Parse(headerDesc[4])/10f;
                RibbonAdvance = Int32.Parse(headerDesc[5]) / 10f;
                RibbonRewind = Int32.Parse(headerDesc[6]) / 10f;
                if (headerDesc.Length > 7)
                    SaveVariableField = Int32.Parse(headerDesc[7]) > 0;


            }
            catch (Exception exc)
            {
                throw new LabelException("Error in parsing the label properties: " + labelProperties.Groups["properties"].Value + " - see inner exception for more details", exc);
            }


        }

        /// <summary>
        /// The loop index is a byte offset relative to startByteIndex. Each pass decodes the tail
        /// from that offset and reads only its first character. A known code parses one element and
        /// adds the returned length, and the loop increment then steps over the following carriage
        /// return. An unknown character such as CR, LF or '&gt;' advances by one byte.
        /// </summary>
        private void ParseLabelElements(int startByteIndex)
        {
            int labelElementsLength = LabelContentBytes.Length - startByteIndex;

            for (int currentIndex = 0; currentIndex < labelElementsLength; currentIndex++)
            {
                string labelElementsToParse = ContentEncoding.GetString(LabelContentBytes, (currentIndex + startByteIndex),
                    (LabelContentBytes.Length - currentIndex - startByteIndex));

                //Check if there still is something to parse
                if(labelElementsToParse.Length > 0)
                {

                    //Get the task of parsing element
                    ElementCodeTypes elementCode = tryToGetElementCodeType(labelElementsToParse[0]);
                    if (elementCode != ElementCodeTypes.UNKNOWN)
                    {
                        //Graphic elements are special, the GIF-data is binary, could contain any field delimiter
                        //So, instead of doing a parse on that part, we need to just skip right to which index
                        //after the GIF-Data after parsing the GIF header
                        if (elementCode == ElementCodeTypes.G)
                        {
                            // Receives the absolute offset because it copies the binary data
                            // straight out of LabelContentBytes.
                            currentIndex += ParseGraphicElement(labelElementsToParse, currentIndex + startByteIndex);
                        }
                        else
                        {
                            currentIndex += ParseAnElement(elementCode, labelElementsToParse);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the header bytes plus the data length. For example, the 17-byte header
        /// "G1,100,50,1,2048," gives 17 + 2048 = 2065.
        /// </summary>
        private int ParseGraphicElement(string labelElementsToParse, int currentIndex)
        {
            Match graphicLabelElement = regExLabelGraphic.Match(labelElementsToParse);
            if (graphicLabelElement.Success)
            {
                //Add the element to the parsed result label
                int gposx = Int32.Parse(graphicLabelElement.Groups["posx"].Value);
                int gposy = Int32.Parse(graphicLabelElement.Groups["posy"].Value);

                string gprintDirectionString =  graphicLabelElement.Groups["printDirection"].Value;

                // Direction codes 1 to 4 become 0, 90, 180 and 270 before the cast. For example, 3
                // gives (3 - 1) * 90 = 180.
                int gprintDirection = (Int32.Parse(gprintDirectionString) - 1) * 90;

                PrintDirections PrintAngle = (PrintDirections)gprintDirection; 

                Int32 fieldDataLength = Int32.Parse(graphicLabelElement.Groups["datalength"].Value);

                // This is the absolute offset of the first data byte, immediately after the
                // header's last comma.
                int wouldBeIndex = (currentIndex + ContentEncoding.GetByteCount(graphicLabelElement.Value));

                // The long cast keeps the sum from wrapping before it is compared with the buffer
                // length.
                if (fieldDataLength < 0 || wouldBeIndex < 0 || (long)wouldBeIndex + fieldDataLength > LabelContentBytes.Length)
                    throw new LabelException("A graphic element in the label declares more data than the label contains");

                byte[] gContent = new byte[fieldDataLength];
                Array.Copy(LabelContentBytes, wouldBeIndex, gContent, 0, fieldDataLength);

                // fullBlob keeps the header and the data together as they appeared, while gContent
                // holds the data alone.
                byte[] fullBlob = new byte[ContentEncoding.GetByteCount(graphicLabelElement.Value) + fieldDataLength];
                Array.Copy(LabelContentBytes, currentIndex, fullBlob, 0, fullBlob.Length);

                addElement(new PrintableGraphic(gposx, gposy, PrintAngle, fullBlob, gContent));
                return fieldDataLength + ContentEncoding.GetByteCount(graphicLabelElement.Value);
            }
            else

                throw new LabelException("A grahic element in the label is not correctly as defined in the specification");
        }

        /// <summary>
        /// Matches the text up to the first CR or LF, routes the new element by its code, and
        /// returns the match length in bytes. If no CR or LF follows, Substring throws, and
        /// ParseLabel wraps that in a LabelException.
        /// </summary>
        private int ParseAnElement(ElementCodeTypes elementCode, string labelElementsToParse)
        {
            string singleLabelElement = labelElementsToParse.Substring(0, labelElementsToParse.IndexOfAny(new char[] { '\r', '\n' }));
            Match patternMatch = regExLabelElement.Match(singleLabelElement);

            int byteLengthOfDescriptionAfterElement = 0;

            if (patternMatch.Success)
            {
                #region Parsing parameters

                string signleLabelElementProperty = patternMatch.Groups["properties"].Value;

                string signleLabelElementValue = patternMatch.Groups["value"].Value;

                // Only the matched text is kept, without the line terminator.
                byte[] sElementPropsBytes = Encoding.UTF8.GetBytes(patternMatch.Value);

                #endregion

                // C, D, H, F, A, N, K and W become definition elements, while B, T and L become
                // printable ones. G never reaches this switch because ParseLabelElements sends it
                // to ParseGraphicElement.
                switch (elementCode)
                {
                    case ElementCodeTypes.C:

                        //Counter element
                        addElement(new DefinitionCounter(signleLabelElementProperty, sElementPropsBytes));
                        break;
                    case ElementCodeTypes.D:
                        //One day Batch
                        addElement(new DefinitionOneDayBatch(signleLabelElementProperty, signleLabelElementValue, sElementPropsBytes));

                        break;
                    case ElementCodeTypes.H:
                        //Seven day Batch
                        addElement(new DefinitionSevenDayBatch(signleLabelElementProperty, signleLabelElementValue, sElementPropsBytes));

                        break;
                    case ElementCodeTypes.F:
                        //Variable calendar

                        addElement(new DefinitionVariableDateCalendar(signleLabelElementProperty, signleLabelElementValue, sElementPropsBytes, this));

                        break;
                    case ElementCodeTypes.A:
                        //Variable alfanumeric

                        addElement(new DefinitionAlphaNumeric(signleLabelElementProperty, sElementPropsBytes, this));

                        break;
                    case ElementCodeTypes.N:
                        //Numeric element
                        addElement(new DefinitionNumeric(signleLabelElementProperty, sElementPropsBytes, this));

                        break;
                    case ElementCodeTypes.B:
                        //Barcode
                        addElement(new PrintableBarcode(this, signleLabelElementProperty, signleLabelElementValue, sElementPropsBytes));
                        break;
                    case ElementCodeTypes.T:
                        //Text
                        addElement(new PrintableText(this, signleLabelElementProperty, signleLabelElementValue, sElementPropsBytes));
                        break;
                    case ElementCodeTypes.L:
                        //Line and frame

                        addElement(new PrintableLineFrame(signleLabelElementProperty, sElementPropsBytes));

                        break;
                    case ElementCodeTypes.K:
                        //Shift

                        addElement(new DefinitionShiftCode(signleLabelElementProperty, sElementPropsBytes));

                        break;
                    case ElementCodeTypes.W:
                        //Time

                        addElement(new DefinitionTime(signleLabelElementProperty, signleLabelElementValue, sElementPropsBytes));

                        break;
                }
                return ContentEncoding.GetByteCount(patternMatch.Value) + byteLengthOfDescriptionAfterElement;
            }
            else throw new LabelException("The label contain a false element: " + patternMatch.Value);
        }

        /// <summary>
        /// Any other character, including CR, LF and '&gt;', yields UNKNOWN, which is how
        /// separators are skipped one byte at a time.
        /// </summary>
        private ElementCodeTypes tryToGetElementCodeType(char elementCodeCharacter)
        {
            switch (elementCodeCharacter)
            {
                //Alphanumeric dynamic field data download
                case 'A':
                    return ElementCodeTypes.A;

                //Barcode definition
                case 'B':
                    return ElementCodeTypes.B;

                //Incrementing Counters
                case 'C':
                    return ElementCodeTypes.C;

                //One day Batch field definition
                case 'D':
                    return ElementCodeTypes.D;

                //Variable Calendar Field data
                case 'F':
                    return ElementCodeTypes.F;

                //Graphic download
                case 'G':
                    return ElementCodeTypes.G;

                //7 day Batch
                case 'H':
                    return ElementCodeTypes.H;

                //Shift code field definition
                case 'K':
                    return ElementCodeTypes.K;

                //Line and frame definition
                case 'L':
                    return ElementCodeTypes.L;

                //Numerius field data download
                case 'N':
                    return ElementCodeTypes.N;

                //Text field definition
                case 'T':
                    return ElementCodeTypes.T;

                case 'W':
                    return ElementCodeTypes.W;
                default:
                    return ElementCodeTypes.UNKNOWN;
            }
        }

        #region RegEx

        /// <summary>
        /// Built in Initialize, so each Label gets its own instances, unlike the shared static
        /// header regex.
        /// </summary>
        private Regex regExAuxPlusProperties;
        private Regex regExLabelElement;
        private Regex regExLabelGraphic;
        #endregion
    }
}

/*
 * Parses a label byte buffer into a header, numeric print settings and two element lists, and can
 * write those lists back out as printer bytes. Load resets the state, decodes the buffer and runs
 * ParseLabel. ParseLabel splits off the header and settings, then passes the byte offset of the
 * first element to ParseLabelElements. After parsing, every printable element resolves its message
 * symbols against the finished label. Rebuild reassembles the header, settings and elements and
 * recomputes the size field. The static helpers read a name, size or header position from raw
 * buffers without needing a Label instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Labelparser.DefinitionElement;
using Labelparser.PrintableElements;
using Labelparser.MessageSymbols;

namespace Labelparser
{
    public class Label
    {
        public Label()
        {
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

        /// <summary>
        /// Every constructor calls this before anything else, because Load clears the lists created
        /// here and the parsers use the regex fields.
        /// </summary>
        private void Initialize()
        {
            definitionElements = new List<BaseDefinitionElement>();
            printableElements = new List<BasePrintableElement>();
            // ContentEncoding is used only when scanning elements and when sizing graphic headers;
            // header parsing and Rebuild always use UTF8 directly.
            ContentEncoding = Encoding.UTF8;
            // Matches five comma-terminated word fields. For example "G,10,20,1,4," gives posx 10,
            // posy 20, printDirection 1 and datalength 4, and the binary payload starts right
            // after the last comma.
            regExLabelGraphic = new Regex(@"(?<graphic>(\w)+),(?<posx>(\w)+),(?<posy>(\w)+),(?<printDirection>(\w)+),(?<datalength>(\w)+),");
            regExAuxPlusProperties = new Regex(@"(?<fonts>([\w ]+,*)+)?;(?<properties>([\w-,])+);");
            // Splits an element line into a tag, the properties up to the first ';' and an
            // optional value after it. For example "T,10,20,1;Hello" yields properties "10,20,1"
            // and value "Hello".
            regExLabelElement = new Regex(@"(?<tag>(\w)+),(?<properties>([^;])+)(;(?<value>(.)+))*");
        }

        public void RemoveDupes()
        {
            // A null or empty list is left as it is.
            if (definitionElements == null || definitionElements.Count<1)
                return;

            // Distinct keeps the first occurrence of each element it deems equal and preserves
            // their order; equality is whatever BaseDefinitionElement provides.
            definitionElements = definitionElements.Distinct().ToList<BaseDefinitionElement>();
        }

        /// <summary>
        /// Assambles a the label in the byte representation for the printer from here.
        /// </summary>
        public byte[] Rebuild()
        {
            // The output is "<LI,name,size,fonts;" followed by the settings line ending in ";\r",
            // then every definition element, then every printable element, each followed by "\r",
            // and finally ">".
            StringBuilder propStringBuilder = new StringBuilder(1000);
            propStringBuilder.Append(NumberOfFields).Append(",");
            // Millimetre values are scaled by ten and rounded to whole numbers, which reverses the
            // division in ParseLabelProperties. For example a printHeigh of 2.5 is written as 25.
            propStringBuilder.Append(string.Format("{0:g}",(int)Math.Round(printHeigh * 10f))).Append(",");
            propStringBuilder.Append(string.Format("{0:g}",(int)Math.Round(printWidth * 10f))).Append(",");
            propStringBuilder.Append(string.Format("{0:g}",(int)Math.Round(XOffset * 10f))).Append(",");
            propStringBuilder.Append(string.Format("{0:g}",(int)Math.Round(YOffset * 10f))).Append(",");
            propStringBuilder.Append(string.Format("{0:g}", (int)Math.Round(RibbonAdvance * 10f))).Append(",");
            propStringBuilder.Append(string.Format("{0:g}", (int)Math.Round(RibbonRewind * 10f))).Append(",");
            // The flag is written as "1" or "0", and the settings line is closed with ";\r".
            propStringBuilder.Append(this.SaveVariableField ? "1" : "0").Append(";\r");

            byte[] propAsBytes = Encoding.UTF8.GetBytes(propStringBuilder.ToString());
            int totalSize = propAsBytes.Length;

            byte[] definitionElementsAsBytes = new byte[0];
            // All definition elements are written before all printable elements, whatever order
            // they had in the loaded file.
            foreach (BaseDefinitionElement dElement in definitionElements)
            {
                // AssembleString is called before ElementDataLength is read, so an element that
                // rebuilds its ElementBytes inside AssembleString (as graphics do) is counted at
                // its new length. The +1 accounts for the "\r" separator.
                definitionElementsAsBytes = CombineBytes(definitionElementsAsBytes, dElement.AssembleString());
                definitionElementsAsBytes = CombineBytes(definitionElementsAsBytes, Encoding.UTF8.GetBytes("\r"));
                totalSize += (dElement.ElementDataLength + 1);
            }

            byte[] printableElementsAsBytes = new byte[0];
            foreach (BasePrintableElement printElement in printableElements)
            {
                printableElementsAsBytes = CombineBytes(printableElementsAsBytes, printElement.AssembleString());
                printableElementsAsBytes = CombineBytes(printableElementsAsBytes, Encoding.UTF8.GetBytes("\r"));
                totalSize += (printElement.ElementDataLength + 1);
            }

            // The closing ">" is appended to the body but is not added to totalSize.
            byte[] endBytes = Encoding.UTF8.GetBytes(">");

            StringBuilder actParams = new StringBuilder(1000);
            actParams.Append("<LI,");
            actParams.Append(LabelName);
            actParams.Append(",");

            byte[] bodyContent = CombineBytes(CombineBytes(definitionElementsAsBytes, printableElementsAsBytes), endBytes);
            //add the lenght of the fonts
            SizeOfLabelContent = totalSize + Encoding.UTF8.GetByteCount(FontAuxVerbatime) + 1;

            // The size field is totalSize plus the UTF-8 byte count of FontAuxVerbatime plus one
            // for the ';' after it. For example 20 setting bytes, elements of 10 and 30 bytes and
            // fonts "F1" give 20 + 11 + 31 + 2 + 1 = 65.
            actParams.Append(SizeOfLabelContent);
            actParams.Append( ",");
            actParams.Append(FontAuxVerbatime);
            actParams.Append( ";");

            byte[] actParamsBytes = Encoding.UTF8.GetBytes(actParams.ToString());

            // The result is the header bytes, then the settings bytes, then the body, copied back
            // to back into one array.
            byte[] labelBytes = new byte[actParamsBytes.Length + propAsBytes.Length + bodyContent.Length];
            
            Buffer.BlockCopy(actParamsBytes, 0, labelBytes, 0, actParamsBytes.Length);
            Buffer.BlockCopy(propAsBytes, 0, labelBytes, actParamsBytes.Length, propAsBytes.Length);
            Buffer.BlockCopy(bodyContent, 0, labelBytes, actParamsBytes.Length + propAsBytes.Length, bodyContent.Length);
            return labelBytes;
        }


        /// <summary>
        /// Loads a reads labeldata from a file.
        /// </summary>
        public void Load(string path)
        {
            // A missing file raises FileNotFoundException carrying the path; an IOException while
            // reading is rethrown to the caller.
            if (File.Exists(path))
            {
                try
                {
                    // The whole file is read into one array, which is then parsed by the byte
                    // overload.
                    using (Stream s = File.OpenRead(path))
                    {
                        byte[] data = new byte[s.Length];
                        s.Read(data, 0, (int)s.Length);
                        Load(data);
                    }
                }
                catch (IOException ex)
                {
                    throw ex;
                }
            }
            else
                throw new FileNotFoundException(path);

        }

        /// <summary>
        /// Loads a reads labeldata from a byte[]
        /// </summary>
        public void Load(byte[] bytes)
        {

            // The lists and header fields are reset first, so reloading a Label does not mix
            // elements from two files.
            definitionElements.Clear();
            printableElements.Clear();

            LabelName = "";

            printHeigh = 0;
            printWidth = 0;
            XOffset = 0;
            YOffset = 0;
            SaveVariableField = false;

            this.LabelContentBytes = bytes;

            // The raw bytes are kept for binary graphic payloads and byte offsets, while the
            // decoded string is used for the header and text matching.
            this.LabelContentString= Encoding.UTF8.GetString(LabelContentBytes, 0, LabelContentBytes.Length);

            this.ParseLabel();

            // This must run after ParseLabel. Each printable element receives the label when it
            // resolves its symbols, so all definition elements have to be present by then.
            this.evaluateMessages();

           
        }

        private void evaluateMessages()
        {
            foreach (BasePrintableElement pElement in printableElements)
                pElement.EvaluateMessage();

        }

        private void addElement(BaseDefinitionElement element)
        {
            definitionElements.Add(element);
        }

        private void addElement(BasePrintableElement element)
        {
            printableElements.Add(element);
        }

        /// <summary>
        /// Returns a single Element with a specific ElementCode and an ElementNumber.
        /// </summary>
        public BaseDefinitionElement GetADefinitionElement(ElementCodeTypes elementCode, int elementNumber)
        {
            // The search runs from the end of the list, so among duplicates with the same code and
            // number the one added last is returned. A LabelException is thrown when none matches.
            for (int i = GetDefinitionElements().Count; i > 0; i--)
            {
                BaseDefinitionElement element = GetDefinitionElements().ElementAt(i - 1);
                if (element.ElementCode == elementCode && element.ElementNumber == elementNumber)
                    return element;

            }

            throw new LabelException("The ElementCode: " + elementCode.ToString() + " with the ElementNumer: " + elementNumber.ToString() + " doesn't exist.");
        }

        /// <summary>
        /// Returns a list of used definitionelements
        /// </summary>
        public List<IElement> GetVariableDefinitionElements()
        {
            // Collects, without repeats, the definition elements referenced by message symbols of
            // printable elements, but only those with code A, C, F or N. Symbols without a
            // reference and all other codes are skipped.
            List<IElement> localDefinitionElements = new List<IElement>();
            foreach (BasePrintableElement pElement in GetPrintableElements())
            {
                foreach (Labelparser.MessageSymbols.BaseMessageSymbol mSymbol in pElement.MessageSymbols)
                {
                    if (mSymbol.DefinitionElementReference != null)
                    {
                        switch (mSymbol.DefinitionElementReference.ElementCode)
                        {
                            case ElementCodeTypes.A:
                            case ElementCodeTypes.C:
                            case ElementCodeTypes.F:
                            case ElementCodeTypes.N:
                                {
                                    // Contains uses the element's equality, so an element
                                    // referenced by several symbols is listed once.
                                    if (!localDefinitionElements.Contains(mSymbol.DefinitionElementReference))
                                        localDefinitionElements.Add(mSymbol.DefinitionElementReference);
                                    break;
                                }
                            default: break;

                        }
                    }
                }
            }
            return localDefinitionElements;

        }

        public List<BasePrintableElement> GetPrintableElements()
        {
            // Returns the internal list itself, not a copy, so changes made by a caller are seen
            // by Rebuild.
            return printableElements;
        }

        public List<BaseDefinitionElement> GetDefinitionElements()
        {
            // Returns the internal list itself, not a copy.
            return definitionElements;
        }

        public List<string> GetLabelWarnings()
        {
            List<string> allWarnings = new List<string>();

            // Without any printable elements, the method returns only the single hint in the else
            // branch and does no checks.
            if (printableElements.Count > 0)
            {
                List<BaseDefinitionElement> duplicateElements = new List<BaseDefinitionElement>();

                foreach (BaseDefinitionElement dElement in GetDefinitionElements())
                {
                    // Every definition element is compared against the whole list. The count
                    // includes the element itself, so a count above one means another element
                    // shares the same code and number.
                    var elementsWithSameCode = from eType in GetDefinitionElements().ToList() where eType.ElementCode == dElement.ElementCode select eType;
                    int count = 0;
                    foreach (BaseDefinitionElement sameCodeElement in elementsWithSameCode)
                    {
                        if (sameCodeElement.ElementNumber == dElement.ElementNumber)
                            count++;
                    }
                    if (count > 1)
                    {
                        StringBuilder warningMessage = new StringBuilder();
                        warningMessage.Append("The element: ").Append(dElement.ElementCode).Append(dElement.ElementNumber).Append(" exists ").Append(count).Append(" times. The printer will only takes the latest one. The older elements are useless");
                        string warning = warningMessage.ToString();
                        // Each member of a duplicate group produces the same text, so the message
                        // is added only once per group.
                        if (!allWarnings.Contains(warning))
                            allWarnings.Add(warning);

                        // Every member of a duplicate group is recorded, which keeps it out of the
                        // unused-element warnings below.
                        duplicateElements.Add(dElement);
                    }
                }

                List<BaseDefinitionElement> definitionElementInUse = new List<BaseDefinitionElement>();
                foreach (BasePrintableElement pElement in GetPrintableElements())
                {
                    foreach (Labelparser.MessageSymbols.BaseMessageSymbol mSymbol in pElement.MessageSymbols)
                    {
                        // References are collected from every symbol, including null ones, and are
                        // used only for the Contains test that follows.
                        definitionElementInUse.Add(mSymbol.DefinitionElementReference);
                    }

                }

                foreach (BaseDefinitionElement dElement in GetDefinitionElements())
                {
                    // An element gets the never-used warning only when no symbol refers to it and
                    // it is not part of a duplicate group.
                    if (!definitionElementInUse.Contains(dElement) && !duplicateElements.Contains(dElement))
                    {
                        StringBuilder warningMessage = new StringBuilder();
                        warningMessage.Append("The element ").Append(dElement.ElementCode).Append(dElement.ElementNumber).Append(" is never used.");
                        allWarnings.Add(warningMessage.ToString());
                    }
                }

                return allWarnings;
            }
            else
            {
                allWarnings.Add("The label must loaded before getting the label warnings!");
                return allWarnings;
            }
        }


        /// <summary>
        /// Returns a new array holding first followed by second; neither input is changed.
        /// </summary>
        public static byte[] CombineBytes(byte[] first, byte[] second)
        {
            byte[] bytes = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, bytes, 0, first.Length);
            Buffer.BlockCopy(second, 0, bytes, first.Length, second.Length);
            return bytes;
        }


        #region Properties
        /// <summary>
        /// Label has to start with
        /// ONE PROPERTY: Label name 
        /// TWO PROPERTIES : Size of label content in byte
        /// THREE PROPERTIES : Font (Name, Size, Width, Direction)
        /// 
        /// <LI, Label Name, size, fonts;@PROPS
        /// </summary>
        public Encoding ContentEncoding { get; set; }
        public byte[] LabelContentBytes { get; set; }

        public string LabelContentString { get; set; }
        public string OrginalString { get; set; }
        public string LabelName { get; set; }
        /// <summary>
        /// Exactly size of label in byte.
        /// Specifies the size of the label data
        /// solely available for binary labels
        /// </summary>
        public int SizeOfLabelContent { get; set; }//0,20,20,0,0,0,0,0;
        public string FontAuxVerbatime { get; set; }

        /// <summary>
        /// Anzahl Felder of Label Element Prefix Format
        /// </summary>
        public int NumberOfFields { get; set; }

        /// <summary>
        /// Printheigh in mm.
        /// </summary>
        public float printHeigh {get;set;}

        /// <summary>
        /// Printwidth in mm
        /// </summary>
        public float printWidth { get; set; }

        /// <summary>
        /// Xoffset in mm
        /// </summary>
        public float XOffset { get; set; }

        /// <summary>
        /// Yoffset in mm
        /// </summary>
        public float YOffset { get; set; }
        #endregion

        #region Probably not needed because of the duplicated information in the serial element

        /// <summary>
        /// Length of all element before '@'
        /// </summary>
        internal int ByteCountPropertyPart
        {
            set
            {
                // The size field is shifted by the new value minus the old value before the new
                // value is stored. For example, going from 20 to 25 raises SizeOfLabelContent by
                // 5.
                this.SizeOfLabelContent += (value - this.ByteCountPropertyPart);
                this._byteCountPropertyPart = value;
            }
            get
            {
                return this._byteCountPropertyPart;
            }
        }
        private int _byteCountPropertyPart;

        /// <summary>
        /// Advance in inch.
        /// </summary>
        public float RibbonAdvance { get; set; }

        /// <summary>
        /// Rewind in inch.
        /// </summary>
        public float RibbonRewind { get; set; }

        public bool SaveVariableField { get; set; }
        #endregion

        /// <summary>
        /// Private fast regex to get labelname and size.
        /// </summary>
        private const string LABELNAMESIZE_REGEX = @".*<LI,([\w ]{1,35}),(\d{1,10}),";

        /// <summary>
        /// Private fastified Regex Instance for LabelNameSize.
        /// (Should make new objects because of multithreading!)
        /// </summary>
        private readonly static Regex fastLabelNameSizeRegEx = new Regex(LABELNAMESIZE_REGEX);

        #region Parser

        /// <summary>
        /// Parses a label and sets all the properties.
        /// </summary>
        public void ParseLabel()
        {
            try
            {
                //Parse the header of the label
                string labelHeaderString = LabelContentString.Split(';')[0];
                // The header is the text before the first ';'. For "<LI,Box,500,F1,12;..." the
                // split gives "<LI", "Box" and "500" as the first three fields.
                string[] labelPrefix = labelHeaderString.Split(',');

                //Parse and evaluate the prefix properties
                LabelName = labelPrefix[1];
                SizeOfLabelContent = Int32.Parse(labelPrefix[2]);
                // FontAuxVerbatime is everything after the third comma of the header and is kept
                // unparsed, so in the example above it is "F1,12", even though it contains commas.
                FontAuxVerbatime = labelHeaderString.Substring(labelPrefix[0].Length + 1 + labelPrefix[1].Length + 1 + labelPrefix[2].Length + 1, labelHeaderString.Length - (labelPrefix[0].Length + 1 + labelPrefix[1].Length + 1 + labelPrefix[2].Length + 1));

                // The header size is counted in UTF8 bytes, not characters, because it becomes a
                // byte offset into LabelContentBytes. "<LI,Box,500," is 12 bytes.
                int sizeOfHeader = Encoding.UTF8.GetByteCount(labelPrefix[0] + "," + labelPrefix[1] + "," + labelPrefix[2] + ",");
                string labelPropertyString = LabelContentString.Split(';')[1];
                // The settings text is the part between the first and second ';'. Its byte count,
                // together with the fonts and both ';', completes the offset of the first element.
                labelPropertyString = FontAuxVerbatime + ";" + labelPropertyString + ";";
                sizeOfHeader += Encoding.UTF8.GetByteCount(labelPropertyString);

                //Parse the label properties

               byte firstElementAsByte = LabelContentBytes.Skip(sizeOfHeader).ToArray()[0];

                // If the byte right after the header is 0x0D, it is also counted as header, so
                // element scanning starts after it.
                if(firstElementAsByte == 0x0D)
                    sizeOfHeader++;

                string propertysplit = labelPropertyString.Split(';')[1];
                ParseLabelProperties(propertysplit);

                //Parse the label elements
                this.ParseLabelElements(sizeOfHeader);
            }
            catch (Exception ex)
            {
                // Any failure in header, settings or element parsing is wrapped in a
                // LabelException that carries the original message.
                throw new LabelException("Error in parsing the label" + Environment.NewLine + ex.Message, ex);
            }
        }

        /// <summary>
        /// Parse the properties of this label.
        /// </summary>
        public void ParseLabelProperties(string properties)
        {
            try
            {
                // Example: "3,250,1000,0,0,0,0,1" gives NumberOfFields 3, printHeigh 25,
                // printWidth 100, zero offsets and ribbon values, and SaveVariableField true.
                string[] propertysplit = properties.Split(',');

                NumberOfFields = int.Parse(propertysplit[0]);
                // The integer is stored in the float property first and then divided by ten, so
                // 255 becomes 25.5 and not 25.
                printHeigh = (int.Parse(propertysplit[1]));
                printHeigh /= 10;

                printWidth = int.Parse(propertysplit[2]);
                printWidth /= 10;

                XOffset = int.Parse(propertysplit[3]);
                XOffset /= 10;

                YOffset = (int.Parse(propertysplit[4]));
                YOffset /= 10;

                RibbonAdvance = (int.Parse(propertysplit[5]));
                RibbonAdvance /= 10;

                RibbonRewind = (int.Parse(propertysplit[6]));
                RibbonRewind /= 10;

                // The eighth field is optional. When it is absent, SaveVariableField keeps its
                // previous value.
                if (propertysplit.Length > 7)
                    SaveVariableField = int.Parse(propertysplit[7]) > 0;
            }
            catch (Exception ex)
            {
                throw new LabelException("Error in parsing the label properties: " + properties, ex);
            }
        }

        /// <summary>
        /// Method to parse the definitionelements and the printablelemenets.
        /// </summary>
        private void ParseLabelElements(int startByteIndex)
        {
            // currentIndex is counted relative to startByteIndex, and the loop ends once every
            // byte after the header has been visited.
            int bytesLeft = LabelContentBytes.Length - startByteIndex;
            int currentIndex = 0;

            while (currentIndex < bytesLeft)
            {
                try
                {
                    // The remaining bytes are decoded again at every position, so stringLeft
                    // always starts at the byte being examined.
                    string stringLeft = ContentEncoding.GetString(LabelContentBytes, currentIndex + startByteIndex, LabelContentBytes.Length - currentIndex - startByteIndex);

                    // An element starts wherever the second character is ',' and the first is a
                    // known code letter. Any other position is passed over one byte at a time.
                    if (stringLeft.Length > 1 && stringLeft[1] == ',')
                    {
                        //Parse Elements
                        ElementCodeTypes elementCodeOfCurrentElement = tryToGetElementCodeType(stringLeft[0]);
                        if (elementCodeOfCurrentElement != ElementCodeTypes.UNKNOWN)
                        {
                            // Graphics are handled at byte level, because their payload is binary
                            // and its length comes from the datalength field, not from a line
                            // break.
                            if (elementCodeOfCurrentElement == ElementCodeTypes.G)
                            {
                                currentIndex += ParseGraphicElement(stringLeft, currentIndex + startByteIndex);
                            }
                            else
                            {
                                // A non-graphic element is not parsed when the remaining text ends
                                // with its code letter followed by "\r>" and contains no "G,".
                                if (!stringLeft.EndsWith(elementCodeOfCurrentElement.ToString() + "\r>") || stringLeft.Contains("G,"))
                                    currentIndex += ParseAnElement(elementCodeOfCurrentElement, stringLeft);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // This runs after every iteration, so after a parsed element the index moves past
                // the consumed length plus one more byte, which skips the "\r" separator.
                currentIndex++;//No action: So it's the header.
            }
        }

        /// <summary>
        /// Parses a grahic element. Processes the regex.
        /// </summary>
        private int ParseGraphicElement(string labelElementsToParse, int currentIndex)
        {
            Match matchGraphic = this.regExLabelGraphic.Match(labelElementsToParse);
            if (matchGraphic.Success)
            {
                int posx = int.Parse(matchGraphic.Groups["posx"].Value);
                int posy = int.Parse(matchGraphic.Groups["posy"].Value);

                string printDirectionString = matchGraphic.Groups["printDirection"].Value;
                // The stored direction 1 to 4 becomes a multiple of 90 before the cast; for
                // example 2 becomes 90.
                int printDirectionInt = (int.Parse(printDirectionString) - 1) * 90;

                PrintDirections printDirection = (PrintDirections)printDirectionInt;

                int dataLenght = int.Parse(matchGraphic.Groups["datalength"].Value);

                int sizeOfProperties = ContentEncoding.GetByteCount(matchGraphic.Value);
                // dataStart is an absolute index into LabelContentBytes. currentIndex here already
                // includes startByteIndex, because the caller passes the sum.
                int dataStart = currentIndex + sizeOfProperties;

                // A negative length, or a payload that would run past the end of the buffer, is
                // rejected before any copy is made.
                if (dataLenght < 0 || dataStart < 0 || dataStart > LabelContentBytes.Length || dataLenght > LabelContentBytes.Length - dataStart)
                    throw new LabelException("A grahic element in the label is not correctly as defined in the specification");

                byte[] pictureData = new byte[dataLenght];

                Array.Copy(LabelContentBytes, dataStart, pictureData, 0, dataLenght);

                // The stored element bytes are the textual header plus the payload, so
                // ElementDataLength covers both.
                byte[] elementbytes = new byte[sizeOfProperties + dataLenght];//fr adding "G,"

                Array.Copy(LabelContentBytes, currentIndex, elementbytes, 0, elementbytes.Length);

                this.addElement(new Labelparser.PrintableElements.PrintableGraphic(posx, posy, printDirection, elementbytes, pictureData));

                // Returns the number of bytes consumed. For "G,10,20,1,4," and a 4-byte payload
                // that is 12 + 4 = 16.
                return dataLenght + sizeOfProperties;
            }
            else
            {
                throw new LabelException("A grahic element in the label is not correctly as defined in the specification");
            }
        }

        /// <summary>
        /// Parse an element.
        /// </summary>
        private int ParseAnElement(ElementCodeTypes elementCode, string labelElementsToParse)
        {
            //For parsing the labelElementsToParse, we\re using a new string without the startsymbol.
            string labelElementsToParseWithoutStartSymbol = labelElementsToParse.Substring(0, labelElementsToParse.IndexOfAny(new char[] { '\r', '\n' }));

            // The text must contain a line break after the element, because the match only sees
            // the text up to the first "\r" or "\n".
            Match matchLabelElement = this.regExLabelElement.Match(labelElementsToParseWithoutStartSymbol);
            int sizeOfStartSymbol = 0;

            if (matchLabelElement.Success)
            {
                //Get the properties of this Element.
                string propertiesElementString = matchLabelElement.Groups["properties"].Value;

                //Get the value of this Element.
                string valueElementString = matchLabelElement.Groups["value"].Value;

                // The matched text is stored as the element's bytes, so elements that return
                // ElementBytes from AssembleString write it back unchanged.
                byte[] labelElementBytes = Encoding.UTF8.GetBytes(matchLabelElement.Value);

                //Parse the element regarding to the elementCode.
                switch (elementCode)
                {
                    //*** Definitions ***
                    case ElementCodeTypes.C:
                        {
                            this.addElement(new DefinitionCounter(propertiesElementString, labelElementBytes));
                            break;
                        }
                    // D, H, F, T, W and X lines without a value are skipped.
                    case ElementCodeTypes.D:
                        {
                            if (!string.IsNullOrEmpty(valueElementString))
                                this.addElement(new DefinitionOneDayBatch(propertiesElementString, valueElementString, labelElementBytes));
                            break;
                        }
                    case ElementCodeTypes.H:
                        {
                            if (!string.IsNullOrEmpty(valueElementString))
                                this.addElement(new DefinitionSevenDayBatch(propertiesElementString, valueElementString, labelElementBytes));
                            break;
                        }
                    case ElementCodeTypes.F:
                        {
                            if (!string.IsNullOrEmpty(valueElementString))
                                this.addElement(new DefinitionVariableDateCalendar(propertiesElementString, valueElementString, labelElementBytes, this));
                            break;
                        }
                    case ElementCodeTypes.A:
                        {
                            this.addElement(new DefinitionAlphaNumeric(propertiesElementString, labelElementBytes, this));
                            break;
                        }
                    case ElementCodeTypes.N:
                        {
                            this.addElement(new DefinitionNumeric(propertiesElementString, labelElementBytes, this));
                            break;
                        }

                    //*** PRINTS ***
                    case ElementCodeTypes.B:
                        {
                            this.addElement(new PrintableBarcode(this, propertiesElementString, valueElementString, labelElementBytes));
                            break;
                        }
                    case ElementCodeTypes.T:
                        {
                            if (!string.IsNullOrEmpty(valueElementString))
                                this.addElement(new PrintableText(this, propertiesElementString, valueElementString, labelElementBytes));
                            break;
                        }
                    case ElementCodeTypes.L:
                        {
                            this.addElement(new PrintableLineFrame(propertiesElementString, labelElementBytes));
                            break;
                        }
                    case ElementCodeTypes.K:
                        {
                            this.addElement(new DefinitionShiftCode(propertiesElementString, labelElementBytes));
                            break;
                        }
                    // Codes W and X both produce a DefinitionTime. A code that has no case here,
                    // such as G, adds nothing, but its length is still returned.
                    case ElementCodeTypes.W:
                        {
                            if (!string.IsNullOrEmpty(valueElementString))
                                this.addElement(new DefinitionTime(propertiesElementString, valueElementString, labelElementBytes));
                            break;
                        }
                    case ElementCodeTypes.X:
                        {
                            if (!string.IsNullOrEmpty(valueElementString))
                                this.addElement(new DefinitionTime(propertiesElementString, valueElementString, labelElementBytes));
                            break;
                        }

                }
                // The returned length is the match length in UTF-8 bytes, since the caller advances
                // over bytes. sizeOfStartSymbol stays zero, so nothing is added to it.
                return labelElementBytes.Length + sizeOfStartSymbol;
            }
            else
            {
                // A line that the element pattern cannot match aborts the whole parse through
                // ParseLabel's wrapper.
                string moreInformation = "";
                if (matchLabelElement.Value.Length > 0)
                    moreInformation = ": " + matchLabelElement.Value;

                throw new LabelException("The label contains a false elementCode " + elementCode.ToString() + moreInformation);
            }

        }

        /// <summary>
        /// Method which returns the elementcode regarding a charachter
        /// </summary>
        private ElementCodeTypes tryToGetElementCodeType(char elementCodeCharacter)
        {
            // Letters without a case here, including E, I, J and M, map to UNKNOWN, so the scanner
            // passes over them.
            switch (elementCodeCharacter)
            {
                case 'A':
                    return ElementCodeTypes.A;

                case 'B':
                    return ElementCodeTypes.B;

                case 'C':
                    return ElementCodeTypes.C;

                case 'D':
                    return ElementCodeTypes.D;

                case 'F':
                    return ElementCodeTypes.F;

                case 'G':
                    return ElementCodeTypes.G;

                case 'H':
                    return ElementCodeTypes.H;

                case 'K':
                    return ElementCodeTypes.K;

                case 'L':
                    return ElementCodeTypes.L;

                case 'N':
                    return ElementCodeTypes.N;

                case 'T':
                    return ElementCodeTypes.T;

                case 'W':
                    return ElementCodeTypes.W;

                case 'X':
                    return ElementCodeTypes.X;

                default:
                    return ElementCodeTypes.UNKNOWN;
            }
        }

        #endregion

        #region Graphic labels

        private List<BaseDefinitionElement> definitionElements;
        private List<BasePrintableElement> printableElements;

        /// <summary>
        /// This regular expression check if the pictureelement is formatted like the specification defines.
        /// </summary>
        Regex regExLabelGraphic;

        /// <summary>
        /// This regular expression check if the label element is formatted like the specification defines.
        /// </summary>
        Regex regExAuxPlusProperties;

        /// <summary>
        /// This regular expression check if the label element is formatted like the specification defines.
        /// </summary>
        Regex regExLabelElement;

        #endregion

        #region getInformationFromOneLabel

        /// <summary>
        /// This method returns the name and the size of a label if the nameelement is at the beginning.
        /// </summary>
        public static string GetLabelNameAndSize(byte[] labelData, int labelDataOffset, int labelDataLength, out int size, out int preSize)
        {
            // Both out values stay -1 whenever the method returns null.
            size = -1;
            preSize = -1;
            if (labelData == null || labelData.Length < 1)
                return null;

            // An offset and length that reach past the buffer raise ArgumentException instead of
            // returning null.
            if (labelData.Length < (labelDataOffset + labelDataLength))
                throw new ArgumentException("offset / buffer length mismatch");

            string labeldataAsString;

            try
            {
                // Only the first 100 bytes of the given range are decoded, so a header that starts
                // later than that is not found.
                labeldataAsString = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength > 100 ? 100 : labelDataLength);
            }
            catch (Exception)
            {
                return null;
            }


            // The leading ".*" lets junk come before the header, and because it is greedy, the
            // last header within the decoded text is matched. The name must be 1 to 35 word
            // characters or spaces.
            Match m = fastLabelNameSizeRegEx.Match(labeldataAsString);
            if (m.Success)
            {
                //PreSize is the size of the "<LI, ... "-element.
                preSize = Encoding.UTF8.GetByteCount(m.Value);
                // preSize counts the matched bytes including any leading junk. For
                // "<LI,Box,500,..." the name is "Box", size is 500 and preSize is 12. A size above
                // Int32.MaxValue makes int.Parse throw an OverflowException, which is not caught
                // here.
                size = int.Parse(m.Groups[2].Value);
                return m.Groups[1].Value;
            }
            else
                return null;
        }

        /// <summary>
        /// This method returns the labelname if the nameelement is at the beginning.
        /// </summary>
        public static string GetLabelName(byte[] labelData, int labelDataOffset, int labelDataLength)
        {
            // Uses the same limits and pattern as GetLabelNameAndSize, but returns only the name.
            if (labelData == null || labelData.Length < 1)
                return null;

            if (labelData.Length < (labelDataOffset + labelDataLength))
                throw new ArgumentException("offset / buffer length mismatch");

            string labeldataAsString;

            try
            {
                labeldataAsString = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength > 100 ? 100 : labelDataLength);
            }
            catch (Exception)
            {
                return null;
            }


            Match m = fastLabelNameSizeRegEx.Match(labeldataAsString);
            if (m.Success)
                return m.Groups[1].Value;
            else
                return null;
        }



        /// <summary>
        /// This method finds a beginning of a new label element.
        /// </summary>
        public static int FindLIHeader(byte[] buffer, int bufferLength)
        {
            // Buffers of three bytes or fewer return -1 at once. Otherwise the first index at
            // which the four given bytes appear in order is returned, searching only within the
            // first bufferLength bytes.
            if (bufferLength > 3)
            {
                for (int i = 0; i <= bufferLength - 4; ++i)
                {
                    if (buffer[i].Equals((byte)0x3C)
                     && buffer[i + 1].Equals((byte)0x4C)
                     && buffer[i + 2].Equals((byte)0x49)
                     && buffer[i + 3].Equals((byte)0x2C)
                        )
                        return i;
                }
            }

            return -1;
        }

        #endregion
    }

}

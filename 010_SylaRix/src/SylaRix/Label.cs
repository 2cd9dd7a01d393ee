/*
 * Turns a label printer job held as bytes into three lists (printer commands, definitions and
 * printable elements) and can write those lists back out as job bytes. Loading clears the lists
 * and reads the label name. It then cuts the content at every ESC byte and hands each segment,
 * chosen by its first one or two characters, to an element constructor; definitions are evaluated
 * before printable elements. Printable elements point at definitions through the
 * DefinitionElementReference of their message symbols, which the lookup and warning methods walk.
 * Initialize must run before Load, and every constructor ensures this.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

namespace SylaRix
{
    /// <summary>
    /// This class is for parsing the Label-File.
    /// </summary>
    public class Label
    {
        /// <summary>
        /// Single-character values for control bytes; within this class only cESC, the segment
        /// separator, and cFF, the byte Rebuild writes between the two groups of commands, are
        /// read.
        /// </summary>
        internal static readonly char cESC      = Convert.ToChar(27);
        internal static readonly char cTER      = Convert.ToChar(13);
        internal static readonly char cRET      = Convert.ToChar(10);
        internal static readonly char cFF       = Convert.ToChar(255);
        internal static readonly char cTAB      = Convert.ToChar(11);
        internal static readonly char cDEL      = Convert.ToChar(3);
        internal static readonly char c0        = Convert.ToChar(0);

        /// <summary>
        /// Regex that extracts the name of the label package from the label data
        /// </summary>
        private const string LABELNAMESIZE_REGEX = @"[\x1B]F([\w ]{10})[\x1B]";

        /// <summary>
        /// Built once and shared by every instance; it matches ESC, 'F', exactly ten word
        /// characters or spaces captured as group 1, then ESC, so a name of any other length is not
        /// found.
        /// </summary>
        private static readonly Regex _fastLabelNameSizeRegEx = new Regex(LABELNAMESIZE_REGEX);

        // #### Properties #####

        public Encoding Encoding
        {
            // Decodes every segment in ParseLabelElements and defaults to code page 1252 in
            // Initialize; Rebuild encodes its header and length marker with 1252 whatever this
            // holds.
            get;
            set;
        }

        public byte[] LabelContent
        {
            // Holds the bytes last given to Load; ParseLabel reads it, while Rebuild builds its
            // output from the element lists only.
            get;
            set;
        }

        public string LabelName
        {
            // First set from GetLabelName, which may return null, then replaced by the text of an
            // 'F' segment if the parser meets one; Rebuild writes it right after ESC 'F'.
            get;
            set;
        }

        // Elemente vom Definitionsteil
        public List<DefinitionElement.BaseDefinitionElement> DefinitionElements { get; set; }

        // Elemente vom Anzeigeteil
        public List<PrintableElements.BasePrintableElement> PrintableElements { get; set; }

        // Elemente vom Befehlsteil
        public List<CommandElement.BaseCommandElement> CommandElements { get; set; }

        #region Constructors
        
        /// <summary>
        /// Parameterlose Konstruktor
        /// </summary>
        public Label()
        {
            Initialize();
        }

        /// <summary>
        /// Constructor for reading the data from a local file.
        /// </summary>
        /// <param name="path"></param>
        public Label(string path)
        {
            // Initialize has to run first because Load clears the three lists, which would throw
            // on null lists.
            Initialize();
            Load(path);
        }

        /// <summary>
        /// Constructor for reading the data from a byte array.
        /// </summary>
        /// <param name="bytes"></param>
        public Label(byte[] bytes)
        {
            Initialize();
            Load(bytes);
        }

        private void Initialize()
        {
            DefinitionElements = new List<DefinitionElement.BaseDefinitionElement>();
            PrintableElements = new List<PrintableElements.BasePrintableElement>();
            CommandElements = new List<CommandElement.BaseCommandElement>();
            // Code page 1252 is a single-byte encoding, so each decoded segment has one character
            // per byte and the Substring offsets in the parser match byte offsets.
            Encoding = Encoding.GetEncoding(1252);
        }

        /// <summary>
        /// Distinct keeps the first occurrence of each element in list order and compares with
        /// whatever equality the element types define; a null list stays null.
        /// </summary>
        public void RemoveDupes()
        {
            DefinitionElements = DefinitionElements?.Distinct().ToList();
            PrintableElements = PrintableElements?.Distinct().ToList();
            CommandElements = CommandElements?.Distinct().ToList();
        }

        /// <summary>
        /// Changes this label: duplicates are dropped and some commands get IsInFormat set to true,
        /// so a later call sees the changed lists. Output order is the ESC 'F' name header, all
        /// definitions, all printables, the in-format commands, one 0xFF byte, then the remaining
        /// commands, all preceded by the length marker.
        /// </summary>
        public byte[] Rebuild()
        {
            RemoveDupes();
            List<byte> elementBytes = new List<byte>();

            //Add the esc and labelname to the data
            elementBytes.AddRange(Encoding.GetEncoding(1252).GetBytes(cESC + "F" + LabelName));

            //Fertigstellung der Einzelelemente
            foreach (DefinitionElement.BaseDefinitionElement iElement in DefinitionElements)
            {
                elementBytes.AddRange(iElement.AssembleString());
            }
            foreach (PrintableElements.BasePrintableElement iElement in PrintableElements)
            {
                elementBytes.AddRange(iElement.AssembleString());
            }

            // Collects commands from the start of the list up to and including the first one whose
            // IsInFormat is true; if none has the flag, atBegin holds every command but isBegin
            // stays false and nothing is changed.
            var atBegin = new List<CommandElement.BaseCommandElement>();
            var isBegin = false;
            foreach (CommandElement.BaseCommandElement iElement in CommandElements)
            {
                atBegin.Add(iElement);
                if (iElement.IsInFormat)
                {
                    isBegin = true;//FormatCommand are used
                    break;
                }
            }

            if (isBegin)
            {
                // Example: with commands A, B, C and only B flagged, A is flagged as well, so A
                // and B are written before the 0xFF byte and C after it.
                foreach (CommandElement.BaseCommandElement beginElement in atBegin)
                    beginElement.IsInFormat =
                        true; //Only Commands can be used, before the FormatCommand are used (to be accepted by a strict printer)
            }

            foreach (CommandElement.BaseCommandElement iElement in CommandElements)
            {
                if (iElement.IsInFormat)
                    elementBytes.AddRange(iElement.AssembleString());
            }
            // Convert.ToByte of cFF gives 255; this single byte is always written, even when there
            // are no commands.
            elementBytes.Add(Convert.ToByte(cFF));
            foreach (CommandElement.BaseCommandElement iElement in CommandElements)
            {
                if (!iElement.IsInFormat)
                    elementBytes.AddRange(iElement.AssembleString());
            }

            //Put the packageformat data on the footer
            List<byte> footer = new List<byte>();
            
            // The count covers everything after the marker. Example: 78 element bytes give
            // "000078", so the output begins "~1000078"; counts above 999999 print with more than
            // six digits.
            string length = elementBytes.Count.ToString("000000");
            footer.AddRange(Encoding.GetEncoding(1252).GetBytes("~1" + length));

            // The marker is placed in front of the element bytes.
            footer.AddRange(elementBytes.ToArray());

            return footer.ToArray();
        }

        #endregion

        #region Load-Methods from the file or stream

        /// <summary>
        /// Lädt die Label-Datei in dieses Label-Objekt
        /// </summary>
        /// <param name="path">Label-File Path</param>
        public void Load(string path)
        {
            // A missing path throws FileNotFoundException with the path as message; an IOException
            // while reading is passed on to the caller.
            if (File.Exists(path))
            {
                try
                {
                    // Load the File to a byte-Array.
                    byte[] bytes;
                    using (Stream fileStream = File.OpenRead(path))
                    {
                        // The buffer is sized to the whole file, so the entire file is handed to
                        // Load(byte[]) as one array.
                        bytes = new byte[fileStream.Length];
                        fileStream.Read(bytes, 0, (int)fileStream.Length);
                    }

                    Load(bytes);
                }
                catch (IOException ioex)
                {
                    throw ioex;
                }
            }
            else
                throw new FileNotFoundException(path);
        }

        /// <summary>
        /// load the current label from a byte array.
        /// </summary>
        /// <param name="bytes"></param>
        public void Load(byte[] bytes)
        {
            // The lists are cleared in place rather than replaced, so list references handed out
            // earlier by GetPrintableElements or GetDefinitionElements are emptied and refilled as
            // well.
            DefinitionElements.Clear();
            PrintableElements.Clear();
            CommandElements.Clear();
            LabelName = "";

            LabelContent = bytes;
            // Parsing must finish before Evaluate, since evaluation walks the lists the parser
            // fills; parse errors arrive as LabelException from ParseLabel.
            ParseLabel();
            Evaluate();
        }
        #endregion

        #region Evaluate-Methode

        /// <summary>
        /// Wertet alle Elemente aus
        /// </summary>
        private void Evaluate()
        {
            // alle Definitionselemente auswerten
            foreach (DefinitionElement.BaseDefinitionElement iElement in DefinitionElements)
                iElement.EvaluateDefinitions();

            // alle Anzeigeelemente auswerten
            foreach (PrintableElements.BasePrintableElement iElement in PrintableElements)
                iElement.EvaluateMessage();
            
        }

        #endregion

        #region Add-Element Methoden

        /// <summary>
        /// Fügt ein CommandElement der Liste hinzu.
        /// </summary>
        /// <param name="element"></param>
        private void AddElement(CommandElement.BaseCommandElement element)
        {
            // The overloads are chosen by the static type of the argument, which routes each
            // element the parser builds into its own list.
            CommandElements.Add(element);
        }
        /// <summary>
        /// Fügt ein DefinitionElement der Liste hinzu.
        /// </summary>
        /// <param name="element"></param>
        private void AddElement(DefinitionElement.BaseDefinitionElement element)
        {
            DefinitionElements.Add(element);
        }
        /// <summary>
        /// FÜgt ein PrintableElement der Liste hinzu.
        /// </summary>
        /// <param name="element"></param>
        private void AddElement(PrintableElements.BasePrintableElement element)
        {
            PrintableElements.Add(element);
        }

        #endregion

        /// <summary>
        /// Gets the definition element for the given type and name.
        /// </summary>
        /// <param name="elementCode">the element code (Var=V)</param>
        /// <param name="elementName">the element name (V1 etc.)</param>
        /// <returns></returns>
        public DefinitionElement.BaseDefinitionElement GetDefinitionElement(ElementCodeTypes elementCode, string elementName)
        {
            // Searches from the end of the list, so when a name is defined twice the later
            // definition wins; for example, with V1 at positions 2 and 5, the one at position 5 is
            // returned, matching the warning that the printer takes the latest one.
            for (int i = GetDefinitionElements().Count; i > 0; i--)
            {
                var element = GetDefinitionElements().ElementAt(i-1);
                if (element.ElementCode == elementCode && element.ElementName == elementName)
                    return element;
            }

            // No match throws rather than returning null, so callers need no null check but must
            // handle LabelException.
            throw new LabelException("The ElementCode: " + elementCode + " with the ElementName: " + elementName + " doesn't exist.");
        }

        public List<DefinitionElement.BaseDefinitionElement> GetVariableDefinitionElements()
        {
            // Returns each counter, date, formula, free-variable or variable definition that some
            // printable element refers to, once, in the order of first use.
            var list = new List<DefinitionElement.BaseDefinitionElement>();
            foreach (var printableElement in GetPrintableElements())
            {
                foreach (var msgElement in printableElement.MessageSymbols)
                {
                    // Symbols with no definition reference are skipped.
                    if (msgElement.DefinitionElementReference != null)
                        switch (msgElement.DefinitionElementReference.ElementCode)
                        {
                            case ElementCodeTypes.VC:
                            case ElementCodeTypes.VD:
                            case ElementCodeTypes.VF:
                            case ElementCodeTypes.VX:
                            case ElementCodeTypes.VI:
                                // Contains uses the elements' equality, so a definition used by
                                // several printables is listed only once.
                                if (!list.Contains(msgElement.DefinitionElementReference))
                                    list.Add(msgElement.DefinitionElementReference);
                                break;
                            default:
                                // Other element codes are skipped; continue moves on to the next
                                // message symbol.
                                continue;
                        }
                }
            }
            return list;
        }



        #region Gets a List from a DefinitionElements/PrintableElements

        /// <summary>
        /// Gets the Printable Elements from the Label.
        /// </summary>
        /// <returns></returns>
        public List<PrintableElements.BasePrintableElement> GetPrintableElements()
        {
            // Returns the live list, not a copy, so changes made by the caller affect this label
            // and Rebuild.
            return PrintableElements;
        }

        /// <summary>
        /// Gets the Definition Elements from the Label.
        /// </summary>
        /// <returns></returns>
        public List<DefinitionElement.BaseDefinitionElement> GetDefinitionElements()
        {
            return DefinitionElements;
        }
        #endregion

        /// <summary>
        /// Returns Warnings, which has been produced while the processing of the label.
        /// </summary>
        /// <returns></returns>
        public List<string> GetLabelWarnings()
        {
            // With no printable elements the result is a single notice instead of any check, which
            // also covers a label that was never loaded.
            var resultList = new List<string>();

            // gives a Warning, if elements with the same Elementtype and the same name are added:
            if (PrintableElements.Count > 0)
            {
                // Every copy of a duplicated name is gathered here, the latest one included, so
                // none of them is reported as unused later.
                var overrideElements = new List<DefinitionElement.BaseDefinitionElement>();// list of all overriden elements. These elements will be ignored.
                //for each element, which is defined...
                foreach (var dElement in GetDefinitionElements())
                {
                    // get all elements, which have the same Type
                    var sameTypes = GetDefinitionElements().Where(eType => eType.ElementCode == dElement.ElementCode);
                    // Counts definitions with the same code and name, the current one included.
                    // Example: V1 defined three times gives 3 for each copy, so the same message
                    // is built three times and added once.
                    int sameCounter = 0;
                    // now count the elements with the same name.
                    foreach (var elementCode in sameTypes)
                    {
                        if (elementCode.ElementName == dElement.ElementName)
                            sameCounter++;
                    }
                    if (sameCounter > 1)
                    {
                        // if more than 1 of the same elements exist, give the warning.
                        var str = new StringBuilder()
                            .Append("The element: ")
                            .Append(dElement.ElementCode)
                            .Append(dElement.ElementName)
                            .Append(" exists ")
                            .Append(sameCounter)
                            .Append(" times. The printer will only takes the latest one. The older elements are useless");
                        var s = str.ToString();
                        if (!resultList.Contains(s))
                            resultList.Add(s);
                        overrideElements.Add(dElement);
                    }
                }

                // now check each defined element, if it's used.
                var usedElements = new List<DefinitionElement.BaseDefinitionElement>();
                foreach (var printElement in GetPrintableElements())
                {
                    foreach (var msgSymbol in printElement.MessageSymbols)
                    {
                        // References are collected as they are, null ones included; a definition
                        // counts as used if any message symbol points at it.
                        usedElements.Add(msgSymbol.DefinitionElementReference);
                    }
                }
                foreach (var element in GetDefinitionElements())
                {
                    // Definitions that are neither referenced nor duplicated get one "never used"
                    // message each.
                    if(!usedElements.Contains(element) && !overrideElements.Contains(element))
                    {
                        var str = new StringBuilder();
                        str.Append("The element ").Append(element.ElementCode).Append(element.ElementName).Append(" is never used.");
                        resultList.Add(str.ToString());
                    }
                }

                return resultList;
            }
            resultList.Add("The label must loaded before getting the label warnings!");
            return resultList;
        }

        #region Statics
        /// <summary>
        /// Returns the ten-character name from ESC 'F' name ESC, or null when the data is null or
        /// empty, cannot be decoded, or holds no such pattern; only the first 100 bytes from the
        /// offset are searched, so a name starting later is not found.
        /// </summary>
        public static string GetLabelName(byte[] labelData, int labelDataOffset, int labelDataLength)
        {
            if (labelData == null ||
                labelData.Length < 1)
                return null;

            // Throws when offset plus length runs past the end of the array.
            if (labelData.Length < labelDataOffset + labelDataLength)
                throw new ArgumentException("offset / buffer length mismatch");

            var asciiString = string.Empty;
            try
            {
                // Decoded as UTF-8 here, unlike the segment decoding with the Encoding property;
                // the pattern itself uses ASCII characters only.
                asciiString = System.Text.Encoding.UTF8.GetString(labelData, labelDataOffset,
                    labelDataLength > 100
                        ? 100 /*cut the buffer extremly to gain performance and prevent parse errors at no labels*/ 
                        : labelDataLength);
            }
            catch (Exception)
            {
                return null;
            }

            var match = _fastLabelNameSizeRegEx.Match(asciiString);
            // Group 1 holds just the ten characters between 'F' and the closing ESC.
            return match.Success ? match.Groups[1].Value.Replace(Convert.ToChar(27).ToString(), "") : null;
        }
        #endregion

        /// <summary>
        /// Parst den Inhalt des Labels in die einzelnen Elemente
        /// </summary>
        public void ParseLabel()
        {
            try
            {
                // The whole content is passed, but GetLabelName limits itself to 100 bytes;
                // ParseLabelElements may still replace this value from an 'F' segment.
                LabelName = GetLabelName(LabelContent, 0, LabelContent.Length);
                //Element Teil
                ParseLabelElements(0);
            }
            catch (Exception ex)
            {
                // Any exception from name reading or parsing, the ArgumentException from
                // GetLabelName included, is wrapped so callers see one exception type with the
                // original as inner exception.
                throw new LabelException("Error in parsing the label" + Environment.NewLine + ex.Message, ex);
            }
        }

        #region ParsingMethods

        /// <summary>
        /// Trennt die Labeldatei in die einzelnen Elemente auf
        /// </summary>
        /// <param name="startByteIndex">Startpunkt ab dem das Element untersucht werden soll</param>
        private void ParseLabelElements(int startByteIndex = 0)
        {
            // Each entry is the data between ESC bytes; the code below treats entries as lacking
            // the ESC, adding one byte per entry to its offset and putting ESC back for graphics.
            byte[][] splittedLabel = Functions.Split(LabelContent, cESC).ToArray();

            //remove the trailing end of label-marker
            for (int i = 0; i < splittedLabel.Length; i++)
            {
                byte[] line = splittedLabel[i];

                // Example: an entry of 13 bytes whose byte at index 5 is '~' keeps only its first
                // 5 bytes, dropping an 8-byte tail such as "~1000078".
                var lblPackageFormatLength = "~1000078".Length; //~1<6 digit positive number containing the length of the label package>
                // Only entries longer than 8 bytes are checked, and every entry is checked, not
                // only the last.
                if (line.Length > lblPackageFormatLength)
                {
                    var term = line[splittedLabel[i].Length - lblPackageFormatLength];
                    if (term == '~') splittedLabel[i] = splittedLabel[i].Take(splittedLabel[i].Length - lblPackageFormatLength).ToArray(); //after some robust/fuzzy conversion, the label is know in the exact shape the printer gets it 
                }
            }

            // Entry 0 holds what precedes the first ESC and is never parsed; parsing starts at
            // entry 1.
            int currentLabelElementIndex = 1;

            var labelOffsetPointer = 0;
            // As a do-while, the body runs once before any check, so at least two entries must
            // exist; otherwise the read of entry 1 throws and ParseLabel wraps the error.
            do
            {
                byte[] labelLine = splittedLabel[currentLabelElementIndex];
                string labelElementAscii = Encoding.GetString(labelLine);

                // The first character chooses the element kind; entries starting with any other
                // character are skipped, and an empty entry makes this index throw.
                switch ((char)labelLine[0])
                {
                    case 'F': // F =0x46
                        // Takes everything after 'F' in the entry, not limited to ten characters,
                        // and overrides the name from GetLabelName.
                        LabelName = labelElementAscii.Substring(1);
                        break;
                    #region Befehle
                    case 'S': // S=0x53
                        // Command entries keep their text after the one-letter code and their raw
                        // bytes.
                        AddElement(new CommandElement.CommandSpeed(labelElementAscii.Substring(1), labelLine, false));
                        break;
                    case 'D': // D=0x44
                        AddElement(new CommandElement.CommandDensity(labelElementAscii.Substring(1), labelLine, false));
                        break;
                    case 'Q': // Q=0x51
                        AddElement(new CommandElement.CommandQuantity(labelElementAscii.Substring(1), labelLine, false));
                        break;
                    case 'X': // X=0x58
                        AddElement(new CommandElement.CommandSet(labelElementAscii.Substring(1), labelLine, false));
                        break;
                    case 'R': // R=0x52
                        AddElement(new CommandElement.CommandGet(labelElementAscii.Substring(1), labelLine, false));
                        break;
                    #endregion

                    #region Definition
                    case 'V': // V=0x56
                        // Variable definitions use a two-character code, so the entry needs at
                        // least two bytes and the text passed starts after both.
                        switch ((char)labelLine[1])
                        {
                            case 'C': // C=0x43
                                AddElement(new DefinitionElement.DefinitionCounter(this, labelElementAscii.Substring(2), labelLine));
                                break;
                            case 'X': // X=0x58
                                AddElement(new DefinitionElement.DefinitionFreeVariable(this, labelElementAscii.Substring(2), labelLine));
                                break;
                            case 'F': // F=0x46
                                AddElement(new DefinitionElement.DefinitionFormula(this, labelElementAscii.Substring(2), labelLine));
                                break;
                            case 'D': // D=0x44
                                AddElement(new DefinitionElement.DefinitionDate(this, labelElementAscii.Substring(2), labelLine));
                                break;
                            case 'I': // I=0x49
                                AddElement(new DefinitionElement.DefinitionVariable(this, labelElementAscii.Substring(2), labelLine));
                                break;
                            // 'E', 'G' and 'H' definitions, and any other second letter, produce
                            // no element, so they are left out of Rebuild output.
                            case 'E' /*Database-Element*/:
                                break;
                            case 'G':
                                break;
                            case 'H':
                                break;
                        }
                        break;
                    #endregion

                    #region Anzeige

                    case 'G': // G=0x47
                        // The graphic takes this entry and every entry after it, each followed by
                        // ESC, so its data runs to the end of the label.
                        var graphicData = new List<byte>();
                        // currentLabelElementIndex is moved past the entries that the graphic data
                        // covers, so the main loop does not parse them as their own elements.
                        for (var graphicDataIterator = currentLabelElementIndex;
                            graphicDataIterator < splittedLabel.Length;
                            graphicDataIterator++)
                        {
                            var label = splittedLabel[graphicDataIterator];
                            graphicData.AddRange(label);
                            graphicData.Add((byte)cESC);
                        }

                        var graphic = new PrintableElements.PrintableGraphic(this, labelElementAscii.Substring(1),
                            graphicData.Skip(22 /* 11 (GrapicText) + 10 (esc) + 1 (esc)  */).ToArray());
                        for (var dataLeft = 22 + graphic.Width * graphic.Height - labelLine.Length - 1;
                            dataLeft > 0 && currentLabelElementIndex + 1 < splittedLabel.Length;)
                            dataLeft -= splittedLabel[++currentLabelElementIndex].Length + 1;
                        AddElement(graphic);
                        break;

                    case 'L': // L=0x4C
                        // Same text as labelElementAscii after the 'L' code.
                        AddElement(new PrintableElements.PrintableLineBox(this, Encoding.GetString(labelLine).Substring(1),
                            labelLine));
                        break;

                    case '#': // #=0x23
                        // Text and barcode use '#' plus a second letter; other second letters are
                        // skipped.
                        switch ((char)labelLine[1])
                        {

                            case 'T': // T=0x54
                                AddElement(new PrintableElements.PrintableText(this, labelElementAscii.Substring(2), labelLine));
                                break;

                            case 'B': // B=0x42
                                AddElement(new PrintableElements.PrintableBarcode(this, labelElementAscii.Substring(2), labelLine));
                                break;
                        }
                        break;
                        #endregion
                }
                
                // Advances by the entry length plus one for the ESC that separated it; entries
                // shortened by the marker removal count at their shortened length.
                labelOffsetPointer = labelOffsetPointer + labelLine.Length +"\x1b".Length;
                // The loop ends when all entries are processed or the offset passes the content
                // length, whichever comes first.
                currentLabelElementIndex++;
                
            } while (labelOffsetPointer <= LabelContent.Length && currentLabelElementIndex < splittedLabel.Length); // Solange Bis eine Zeile noch einem ESC ( Hex 0x1B ) beginnt.
        }

        #endregion

    }
}

/*
 * Parses a label held as bytes into three lists of element objects, and writes them back out as
 * bytes. Load clears the lists, splits the content at every ESC byte and turns each piece into a
 * command, definition or printable element by its leading letters. It then lets every definition,
 * and after them every printable element, evaluate itself. Rebuild goes the other way: it calls
 * Distinct on the lists and writes the name header, definitions, printables and two groups of
 * commands around a 0xFF byte, all behind a "~1" length prefix. The query methods read the same
 * lists that parsing fills.
 */
using Tortalin.Labelparser.SELRATRA.CommandElement;
using Tortalin.Labelparser.SELRATRA.DefinitionElement;
using Tortalin.Labelparser.SELRATRA.MessageSymbols;
using Tortalin.Labelparser.SELRATRA.PrintableElements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Tortalin.Labelparser.SELRATRA {
    public class Label {
        /// <summary>
        /// Control characters used to split and rebuild label data, assigned in the static
        /// constructor; cESC (0x1B) separates elements and cFF (0xFF) divides the commands in
        /// Rebuild.
        /// </summary>
        internal static readonly char cESC;
        internal static readonly char cTER;
        internal static readonly char cRET;
        internal static readonly char cFF;
        internal static readonly char cTAB;
        internal static readonly char cDEL;
        internal static readonly char c0;

        #region Constructor

        /// <summary>
        /// Creates an empty label with no content; LabelName stays null until something is loaded.
        /// </summary>
        public Label() {
            Initialize();
        }
        /// <summary>
        /// Reads and parses the file at path; a missing file raises FileNotFoundException, and a
        /// parse failure raises LabelException.
        /// </summary>
        public Label(string path) {
            Initialize();
            Load(path);
        }
        /// <summary>
        /// A null or empty array leaves the label empty instead of going to Load, where parsing
        /// would find no element after the first ESC and fail.
        /// </summary>
        public Label(byte[] bytes) {
            Initialize();
            if (bytes != null && bytes.Length != 0)
                Load(bytes);
        }

        /// <summary>
        /// Every constructor runs this first, because Load, Rebuild and the query methods use the
        /// lists without null checks. The 1252 code page set here is what ParseLabelElements uses
        /// to turn element bytes into text.
        /// </summary>
        private void Initialize() {
            DefinitionElements = new List<BaseDefinitionElement>();
            PrintableElements = new List<BasePrintableElement>();
            CommandElements = new List<BaseCommandElement>();
            Encoding = Encoding.GetEncoding(1252);
        }

        #endregion

        #region SubMethods
        /// <summary>
        /// Replaces each list with a new one holding its distinct elements, as judged by the
        /// elements' own equality; a list that was set to null stays null.
        /// </summary>
        public void RemoveDupes() {
            DefinitionElements = this.DefinitionElements?.Distinct().ToList();
            PrintableElements = this.PrintableElements?.Distinct().ToList();
            CommandElements = this.CommandElements?.Distinct().ToList();
        }

        #endregion

        #region RebuildMethods
        /// <summary>
        /// Removes duplicates from the stored lists first, so calling this changes the label
        /// itself. Each element supplies its own bytes through AssembleString.
        /// </summary>
        public byte[] Rebuild() {
            RemoveDupes();

            var bLabel = new List<byte>();
            bLabel.AddRange(Encoding.GetEncoding(1252).GetBytes(cESC + "F" + LabelName));
            foreach (var mElement in DefinitionElements) {
                bLabel.AddRange(mElement.AssembleString());
            }
            foreach (var mElement in PrintableElements) {
                bLabel.AddRange(mElement.AssembleString());
            }

            // Commands are taken in list order up to and including the first one flagged
            // IsInFormat, and if such a flag is found, every command before it is flagged too.
            // Example: commands A, B, C, D with only C flagged become A, B, C before the 0xFF byte
            // and D after it; with none flagged, all four go after it. These flags stay set on the
            // elements.
            var alOutdatedCommands = new List<BaseCommandElement>();
            bool bCutAfterCommand = false;
            foreach (var mElement in CommandElements) {
                alOutdatedCommands.Add(mElement);
                if (mElement.IsInFormat) {
                    bCutAfterCommand = true;
                    break;
                }
            }
            if (bCutAfterCommand) {
                foreach (var mElementToRemove in alOutdatedCommands) {
                    mElementToRemove.IsInFormat = true;
                }
            }

            foreach (var mElement in CommandElements) {
                if (mElement.IsInFormat) {
                    bLabel.AddRange(mElement.AssembleString());
                }

            }
            // This single cFF byte separates the in-format commands above from the remaining
            // commands below.
            bLabel.Add((byte)cFF);

            foreach (var mElement in CommandElements) {
                if (!mElement.IsInFormat) {
                    bLabel.AddRange(mElement.AssembleString());
                }
            }
            // The length counts only the body bytes after the prefix and is zero-padded to at
            // least six digits, so a 78-byte body gives "~1000078"; a body of a million bytes or
            // more gets a longer number.
            var bLabelWithLen = new List<byte>();
            var sLen = bLabel.Count.ToString("000000");
            bLabelWithLen.AddRange(Encoding.GetEncoding(1252).GetBytes("~1" + sLen));
            bLabelWithLen.AddRange(bLabel.ToArray());

            return bLabelWithLen.ToArray();
        }


        #endregion

        #region ParseMethods

        /// <summary>
        /// Translates textlabel.
        /// </summary>
        /// <param name="path">Sourcepath.</param>
        public void Load(string path) {
            if (System.IO.File.Exists(path)) {
                try {
                    using (var fileStream = System.IO.File.OpenRead(path)) {
                        var bTextFile = new byte[fileStream.Length];
                        fileStream.Read(bTextFile, 0, (int)fileStream.Length);
                        Load(bTextFile);
                    }
                }
                catch (System.IO.IOException ex) {
                    throw ex;
                }
            }
            else {
                throw new System.IO.FileNotFoundException(path);
            }
        }

        /// <summary>
        /// The lists and name are reset so that repeated loads do not mix elements. Content is
        /// parsed before evaluation because Evaluate works on the elements that parsing created.
        /// </summary>
        public void Load(byte[] bytes) {
            DefinitionElements.Clear();
            PrintableElements.Clear();
            CommandElements.Clear();
            LabelName = "";

            LabelContent = bytes;
            ParseLabel();
            Evaluate();
        }

        /// <summary>
        /// All definitions are evaluated, in list order, before any printable element.
        /// </summary>
        private void Evaluate() {
            foreach (BaseDefinitionElement mDefinitionElement in DefinitionElements) {
                mDefinitionElement.EvaluateDefinitions();
            }
            foreach (BasePrintableElement mPrintableElement in PrintableElements) {
                mPrintableElement.EvaluateMessage();
            }
        }

        /// <summary>
        /// These overloads let the parser add any element with one call name; the argument's static
        /// type picks the list.
        /// </summary>
        private void AddElement(BaseCommandElement element) {
            CommandElements.Add(element);
        }

        private void AddElement(BaseDefinitionElement element) {
            DefinitionElements.Add(element);
        }

        private void AddElement(BasePrintableElement element) {
            PrintableElements.Add(element);
        }

        #endregion

        /// <summary>
        /// Returns a DefinitionElement with the given parameter
        /// </summary>
        /// <param name="elementCode"></param>
        /// <param name="elementName"></param>
        /// <returns>Definitionselement with the given parameter</returns>
        public BaseDefinitionElement GetDefinitionElement(ElementCodeTypes elementCode, string elementName) {
            // Searches from the last element back, so when a code and name appear more than once
            // the latest one is returned; no match raises LabelException.
            for (var i = GetDefinitionElements().Count; i > 0; i--) {
                var mElement = GetDefinitionElements().ElementAt(i - 1);
                if (mElement.ElementCode == elementCode && mElement.ElementName == elementName) {
                    return mElement;
                }
            }
            throw new LabelException("The ElementCode: " + elementCode + " with the ElementName: " + elementName + " doesn't exist.");
        }

        /// <summary>
        /// Returns a list of variable definitionelements which are used in the messageelements
        /// </summary>
        /// <returns>List of variabl definitionselements which are used</returns>
        public List<BaseDefinitionElement> GetVariableDefinitionElements() {
            // Collects each definition referenced by a message symbol whose code is one of the
            // five listed kinds, in order of first use and without repeats. Symbols with no
            // reference, and other codes, are skipped.
            var alVariableDefinitionElements = new List<BaseDefinitionElement>();
            foreach (var mPrintableElement in GetPrintableElements()) {
                foreach (var mSymbol in mPrintableElement.MessageSymbols) {
                    if (mSymbol.DefinitionElementReference != null) {
                        switch (mSymbol.DefinitionElementReference.ElementCode) {
                            case ElementCodeTypes.Formula:
                            case ElementCodeTypes.SingleCounter:
                            case ElementCodeTypes.MultiCounter:
                            case ElementCodeTypes.FreeVariable:
                            case ElementCodeTypes.Date:
                                if (!alVariableDefinitionElements.Contains(mSymbol.DefinitionElementReference))
                                    alVariableDefinitionElements.Add(mSymbol.DefinitionElementReference);
                                break;
                        }
                    }
                }
            }
            return alVariableDefinitionElements;
        }

        /// <summary>
        /// Get all Printableelements of the label
        /// </summary>
        /// <returns>List of Printableelements</returns>
        public List<BasePrintableElement> GetPrintableElements() {
            return PrintableElements;
        }

        /// <summary>
        /// Get all DefinitionElements of the Label
        /// </summary>
        /// <returns>List of DefinitionElements</returns>
        public List<BaseDefinitionElement> GetDefinitionElements() {
            return DefinitionElements;
        }

        /// <summary>
        /// Controlls the Elementlist for problems and redundant elements
        /// </summary>
        /// <returns>List of warning strings</returns>
        public List<string> GetLabelWarnings() {
            // Gives a single "must loaded" message when there is no printable element. Otherwise,
            // definitions that share code and name give one message per group, and every other
            // definition that no message symbol references gives a "never used" message.
            var alWarnings = new List<string>();
            if (0 < PrintableElements.Count) {
                var alRemoveWarnings = new List<BaseDefinitionElement>();
                foreach (var dElement in GetDefinitionElements()) {
                    var alItems = from eType in GetDefinitionElements()
                                  where eType.ElementCode == dElement.ElementCode
                                  select eType;
                    var iCount = 0;
                    foreach (var toTest in alItems) {
                        if (toTest.ElementName == dElement.ElementName)
                            iCount++;
                    }
                    if (iCount > 1) {
                        var sb = new StringBuilder();
                        sb.Append("The element: ").Append(dElement.ElementCode).Append(dElement.ElementName)
                            .Append(" exists ").Append(iCount)
                            .Append(" times. The printer will only takes the latest one. The older elements are useless");
                        var sMessage = sb.ToString();
                        // Each member of a duplicate group builds the same text, so this check
                        // keeps one message per group, while every member is still added to
                        // alRemoveWarnings and so kept out of the unused check. Example: two
                        // counters named CNT give one "exists 2 times" line and no unused line.
                        if (!alWarnings.Contains(sMessage))
                            alWarnings.Add(sMessage);
                        alRemoveWarnings.Add(dElement);
                    }
                }
                // Symbols with no reference add null here, which matches no definition.
                var alUsedUpDefinitions = new List<BaseDefinitionElement>();
                foreach (var mPElement in GetPrintableElements()) {
                    foreach (var mSymbols in mPElement.MessageSymbols) {
                        alUsedUpDefinitions.Add(mSymbols.DefinitionElementReference);
                    }
                }
                foreach (var mDefinitionElement in GetDefinitionElements()) {
                    if (!alUsedUpDefinitions.Contains(mDefinitionElement) && !alRemoveWarnings.Contains(mDefinitionElement)) {
                        var sb = new StringBuilder();
                        sb.Append("The element ").Append(mDefinitionElement.ElementCode).Append(mDefinitionElement.ElementName).Append(" is never used.");
                        alWarnings.Add(sb.ToString());
                    }
                }
                return alWarnings;
            }
            alWarnings.Add("The label must loaded before getting the label warnings!");
            return alWarnings;
        }

        /// <summary>
        /// Assigns the control characters once, before any Label is used; note that cTAB holds 0x0B
        /// as set here.
        /// </summary>
        static Label() {
            cESC = Convert.ToChar(0x1B); // 27
            cTER = Convert.ToChar(0x0D); // 13
            cRET = Convert.ToChar(0x0A); // 10
            cFF = Convert.ToChar(0xFF); // 255
            cTAB = Convert.ToChar(0x0B); // 11
            cDEL = Convert.ToChar(0x03); // 3
            c0 = Convert.ToChar(0x00); // 0
        }
        #region LabelStats
        /// <summary>
        /// Matches ESC, 'F', exactly ten word characters or spaces and another ESC, with group 1
        /// holding the name. Example: ESC F "LABEL0001 " ESC yields "LABEL0001 ", trailing space
        /// included.
        /// </summary>
        private const string LABELNAMESIZE_REGEX = @"[\x1B]F([\w ]{10})[\x1B]";
        private static readonly Regex _fastLabelNameSizeRegEx = new Regex(LABELNAMESIZE_REGEX);
        /// <summary>
        /// Reads the name from at most the first 100 bytes after the offset, decoded as UTF-8. Null
        /// or empty data, a failed decode or no match give null, and an offset plus length beyond
        /// the array raises ArgumentException. The static regex is built once and needs no Label
        /// instance.
        /// </summary>
        public static string GetLabelName(byte[] labelData, int labelDataOffset, int labelDataLength) {
            if (labelData == null || labelData.Length < 1)
                return null;

            if (labelData.Length < labelDataOffset + labelDataLength)
                throw new ArgumentException("offset / buffer length mismatch");

            string labelHeaderContent;
            try {
                labelHeaderContent = Encoding.UTF8.GetString(labelData, labelDataOffset, labelDataLength > 100 ? 100 : labelDataLength);
            }
            catch (Exception) {
                return null;
            }

            var match = _fastLabelNameSizeRegEx.Match(labelHeaderContent);
            if (match.Success)
                return match.Groups[1].Value.Replace(Convert.ToChar(0x1B).ToString(), "");
            else
                return null;
        }
        #endregion

        #region New Parsing
        #region Variables
        public Encoding Encoding { get; set; }
        public byte[] LabelContent { get; set; }
        public string LabelName { get; set; }
        public List<BaseDefinitionElement> DefinitionElements { get; set; }
        public List<BasePrintableElement> PrintableElements { get; set; }

        public List<BaseCommandElement> CommandElements { get; set; }

        #endregion

        /// <summary>
        /// Any failure while reading the name or the elements is rethrown as LabelException, with
        /// the original message after a newline and the original exception as inner exception. The
        /// name set here is replaced by the F element's full text if the parser meets one.
        /// </summary>
        public void ParseLabel() {
            try {
                this.LabelName = GetLabelName(this.LabelContent, 0, this.LabelContent.Length);
                ParseLabelElements();
            }
            catch (Exception ex) {
                throw new LabelException("Error in parsing the label" + Environment.NewLine + ex.Message, ex);
            }
        }

        void ParseLabelElements(int startByteIndex = 0) {
            // Each piece holds the bytes between two ESC bytes. Piece 0 holds whatever precedes
            // the first ESC, such as the "~1" prefix that Rebuild writes, and is never parsed.
            var labelElements = Functions.Split(LabelContent, cESC)
                .ToArray();

            // A piece longer than eight bytes with '~' exactly eight bytes from its end loses
            // those last eight bytes; for example, "ABC~1000078" becomes "ABC".
            for (var i = 0; i < labelElements.Length; i++) {
                var t = labelElements[i];
                var strLen = "~1000078".Length; //ExtendLabelName which is placed at the end of a label
                if (t.Length > strLen) {
                    if (labelElements[i][labelElements[i].Length - strLen] == '~') {
                        labelElements[i] = labelElements[i]
                            .Take(labelElements[i].Length - strLen)
                            .ToArray();
                    }
                }
            }

            // The do-while reads piece 1 straight away, so content without any ESC byte fails here
            // with an index error that ParseLabel wraps.
            var labelElementIndex = 1; //skip 1st empty ESC element
            var pos = 0;
            do {
                var bElement = labelElements[labelElementIndex];
                // The element constructors get text decoded with the label's Encoding, and the raw
                // bytes are passed along as well.
                var sElement = this.Encoding.GetString(bElement);
                // The first byte after ESC picks the element kind, and for V and # the second byte
                // picks the subtype. An empty piece, from two adjacent ESC bytes, fails here,
                // while unknown letters fall to default and are skipped.
                switch (bElement[0]) {
                    case (byte)'F':
                        // This piece's full text after 'F' replaces the ten-character name that
                        // GetLabelName found.
                        LabelName = sElement.Substring(1);
                        break;

                    #region CommandElements

                    // Each command constructor gets the text after its letter, the raw piece and
                    // false.
                    case /*S*/ (byte)0x53: AddElement(new CommandSpeed(sElement.Substring(1), bElement, false)); break;
                    case /*D*/ (byte)0x44: AddElement(new CommandDensity(sElement.Substring(1), bElement, false)); break;
                    case /*Q*/ (byte)0x51: AddElement(new CommandQuantity(sElement.Substring(1), bElement, false)); break;
                    case /*X*/ (byte)0x58: AddElement(new CommandSet(sElement.Substring(1), bElement, false)); break;
                    case /*R*/ (byte)0x52: AddElement(new CommandGet(sElement.Substring(1), bElement, false)); break;

                    #endregion

                    #region DefinitionElements

                    #region Variables
                    case /*V*/ (byte)0x56:
                        // An unknown letter after V adds nothing.
                        switch (bElement[1]) {
                            case /*C*/ (byte)0x43:
                                AddElement(new DefinitionCounter(this, sElement.Substring(2), bElement)); break; //Counter
                            case /*X*/ (byte)0x58:
                                AddElement(new DefinitionFreeVariable(this, sElement.Substring(2), bElement)); break; //Freevariable
                            case /*F*/ (byte)0x46:
                                AddElement(new DefinitionFormula(this, sElement.Substring(2), bElement)); break; //Formula
                            case /*D*/ (byte)0x44:
                                AddElement(new DefinitionDate(this, sElement.Substring(2), bElement)); break; //Date
                            case /*I*/ (byte)0x49:
                                AddElement(new DefinitionVariable(this, sElement.Substring(2), bElement)); break;
                        }
                        break; //Varibale
                    #endregion

                    #endregion

                    #region PrintableElements

                    #region Graphic
                    case /*G*/ (byte)0x47: //G Menthod
                        var graphicBytes = new List<byte>();
                        // Graphic data can hold ESC bytes, so every piece from here to the end is
                        // rejoined with ESC. Parsing goes on after the pieces that the graphic
                        // data covers.
                        for (var j = labelElementIndex; j < labelElements.Length; j++) {
                            var _bElement = labelElements[j];
                            graphicBytes.AddRange(_bElement);
                            graphicBytes.Add((byte)cESC);
                        }
                        var graphic = new PrintableGraphic(this, sElement.Substring(1), graphicBytes.ToArray().Skip(22).ToArray());
                        // dataLeft counts graphic bytes not yet covered: 22 plus Width times
                        // Height, minus this piece and its ESC. Each further piece, with its ESC,
                        // is subtracted and skipped. Example: Width 10, Height 4 and a 30-byte
                        // piece give 22+40-30-1 = 31; pieces of 20 and 15 bytes bring it to 10 and
                        // then -6, so both are skipped.
                        for (var dataLeft = 22 + graphic.Width * graphic.Height - bElement.Length - 1;
                            dataLeft > 0 && labelElementIndex + 1 < labelElements.Length;)
                            dataLeft -= labelElements[++labelElementIndex].Length + 1;
                        AddElement(graphic);
                        break;
                    #endregion

                    #region LineBox
                    // L pieces become line boxes built from the text after the letter.
                    case (byte)'L': AddElement(new PrintableLineBox(this, sElement.Substring(1), bElement)); break;
                    #endregion

                    #region MessageElements

                    #region Barcode
                    case /*#*/ (byte)0x23: //#
                        // Any other letter after # adds nothing.
                        switch ((char)bElement[1]) {
                            case /*B*/ 'B': AddElement(new PrintableBarcode(this, sElement.Substring(2), bElement)); break; //#B Barcode
                            case /*T*/ 'T': AddElement(new PrintableText(this, sElement.Substring(2), bElement)); break; //#T Normaltext
                        }
                        break;
                    #endregion
                    #endregion

                    #endregion

                    default: break;
                }
                // pos counts the bytes consumed, each piece plus its ESC. The loop stops once pos
                // passes the content length or the pieces run out.
                pos += bElement.Length + 1;
                labelElementIndex++;
            } while (pos <= LabelContent.Length && labelElementIndex < labelElements.Length);
        }

        #endregion
    }
}

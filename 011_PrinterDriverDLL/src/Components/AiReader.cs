/*
 * Turns an XML file of application identifiers into an array of ApplicationIdentifier objects,
 * each carrying zero or more InputField entries for its data fields. ReadFile walks the root's
 * children once and builds one identifier per child, copying that child's input fields into a
 * fresh array. MaxLength, AppendFNC1 and IsNumeric are not stored; they are recomputed from
 * InputFields each time they are read.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PrinterDriverDLL.DataSources.Sources.Helpers;

namespace PrinterDriverDLL.Components
{
    class AiReader
    {
        public string FileName { get; set; } = string.Empty;

        public AiReader(string fileName)
        {
            this.FileName = fileName;
        }

        public AiReader()
        { }

        /// <summary>
        /// Returns null when the file name is empty or the file does not exist. Each child of the
        /// document's root element is one identifier, its first child holding the numeric ID. A
        /// missing element or a value that cannot be parsed throws here.
        /// </summary>
        public ApplicationIdentifier[] ReadFile()
        {
            var l = new List<ApplicationIdentifier>(125);
            // One list is reused for every identifier. It is cleared before each identifier's
            // fields are read, and ToArray copies them into a new array, so no two identifiers
            // share an array.
            var lIF = new List<InputField>(125);
            InputField objIF = null;

            if (FileName.Length == 0 || !File.Exists(FileName))
                return null;

            XmlDocument xml = new XmlDocument();
            xml.Load(FileName);

            foreach (XmlNode nAIs in xml.DocumentElement.ChildNodes)
            {
                ApplicationIdentifier newAI = new ApplicationIdentifier();

                // The ID is taken by position, from the first child, while every other value is
                // found by element name. The bool values accept True or False in any letter case.
                newAI.AI_ID = int.Parse(nAIs.ChildNodes[0].InnerText);
                newAI.AI_NumberLength = int.Parse(nAIs.SelectSingleNode("AINumberLength").InnerText);
                // ChecksumMethod is not read from the file: every identifier loaded here gets
                // Mod10, whatever HasChecksum holds.
                newAI.ChecksumMethod = ChecksumMethods.Mod10;
                newAI.Description = nAIs.SelectSingleNode("Description").InnerText;
                newAI.HasChecksum = bool.Parse(nAIs.SelectSingleNode("HasChecksum").InnerText);
                newAI.IsUsingRules = bool.Parse(nAIs.SelectSingleNode("IsUsingRules").InnerText);
                newAI.NeedsTag = bool.Parse(nAIs.SelectSingleNode("NeedsTag").InnerText);
                newAI.PadWithZeros = bool.Parse(nAIs.SelectSingleNode("PadWithZeros").InnerText);

                var ifNode = nAIs.SelectSingleNode("InputFields");

                // Without an InputFields element the identifier keeps the empty array from its
                // constructor, so MaxLength is 0 and AppendFNC1 and IsNumeric are false.
                if (ifNode != null)
                {
                    lIF.Clear();

                    foreach (XmlNode currentChild in ifNode.ChildNodes)
                    {
                        objIF = new InputField(
                            bool.Parse(currentChild.SelectSingleNode("IsAlphanumeric").InnerText),
                            int.Parse(currentChild.SelectSingleNode("Length").InnerText),
                            bool.Parse(currentChild.SelectSingleNode("HasVariableLength").InnerText)
                            );

                        lIF.Add(objIF);
                    }

                    newAI.InputFields = lIF.ToArray();
                }

                l.Add(newAI);
            }

            return l.ToArray();
        }

        /// <summary>
        /// One identifier with its data fields. AI_ID stays -1 and ChecksumMethod stays None unless
        /// they are set.
        /// </summary>
        public class ApplicationIdentifier
        {
            protected internal string C_FNC1 = "{FNC1}";

            public string Description { get; set; } = string.Empty;
            public ChecksumMethods ChecksumMethod { get; set; } = ChecksumMethods.None;
            public int AI_ID { get; set; } = -1;

            public ApplicationIdentifier()
            {
                InputFields = new InputField[0];
            }

            public InputField[] InputFields { get; set; }

            public int AI_NumberLength { get; set; }

            /// <summary>
            /// Adds up every field's Length, counting a variable-length field at its full Length,
            /// so fields of 6 and 20 give 26.
            /// </summary>
            public int MaxLength
            {
                get
                {
                    int l = 0;

                    foreach (var f in InputFields)
                        l += f.Length;

                    return l;
                }
            }

            public bool HasChecksum { get; set; }
            public bool IsUsingRules { get; set; }

            /// <summary>
            /// True as soon as any field has variable length; false when there are no fields.
            /// </summary>
            public bool AppendFNC1
            {
                get
                {
                    foreach (var f in InputFields)
                    {
                        if (f.HasVariableLength)
                            return true;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Returns true as soon as any field is not alphanumeric, so a mix of numeric and
            /// alphanumeric fields counts as numeric. It is false only when every field is
            /// alphanumeric or there are no fields.
            /// </summary>
            public bool IsNumeric
            {
                get
                {
                    foreach (var f in InputFields)
                    {
                        if (!f.IsAlphaNumeric)
                            return true;
                    }

                    return false;
                }
            }

            public bool PadWithZeros { get; set; }
            public bool NeedsTag { get; set; }


            /// <summary>
            /// Pads the ID to at least two digits: ID 1 with description X gives 01, a tab and X,
            /// while ID 310 keeps all three digits.
            /// </summary>
            public override string ToString()
            {
                return AI_ID.ToString("00") + "\t" + Description;
            }
        }

        /// <summary>
        /// Describes one data field. ReadFile never fills ParsedValue or ParsedTag, so they stay
        /// null until set.
        /// </summary>
        public class InputField
        {
            public InputField()
            {

            }

            /// <summary>
            /// HasVariableLength stays false with this constructor.
            /// </summary>
            public InputField(bool IsAlphaNumeric, int Length)
            {
                this.IsAlphaNumeric = IsAlphaNumeric;
                this.Length = Length;
            }

            public InputField(bool IsAlphaNumeric, int Length, bool HasVariableLength)
            {
                this.IsAlphaNumeric = IsAlphaNumeric;
                this.Length = Length;
                this.HasVariableLength = HasVariableLength;
            }

            public string ParsedValue { get; set; }
            public string ParsedTag { get; set; }
            public bool HasVariableLength { get; set; }
            public bool IsAlphaNumeric { get; set; }
            public int Length { get; set; }
        }
    }
}

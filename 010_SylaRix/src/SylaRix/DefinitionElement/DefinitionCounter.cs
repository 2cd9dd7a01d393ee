namespace SylaRix.DefinitionElement
{
    using System;
    using System.Text;

    /// <summary>
    ///     The counter can be used for continuous counting (serial numbering) or a time-controlled serial numbering of each printed print operation.
    /// </summary>
    public sealed class DefinitionCounter : BaseVariableDefinitionElement<int>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DefinitionCounter" /> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="elementBytes">The byte array of this element.</param>
        /// <param name="properties">The properties of this element.</param>
        public DefinitionCounter(Label label, string properties, byte[] elementBytes)
        {
            // The label is set before parsing, although parsing itself does not read it; the
            // formula and date elements later search this label's definition elements by code and
            // name.
            this.Label = label;

            this.ElementCode = ElementCodeTypes.VC;
            this.ElementBytes = elementBytes;
            // Tab-split parts: [0] element name, [1] sequence letter with the five nine-digit
            // numbers and the base, [2] padding letter, pad char, four-digit length and prefix,
            // [3] suffix.
            string[] parts = properties.Split(Label.cTAB);
            this.ParseProperties(parts);
        }

        /// <summary>
        ///     The current content of the counter is the base plus the step, assigned to a printed label.
        /// </summary>
        /// <value>
        ///     The base.
        /// </value>
        public string Base { get; set; } = "0123456789";

        /// <summary>
        ///     Gets or sets the character defined for the padding.
        /// </summary>
        /// <value>
        ///     The padded character.
        /// </value>
        public char PadChar { get; set; } = ' ';

        /// <summary>
        ///     Gets or sets the maximum length of the content of this counter element.
        /// </summary>
        /// <value>
        ///     The max length of this element content.
        /// </value>
        public int MaxLength { get; set; } = 25;

        /// <summary>
        ///     Gets or sets the prefix.
        /// </summary>
        /// <value>
        ///     The prefix.
        /// </value>
        public string Prefix { get; set; } = "";

        /// <summary>
        ///     Gets or sets the sequential information.
        /// </summary>
        /// <value>
        ///     The sequential information.
        /// </value>
        public SequentialInformation SequentialInformation { get; set; }

        /// <summary>
        ///     Gets or sets the start.
        /// </summary>
        /// <value>
        ///     The start.
        /// </value>
        public int Start { get; set; }

        /// <summary>
        ///     Gets or sets the stop.
        /// </summary>
        /// <value>
        ///     The stop.
        /// </value>
        public int Stop { get; set; }

        /// <summary>
        ///     Gets or sets the step.
        /// </summary>
        /// <value>
        ///     The step.
        /// </value>
        public int Step { get; set; }

        /// <summary>
        ///     Gets or sets the duration.
        /// </summary>
        /// <value>
        ///     The duration.
        /// </value>
        public int Duration { get; set; }

        /// <summary>
        ///     Gets or sets the reset to.
        /// </summary>
        /// <value>
        ///     The reset to.
        /// </value>
        public int ResetTo { get; set; }

        /// <summary>
        ///     Gets or sets the suffix.
        /// </summary>
        /// <value>
        ///     The suffix.
        /// </value>
        public string Suffix { get; set; } = "";

        /// <summary>
        ///     Gets or sets the padding.
        /// </summary>
        /// <value>
        ///     The padding.
        /// </value>
        public Padding Padding { get; set; }

        /// <summary>
        ///     Gets or sets the padded length.
        /// </summary>
        /// <value>
        ///     The padded length.
        /// </value>
        public int PadLength { get; set; }

        /// <summary>
        ///     Assembles the counter element as array of bytes, as it should be written in the label definition file.
        /// </summary>
        /// <returns>
        ///     The counter element as array of bytes.
        /// </returns>
        public override byte[] AssembleString()
        {
            StringBuilder counter = new StringBuilder();

            // -----------------------------------------------
            //  3 - Variable Counter Field
            // -----------------------------------------------
            //  Format  :  <ESC>VC<SEL><VC11 ... VC26><?><VCP1...VCP6><Prefix><TAB><Suffix><CR>
            //  <ESC>       1
            //  <SEL>       2
            //  <VC11 ..    12-25
            //  .. VC26>
            //  <TAB>       26
            //  <VCS ..     27-35
            //  .. VC16>
            //  <TAB>
            //  <@>         36 =  0  Intervening spaces (<SP>) in the field name are not permitted.
            //  <@> + <P>   36 =  L  The shorter content string is padded with the specified characters (include leading spaces in the field name) on the left hand side.
            //  <@> + <P>   36 =  R  The shorter content string is padded with the specified characters (include leading spaces in the field name) on the right hand side.
            //  <P>         37
            //  <VCP ..     38-41
            //  .. VCP6>
            //  <Pre ..     42 - ?
            //  .. fix>
            //  <TAB>
            //  <Suffix>    less then 40 chars
            //  <TAB>
            // -----------------------------------------------
            // <ESC>VC16S9999900001 000000000A2312                                           L~150~100~100~TEST20200117I{CR}
            counter.Append(Label.cESC.ToString() + this.ElementCode.ToString()).Append(this.ElementName).Append(Label.cTAB);
            // Only the first character of the enum name is written, so S_Normal, T_Trigger and
            // R_Reset give S, T and R, the letters ParseProperties reads back. Each number is
            // written as nine digits, e.g. Start 1 becomes "000000001".
            counter.Append(this.SequentialInformation.ToString().Substring(0, 1)).Append(this.Start.ToString("000000000")).Append(this.Stop.ToString("000000000")).Append(this.Step.ToString("000000000")).Append(this.Duration.ToString("000000000")).Append(this.ResetTo.ToString("000000000")).Append(this.Base + Label.cTAB);
            // AssertMinLength and any other value are written as "0", so only the two
            // pad-to-min-length modes survive a round trip.
            if (this.Padding == Padding.PadToMinLengthOnLeftSideOfContent)
            {
                counter.Append("L");
            }
            else if (this.Padding == Padding.PadToMinLengthOnRightSideOfContent)
            {
                counter.Append("R");
            }
            else
            {
                counter.Append("0");
            }

            // PadLength is written as four digits, e.g. 12 becomes "0012", matching the
            // Substring(2, 4) read in ParseProperties.
            counter.Append(this.PadChar).Append(this.PadLength.ToString("0000")).Append(this.Prefix).Append(Label.cTAB).Append(this.Suffix).Append(Label.cTAB);

            // Code page 1252 maps each character to one byte, so the printer sees the same field
            // widths the string has.
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(counter.ToString());

            StringBuilder buffer = new StringBuilder();
            buffer.Append(this.ElementString);

            // The assembled bytes replace the bytes passed to the constructor, so
            // ElementDataLength follows the last assembly.
            this.ElementBytes = bytes;
            return bytes;
        }

        internal override void EvaluateDefinitions()
        {
            // do nothing
        }

        internal override string GetValue()
        {
            // Only the start value sits between prefix and suffix; step, stop and padding are not
            // applied here.
            return this.Prefix + this.Start + this.Suffix;
        }

        /// <summary>
        ///     Parses the properties of this element.
        /// </summary>
        /// <param name="properties">The string with the properties of this element.</param>
        private void ParseProperties(string[] properties)
        {
            // Every failure, including the prefix and suffix length checks below, is rethrown
            // wrapped in a LabelException.
            try
            {
                //  <ESC>VC16S9999900001 000000000A2312                                           L~150~100~100~TEST20200117I{CR}

                // GroupNr + Name
                this.ElementName = properties[0];

                // Sn..t gn start stop step duration resetTo gn0…gn9 or gnA…gnZ
                //    Sn..t = Sequential Information
                //      normal, trigger or resetto
                string direction = properties[1].Substring(0, 1);
                // Any letter other than S, T or R leaves SequentialInformation at its default
                // value.
                if (direction == "S")
                {
                    this.SequentialInformation = SequentialInformation.S_Normal;
                }
                else if (direction == "T")
                {
                    this.SequentialInformation = SequentialInformation.T_Trigger;
                }
                else if (direction == "R")
                {
                    this.SequentialInformation = SequentialInformation.R_Reset;
                }

                //    gn  = Variable Content of the Counter Field
                this.Start = Convert.ToInt32(properties[1].Substring(1, 9));
                this.Stop = Convert.ToInt32(properties[1].Substring(10, 9));
                this.Step = Convert.ToInt32(properties[1].Substring(19, 9));
                this.Duration = Convert.ToInt32(properties[1].Substring(28, 9));
                this.ResetTo = Convert.ToInt32(properties[1].Substring(37, 9));

                // gn...gn10    base to be counted
                this.Base = properties[1].Substring(46);

                // 0 - no padding
                // L - Prefix on the left
                // R - Prefix on the right
                if (properties[2].StartsWith("0"))
                {
                    this.Padding = Padding.AssertMinLength;
                }
                else if (properties[2].StartsWith("L"))
                {
                    this.Padding = Padding.PadToMinLengthOnLeftSideOfContent;
                }
                else if (properties[2].StartsWith("R"))
                {
                    this.Padding = Padding.PadToMinLengthOnRightSideOfContent;
                }

                //    n = Length for Display (01...40)
                this.PadChar = properties[2].Substring(1, 1)[0];
                // Fixed layout: padding letter at 0, pad char at 1, four-digit length at 2 to 5,
                // prefix from 6 onwards.
                this.PadLength = Convert.ToInt32(properties[2].Substring(2, 4));

                // prefix
                this.Prefix = properties[2].Substring(6);

                // suffix
                this.Suffix = properties[3];

                // Prefix: 0 ... 40 letters
                if (this.Prefix.Length > 40)
                {
                    throw new LabelException("Prefix max. 40 character of content data " + this.Prefix.Length);
                }

                // Suffix: 0 ... 40 letters
                if (this.Suffix.Length > 40)
                {
                    throw new LabelException("Suffix max. 40 character of content data " + this.Suffix.Length);
                }
            }
            catch (Exception exception)
            {
                // The message holds the properties, joined by TAB.
                throw new LabelException("Error while parsing a counter element: " + string.Join(Label.cTAB.ToString(), properties), exception);
            }
        }
    }
}

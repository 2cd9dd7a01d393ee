using SylaRix.MessageSymbols;
using System;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    ///     The DefinitionVariable
    /// </summary>
    public sealed class DefinitionVariable : BaseVariableDefinitionElement<string>
    {
        /// <summary>
        ///     Gets or sets the padding.
        /// </summary>
        /// <value>
        ///     The padding.
        /// </value>
        public Padding Padding { get; set; }

        /// <summary>
        ///     Gets or sets the min-length.
        /// </summary>
        /// <value>
        ///     The minimum-length.
        /// </value>
        public int MinLength { get; set; }

        /// <summary>
        ///     Gets or sets the pad character.
        /// </summary>
        /// <value>
        ///     The pad character.
        /// </value>
        public char PadChar { get; set; } = ' ';

        /// <summary>
        ///     Gets or sets the maximum length.
        /// </summary>
        /// <value>.
        ///     The maximum length.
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
        ///     Gets or sets the suffix.
        /// </summary>
        /// <value>
        ///     The suffix.
        /// </value>
        public string Suffix { get; set; } = "";

        public string defaultValue;

        private string title;

        /// <summary>
        ///     Gets or sets the title.
        /// </summary>
        /// <value>
        ///     The title.
        /// </value>
        public string Title
        {
            get { return title; }
            set
            {
                // The limit is 60 UTF-8 bytes, not characters, so 30 two-byte characters already
                // reach it. A null value throws from GetByteCount.
                if (Encoding.UTF8.GetByteCount(value) > 60)
                {
                    throw new LabelException("The Title of a variable element cannot have more than 60 utf-8 bytes");
                }
                title = value;
            }
        }

        /// <summary>
        ///     Gets or sets the title.
        /// </summary>
        /// <value>
        ///     The title.
        /// </value>
        public override string VariablePrompt
        {
            get { return Title; }
            set { Title = value; }
        }

        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public DefinitionVariable(Label label, string properties, byte[] elementBytes)
        {
            Label = label;
            ElementCode = ElementCodeTypes.VI;
            ElementBytes = elementBytes;
            var splitedProperties = properties.Split(Label.cTAB);
            ParseProperties(splitedProperties);
        }

        ///<inheritdoc />
        private void ParseProperties(string[] properties)
        {
            try
            {
                ElementName = properties[0];
                VariableContent = Functions.DeUnicode(properties[1]);
                Title = properties[2];
                // A first letter other than 0, L or R leaves Padding at its previous value.
                if (properties[3].StartsWith("0"))
                {
                    Padding = Padding.AssertMinLength;
                }
                else if (properties[3].StartsWith("L"))
                {
                    Padding = Padding.PadToMinLengthOnLeftSideOfContent;
                }
                else if (properties[3].StartsWith("R"))
                {
                    Padding = Padding.PadToMinLengthOnRightSideOfContent;
                }
                PadChar = properties[3].Substring(1, 1).ToCharArray()[0];
                MinLength = Convert.ToInt32(properties[3].Substring(2, 4));
                MaxLength = Convert.ToInt32(properties[3].Substring(6, 4));
                Prefix = Functions.DeUnicode(properties[3].Substring(10));
                Suffix = Functions.DeUnicode(properties[4]);

                // The 40-character limits are checked after decoding, so they count decoded
                // characters.
                if (Prefix.Length > 40)
                {
                    throw new LabelException("Prefix max. 40 character of content data " + Prefix.Length);
                }

                if (Suffix.Length > 40)
                {
                    throw new LabelException("Suffix max. 40 character of content data " + Suffix.Length);
                }

            }
            catch (Exception exception)
            {
                // Every failure, including missing fields, is wrapped. The message shows the array
                // contents.
                throw new LabelException("Error while parsing an alphanumeric element: " + string.Join(", ", properties), exception);

            }
        }

        ///<inheritdoc />
        public override byte[] AssembleString()
        {
            var builder = new StringBuilder();
            // The title is written without Unicode encoding, while content, prefix and suffix are
            // encoded.
            builder.Append(Label.cESC + ElementCode.ToString()).Append(ElementName).Append(Label.cTAB)
                    .Append(Functions.Unicode(VariableContent)).Append(Label.cTAB).Append(Title).Append(Label.cTAB);

            if (Padding == Padding.PadToMinLengthOnLeftSideOfContent)
            {
                builder.Append("L");
            }
            else if (Padding == Padding.PadToMinLengthOnRightSideOfContent)
            {
                builder.Append("R");
            }
            else
            {
                // Padding modes other than left or right are written as "0", which reads back as
                // AssertMinLength.
                builder.Append("0");
            }
            builder.Append(PadChar).Append(MinLength.ToString("0000")).Append(MaxLength.ToString("0000")).Append(Functions.Unicode(Prefix))
                    .Append(Label.cTAB).Append(Functions.Unicode(Suffix)).Append(Label.cTAB);

            var preElementString = builder.ToString();
#pragma warning disable 168
            // ReSharper disable once UnusedVariable
            var elementString = ElementString;
#pragma warning restore 168
            var bytes = Encoding.GetEncoding(1252).GetBytes(preElementString);
            ElementBytes = bytes;
            return bytes;
        }
        ///<inheritdoc />
        internal override void EvaluateDefinitions()
        {

        }

        ///<inheritdoc />
        internal override string GetValue()
        {
            return Functions.Unicode(VariableContent);
        }
    }
}

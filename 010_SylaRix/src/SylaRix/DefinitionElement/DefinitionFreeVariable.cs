using SylaRix.MessageSymbols;
using System;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    ///     The DefinitionFreeVariable
    /// </summary>
    public sealed class DefinitionFreeVariable : BaseVariableDefinitionElement<string>
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public DefinitionFreeVariable(Label label, string properties, byte[] elementBytes)
        {
            Label = label;
            ElementCode = ElementCodeTypes.VX;
            ElementBytes = elementBytes;
            var splitedProperties = properties.Split(Label.cTAB);
            ParseProperties(splitedProperties);
        }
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

        ///<inheritdoc />
        private void ParseProperties(string[] properties)
        {
            try
            {
                ElementName = properties[0];
                VariableContent = Functions.DeUnicode(properties[1]);
            }
            catch (Exception exception)
            {
                throw new LabelException("Error while parsing a freeVariable element: " + string.Join(Label.cTAB.ToString(), properties), exception);

            }
        }

        /// <inheritdoc />
        public override byte[] AssembleString()
        {

            var builder = new StringBuilder();
            // Output is ESC, "VX", name, TAB, content, TAB. Padding, lengths, prefix and suffix
            // are not written.
            builder.Append(Label.cESC + ElementCode.ToString()).Append(ElementName).Append(Label.cTAB).Append(Functions.Unicode(VariableContent)).Append(Label.cTAB);
            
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

        /// <summary>
        /// Returns the content in its encoded form, the way it is stored in the byte string.
        /// </summary>
        internal override string GetValue()
        {
            return Functions.Unicode(VariableContent);
        }
    }
}

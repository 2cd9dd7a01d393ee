/*
 * Models an alphanumeric element of code A that an operator can edit through VariableContent. It
 * reads the element number, title and default text from the first three comma-separated fields.
 * The title is limited to 60 UTF-8 bytes and the default text to 40 characters. AssembleString
 * writes the fields back as "A,number,title,text" and stores the result as the element bytes.
 */
using System;
using System.Linq;
using System.Text;

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// Descripttion of the class DefinitionAlphaNumeric.
    /// </summary>
    public sealed class DefinitionAlphaNumeric : BaseVariableDefinitionElement<string>
    {
        private string title;
        /// <summary>
        /// Gets/sets the title of the element.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // The limit counts bytes, so 30 two-byte characters fit but 31 do not; a null
                // title throws from GetByteCount.
                if (Encoding.UTF8.GetByteCount(value) > 60)
                    throw new LabelException("The Title of an alphanumeric element cannot have more than 60 utf-8 bytes");
                title = value;
            }
        }
        /// <summary>
        /// Defaultvalue of this element.
        /// </summary>
        public string defaultValue;
        /// <summary>
        /// Gets/sets the default value of the alphaNumeric element.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                // This limit counts UTF-16 characters, unlike the byte limit on Title.
                if (Convert.ToString(value).Length > 40)
                    throw new LabelException(" The defaulValue of an alphanumeric element cannot have more than 40 characters");
                defaultValue = value;
            }
        }
        #region INavigatableDataType Members
        
        public override string VariableContent
        {
            get
            {
                // The getter reads the field; the setter goes through DefaultValue, so operator
                // input gets the length check.
                return defaultValue;
            }
            set
            {
                DefaultValue = value;
            }
        }
        public override string VariablePrompt
        {
            get
            {
                return Title;
            }
            set
            {
                Title = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructs a new AlphaNumeric element
        /// </summary>
        /// <param name="properties">The properties containing the elementnumber,title and elementbytes</param>
        /// <param name="elementBytes">The elementbytes that was originally received from MERLIN regarding this element.</param>
        public DefinitionAlphaNumeric(string properties, byte[] elementBytes, Label parentLabel)
        {
            this.ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.A;
            this.ElementBytes = elementBytes;
            parseProperties(properties);
        }
        #region Methods
        private void parseProperties(string properties)
        {
            try
            {
                // Only the first three parts are read, so a default text that contains a comma is
                // cut at that comma.
                var split = properties.Split(',');
                this.ElementNumber = Int32.Parse(split[0]);
                this.Title = split[1];
                // A title or default text over its limit raises a LabelException here, which the
                // catch below wraps again.
                this.DefaultValue = (split[2]);
            }
            catch (Exception ex)
            {
                throw new LabelException("Error while parsing an alphanumeric element: " + properties + " -see inner exception for details" , ex);
            }
        }
        /// <summary>
        /// Assembles the defined fields of the element into string usable to MERLIN, when assemebling
        /// RawElementBytes is changed to the new data reflecting the fields in this element.
        /// </summary>
        /// <returns>An array of raw bytes to be send to MERLIN</returns>
        public override byte[] AssembleString()
        {
            StringBuilder sb = new StringBuilder(100);
            // Element 3 titled "Name" with text "abc" becomes "A,3,Name,abc".
            sb.Append(ElementCode).Append(",")
                .Append(ElementNumber).Append(",")
                .Append(Title).Append(",")
                .Append(VariableContent);
            byte[] elementBytes = Encoding.UTF8.GetBytes(sb.ToString());
            // The rebuilt bytes replace ElementBytes.
            this.ElementBytes = elementBytes;
            return elementBytes;
        }
        #endregion
    }
}

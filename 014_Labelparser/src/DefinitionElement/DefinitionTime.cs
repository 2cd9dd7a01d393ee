/*
 * Models a time element of code W. It reads the element number and separator from the properties
 * and keeps each comma-separated entry of the data string as an attribute, in order.
 * AssembleString returns the raw bytes unchanged.
 */
using System;
using System.Collections.Generic;

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// This class represents a timeelement.
    /// </summary>
    public sealed class DefinitionTime : BaseDefinitionElement
    {
        /// <summary>
        /// getAttributes returns this list itself, so changes made by a caller show up here.
        /// </summary>
        private readonly List<string> attributes;
        private string seperator;
        /// <summary>
        /// Constructs a new printable timeelement
        /// </summary>
        /// <param name="properties">the elementnumber and the seperator to use between hours minutes and seconds</param>
        /// <param name="data">the attributes ( hour:minute:second:am)</param>
        /// <param name="elementBytes">the raw bytes of this element.</param>
        public DefinitionTime(string properties, string data, byte[] elementBytes)
        {
            this.ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.W;
            parseProperties(properties);
            attributes = new List<string>();
            //split the data.
            var strings = data.Split(',');
            foreach (var str in strings)
            {
                attributes.Add(str);
            }
        }
        private void parseProperties(string properties)
        {
            try
            {
                var split = properties.Split(',');
                ElementNumber = Int32.Parse(split[0]);
                // The second field is skipped; the separator is the third field, so at least three
                // fields are required.
                Seperator = split[2];
            }
            catch (Exception ex)
            {
                throw new LabelException("Error while parsing a time element: " + properties + " - see inner excpetion for more details", ex);
            }
        }
        public string Seperator
        {
            get { return seperator; }
            set { seperator = value; }
        }
        public List<string> getAttributes()
        {
            return attributes;
        }
        public override byte[] AssembleString()
        {
            return ElementBytes;
        }
    }
}

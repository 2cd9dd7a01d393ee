/*
 * Table definition with code X. Field 0 of the property string is the element number and field 2
 * is the separator; field 1 is not read. The data string is split on commas into the attribute
 * list that getAttributes returns. AssembleString returns the original bytes.
 */
using System;
using System.Collections.Generic;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionTable : BaseDefinitionElement
    {
        public DefinitionTable(string properties, string data,  byte[] elementBytes)
        {
            ElementBytes = elementBytes;

            ElementCode = ElementCodeTypes.X;
            parseProperties(properties);
            attributes = new List<string>();
            // Data must not be null; empty data gives a list holding one empty string.
            var splittedAttributes = data.Split(',');
            foreach (var attribute in splittedAttributes)
            {
                attributes.Add(attribute);
            }
            
        }

        private void parseProperties(string properties)
        {
            try
            {
                var splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                Seperator = splittedProperties[2];

            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing a time element: " + properties, e);
            }
        }

        private readonly List<string> attributes;

        public string Seperator { get; set; }


        /// <summary>
        /// Returns the stored list itself, so a caller's changes alter this element's attributes.
        /// </summary>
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

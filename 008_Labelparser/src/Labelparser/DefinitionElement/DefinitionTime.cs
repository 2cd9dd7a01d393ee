/*
 * Time definition with code W. Property field 0 is the element number and field 2 is the
 * separator, while field 1 is skipped. The comma-split data becomes the attribute list. The
 * original bytes are returned by AssembleString.
 */
using System;
using System.Collections.Generic;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionTime : BaseDefinitionElement
    {
        public DefinitionTime(string properties, string data,  byte[] elementBytes)
        {
            ElementBytes = elementBytes;

            ElementCode = ElementCodeTypes.W;
            parseProperties(properties);
            attributes = new List<string>();
            // Null data throws here, outside the try block in parseProperties; empty data yields a
            // single empty attribute.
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
        /// Hands out the live list rather than a copy.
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

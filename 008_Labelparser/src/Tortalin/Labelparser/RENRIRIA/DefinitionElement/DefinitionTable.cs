/*
 * Table element of code X. The constructor stores the raw bytes, reads the element number and uses
 * the third property field as the separator. The data text is split on commas into the list that
 * getAttributes returns. AssembleString hands back the bytes as received.
 */
using System;
using System.Collections.Generic;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionTable : BaseDefinitionElement
    {
        private readonly List<string> attributes;

        public DefinitionTable(string properties, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.X;
            parseProperties(properties);

            attributes = new List<string>();
            // Data must not be null here; empty data yields one empty attribute.
            string[] splittedData = data.Split(',');
            foreach (var item in splittedData)
            {
                attributes.Add(item);
            }
        }

        private void parseProperties(string properties)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');

                ElementNumber = int.Parse(splittedProperties[0]);

                // The second property field is skipped; fewer than three fields throws, wrapped in
                // LabelException.
                Seperator = splittedProperties[2];

            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing a time element: " + properties,e);
            }
        }

        public override byte[] AssembleString()
        {
            return ElementBytes;
        }

        #region Properties

        public string Seperator { get; set; }

        #endregion

        #region Methods
        public List<string> getAttributes()
        {
            return attributes;
        }
        #endregion
    }
}

/*
 * Shared parsing for batch date definitions. The property string gives the element number, day,
 * month and year offsets, a time offset, a table number and a separator. The data string is a
 * comma list of printing options. Subclasses set ElementCode after this constructor has run.
 * AssembleString returns the bytes stored at construction, so changes to these properties are not
 * written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Labelparser.DefinitionElement
{
    public abstract class BaseDefinitionDate : BaseDefinitionElement
    {
        public BaseDefinitionDate(string properties, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;

           
            // Null or empty data leaves PrintingOptions null rather than an empty list.
            if (!string.IsNullOrEmpty(data))
            {
                PrintingOptions = new List<string>();
                var options = data.Split(',');
                for (int i = 0; i < options.Count(); i++)
                {
                    PrintingOptions.Add(options[i]);
                }
            }
                    
       
               
            ParseProperties(properties);
        }


       

        private void ParseProperties(string properties)
        {
            try
            {
                var propertyStringArray = properties.Split(',');

                // The fields are positional; for example "2,1,0,0,0,3,/" gives element 2, one
                // added day, table 3 and separator "/". Fewer than seven fields, or a non-integer
                // among the first six, becomes a LabelException.
                ElementNumber = int.Parse(propertyStringArray[0]);
                AddDays = int.Parse(propertyStringArray[1]);
                AddMonths = int.Parse(propertyStringArray[2]);
                AddYear = int.Parse(propertyStringArray[3]);
                OffsetTime = int.Parse(propertyStringArray[4]);
                TableNumber = int.Parse(propertyStringArray[5]);
                Separator = propertyStringArray[6];
            }
            catch (Exception e)
            {
                throw new LabelException("Error parsing a date element : " + properties, e);
            }
        }

          
        public override byte[] AssembleString()
        {
            return ElementBytes;
        }

        /// <summary>
        /// Parsing never sets AddHours, so it stays 0 unless set from outside.
        /// </summary>
        public int AddHours { get; set; }

        public int AddDays { get; set; }

        public int AddMonths { get; set; }

        public int AddYear { get; set; }

        public int OffsetTime { get; set; }

        public int TableNumber { get; set; }

        public string Separator { get; set; }

        public List<string> PrintingOptions { get; set; }

    }
}

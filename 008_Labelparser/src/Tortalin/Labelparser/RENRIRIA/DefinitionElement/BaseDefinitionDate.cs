/*
 * Shared base for the date-batch elements. The constructor keeps the raw bytes and splits the
 * optional data text on commas into PrintingOptions. It then parses seven comma-separated
 * properties. AssembleString returns the stored bytes unchanged, so edits to the parsed properties
 * are not written out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public abstract class BaseDefinitionDate : BaseDefinitionElement
    {
        public BaseDefinitionDate(string properties, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            // With null or empty data, PrintingOptions stays null, so callers must check it before
            // use.
            if (!String.IsNullOrEmpty(data))
            {
                PrintingOptions = new List<string>();
                var printingOptionsData = data.Split(',');
                for (int i = 0, n = printingOptionsData.Count(); i < n; i++)
                    PrintingOptions.Add(printingOptionsData[i]);
            }
            ParseProperties(properties);
        }

        /// <summary>
        /// Field order is element number, days, months, years, time offset, table number,
        /// separator; AddHours is not filled here. Fewer than seven fields or a non-integer throws,
        /// wrapped in LabelException with the raw text. For example, "3,1,0,0,0,2" has no separator
        /// field and fails.
        /// </summary>
        private void ParseProperties(string properties)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                AddDays =int.Parse(splittedProperties[1]);
                AddMonths =int.Parse(splittedProperties[2]);
                AddYear =int.Parse(splittedProperties[3]);
                OffsetTime = int.Parse(splittedProperties[4]);
                TableNumber = int.Parse(splittedProperties[5]);
                Separator = splittedProperties[6];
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

        #region Properties
        public int AddHours { get; set; }
        public int AddDays { get;set; }
        public int AddMonths { get; set; }
        public int AddYear { get; set; }
        public int OffsetTime { get; set; }
        public int TableNumber { get; set; }
        public string Separator { get; set; }
        public List<string> PrintingOptions { get; set; }
        #endregion
    }
}

using System;
using System.Linq;

namespace PrinterDriverDLL.DataSources.Sources.Helpers
{
    /// <summary>
    /// This class transfer de field from the designer to the backend
    /// 
    /// This class dont have a tortalin representation
    /// </summary>
    public class DateFieldProxy
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DateFieldProxy(int id, string name, bool supportsLeadingZero, bool isText, int flags = 0)
        {
            this.FieldID = id;
            this.Name = name;
            this.IsFreeText = isText;
            this.SupportsLeadingZero = supportsLeadingZero;
            Flags = flags;
        }
        /// <summary>
        /// Unlike the other constructor, this one also sets HasLeadingZero; otherwise it stays
        /// false.
        /// </summary>
        public DateFieldProxy(int id, string name, bool supportsLeadingZero, bool hasLeadingZero, bool isFreeText, int flags = 0)
        {
            FieldID = id;
            Name = name;
            IsFreeText = isFreeText;
            HasLeadingZero = hasLeadingZero;
            SupportsLeadingZero = supportsLeadingZero;
            Flags = flags;
        }


        public DateFieldProxy()
        {
        }
        public int Flags { get; set; }
        public bool HasLeadingZero { get; set; }
        /// <summary>
        /// This property allow to identify the field
        /// </summary>
        public int FieldID { get; set; }
        /// <summary>
        /// Allow to check for free text en the user can input a 
        /// Freetext
        /// </summary>
        public bool IsFreeText { get; set; }

        /// <summary>
        /// Allow to check
        /// </summary>
        public bool SupportsLeadingZero { get; set; }
        /// <summary>
        /// Name of the field
        /// </summary>
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Value for the field
        /// </summary>
        public string Value { get; set; } = string.Empty;
    }
}

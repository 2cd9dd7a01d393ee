/*
 * Turns a printer reply about a date variable into its name, value text and offset fields. The
 * data after the first byte is split on zero bytes into three parts: name, value, and a
 * space-separated group of four numbers (field type, then the day, month and year offsets).
 */
#region

using System;
using System.Globalization;
using System.Text;
using System.Linq;
using Quavedex.SLIcAPI.Messages;

#endregion

namespace Quavedex.SLIcAPI.Variables
{
    public class DateObject : IVariable
    {
        public DateObject(IMessage message)
        {
            Message = message;
            byte[] bytes = message.GetData();
            try
            {
                // For example, name, 0x00, value, 0x00, "1 7 0 0" gives Variant 1, OffsetDays 7,
                // OffsetMonths 0 and OffsetYears 0.
                byte[][] arrValues = (Shared.Separate(bytes.Skip(1).ToArray(), new byte[] { 0x00 })).ToArray();
                VariableInfo = new SLIcAPI.VariableInfo
                {
                    Name = Encoding.UTF8.GetString(arrValues[0]),
                    Value = arrValues[1],
                    VariableType = SLIcAPI.VariableType.Date
                };
                // Assigns the same value again through the setter, which rebuilds VariableInfo
                // with the bytes re-encoded as UTF-8.
                Value = Encoding.UTF8.GetString(arrValues[1]);
                string[] offsetValues = Encoding.UTF8.GetString(arrValues[2]).Split(' ');
                // Missing numbers or non-numeric text stop parsing silently, and offsets not yet
                // parsed stay 0.
                Variant = int.Parse(offsetValues[0]);
                OffsetDays = int.Parse(offsetValues[1]);
                OffsetMonths = int.Parse(offsetValues[2]);
                OffsetYears = int.Parse(offsetValues[3]);
            }
            catch (Exception)
            {
               
            }
     
        }

        public SLIcAPI.ErrorInfo Error { get; set; }
        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        public string Value
        {
            get
            {
               // Reads as UTF-8, matching the encoding the setter writes.
               return Encoding.UTF8.GetString(VariableInfo.Value);
            }
            set
            {
                // Keeps name and type and replaces only the value bytes.
                VariableInfo = new SLIcAPI.VariableInfo {Name = VariableInfo.Name, VariableType = VariableInfo.VariableType, Value = Encoding.UTF8.GetBytes(value.ToString(CultureInfo.InvariantCulture))};
            }
        }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        public int Variant { get; set; }

        /// <summary>
        /// Gets or sets the offset days.
        /// </summary>
        public int OffsetDays { get; set; }

        /// <summary>
        /// Gets or sets the offset months.
        /// </summary>
        public int OffsetMonths { get; set; }

        /// <summary>
        /// Gets or sets the offset years.
        /// </summary>
        public int OffsetYears { get; set; }
        public IMessage Message { get; }
        public SLIcAPI.VariableInfo VariableInfo { get; set; }
    }
}

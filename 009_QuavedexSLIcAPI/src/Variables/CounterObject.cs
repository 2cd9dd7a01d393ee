/*
 * Turns a printer reply about a counter variable into typed fields and can send its value back.
 * The constructor splits the reply data on zero bytes twice: once as text over the whole data, and
 * once as bytes starting after the first byte. It takes the name and raw value from the byte split
 * and the numeric fields by position from the text split. Value is stored as text inside
 * VariableInfo, and Update sends only VariableInfo through Variable_Set.
 */
#region

using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Quavedex.SLIcAPI.Messages;

#endregion

namespace Quavedex.SLIcAPI.Variables
{
    public class CounterObject : IVariable
    {
        private int _value;

        public CounterObject(IMessage message)
        {
            Message = message;
            byte[] bytes = message.GetData();

            try
            {
                // Text split of the whole data, first byte included; fields 0 to 6 are read from
                // it by position.
                string[] arrValues = Encoding.UTF8.GetString(bytes).Split('\0');
                // Byte split that skips the first data byte: part 0 is the name and part 1 is the
                // raw value.
                byte[][] m = (Shared.Separate(bytes.Skip(1).ToArray(), new byte[] { 0x00 })).ToArray();
                VariableInfo = new SLIcAPI.VariableInfo
                {
                    Name = Encoding.UTF8.GetString(m[0]),
                    Value = m[1],
                    VariableType = SLIcAPI.VariableType.Counter
                };


                // A missing field or non-numeric text ends parsing silently, and fields not yet
                // set stay 0.
                Variant = int.Parse(arrValues[0]);
                Start = int.Parse(arrValues[1]);
                End = int.Parse(arrValues[2]);
                Step = int.Parse(arrValues[3]);
                // Assigning Value rebuilds VariableInfo, so the text of field 4 replaces the bytes
                // taken from part 1.
                Value = int.Parse(arrValues[4]);
                Repeats = int.Parse(arrValues[5]);
                PadLength = int.Parse(arrValues[6]);
            }
            catch (Exception ex)
            {
                if (VariableInfo.Value == null)
                    throw new FormatException("The counter reply could not be parsed.", ex);
            }

        }

        /// <summary>
        ///     Gets or sets the field type.
        /// </summary>
        public int Variant { get; set; }

        /// <summary>
        ///     Gets or sets the start.
        /// </summary>
        /// <value>The start.</value>
        public int Start { get; set; }

        /// <summary>
        ///     Gets or sets the end.
        /// </summary>
        public int End { get; set; }

        /// <summary>
        ///     Gets or sets the step.
        /// </summary>
        public int Step { get; set; }

        /// <summary>
        ///     Gets or sets the value.
        /// </summary>
        public int Value
        {
            get
            {
                // Parses the stored value bytes as ASCII. Throws FormatException when they are not
                // an integer, and throws when no value was stored.
                return int.Parse(Encoding.ASCII.GetString(VariableInfo.Value));
            }
            set
            {
                // Writes the number in invariant culture and keeps name and type, so 42 becomes
                // the bytes of "42".
                VariableInfo = new SLIcAPI.VariableInfo {Name = VariableInfo.Name, VariableType = VariableInfo.VariableType, Value = Encoding.UTF8.GetBytes(value.ToString(CultureInfo.InvariantCulture))};
            }
        }

        /// <summary>
        ///     Gets or sets the repeats.
        /// </summary>
        public int Repeats { get; set; }

        /// <summary>
        ///     Gets or sets the length of the pad.
        /// </summary>
        public int PadLength { get; set; }
        public IMessage Message { get; }
        public SLIcAPI.VariableInfo VariableInfo { get; set; }
        /// <summary>
        /// Only VariableInfo is sent, so Variant, Start, End, Step, Repeats and PadLength are not
        /// part of the update. The printer's ErrorInfo is returned.
        /// </summary>
        public SLIcAPI.ErrorInfo Update(SLIcAPI api)
        {
            return api.Methods.Variable_Set(VariableInfo);
        }
    }
}

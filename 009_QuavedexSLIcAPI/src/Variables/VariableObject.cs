/*
 * Turns a printer reply about any label variable into a name, raw value and variable type, and can
 * send a changed value back through Update. The first data byte selects the type, and the rest is
 * split on zero bytes into name and value. Failures are logged, not thrown.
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
    public class VariableObject : IVariable
    {
        public VariableObject(IMessage message)
        {
            Message = message;
            byte[] bytes = message.GetData();
            try
            {
                // Part 0 is the name and part 1 the value. Data with fewer parts throws
                // IndexOutOfRangeException, which the catch logs.
                byte[][] arrValues = (Shared.Separate(bytes.Skip(1).ToArray(), new byte[] { 0x00 })).ToArray();
 
                SLIcAPI.VariableInfo variableInfo = new SLIcAPI.VariableInfo
                {
                    Name = Encoding.UTF8.GetString(arrValues[0]),
                    Value = arrValues[1]
                };
                Value = Encoding.UTF8.GetString(arrValues[1]);
                // 0x01 gives Text, 0x02 Counter and 0x03 Date; any other byte leaves the type at
                // its default.
                switch (message.GetData()[0])
                {
                    case 0x01:
                        variableInfo.VariableType = SLIcAPI.VariableType.Text;
                        break;
                    case 0x03:
                        variableInfo.VariableType = SLIcAPI.VariableType.Date;
                        break;
                    case 0x02:
                        variableInfo.VariableType = SLIcAPI.VariableType.Counter;
                        break;
                }
                VariableInfo = variableInfo;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this, Logger.LogType.Error);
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
                // Reads with the same UTF-8 encoding that the setter writes, so non-ASCII text
                // round-trips.
                return Encoding.UTF8.GetString(VariableInfo.Value);
            }
            set
            {
                VariableInfo = new SLIcAPI.VariableInfo {Name = VariableInfo.Name, VariableType = VariableInfo.VariableType, Value = Encoding.UTF8.GetBytes(value.ToString(CultureInfo.InvariantCulture))};
            }
        }

        public IMessage Message { get; }

        public SLIcAPI.VariableInfo VariableInfo { get; set; }
        /// <summary>
        /// Sends the current VariableInfo, including any value assigned through Value, and returns
        /// the printer's ErrorInfo.
        /// </summary>
        public SLIcAPI.ErrorInfo Update(SLIcAPI api)
        {
            return api.Methods.Variable_Set(VariableInfo);
        }
    }
}

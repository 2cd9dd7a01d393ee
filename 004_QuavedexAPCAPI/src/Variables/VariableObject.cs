/*
 * A variable read from the printer (VARIABLE_GET reply): the first data byte is the variable type,
 * then the name and the value, each ended by a zero byte.
 */
using System;
using System.Linq;
using System.Text;
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI.Variables
{
    public class VariableObject : IVariable
    {
        public VariableObject(IMessage message)
        {
            Message = message;
            var variableInfo = new APCAPI.VARIABLEINFO { VARIABLE_TYPE = (APCAPI.VARIABLE_TYPE)message.GetData()[0] };
            try
            {
                byte[][] parts = message.GetData().Skip(1).ToArray().Separate(new byte[] { 0x00 }).ToArray();
                variableInfo.VARIABLE_NAME = Encoding.UTF8.GetString(parts[0]);
                variableInfo.VARIABLE_VALUEBYTES = parts[1];
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
            VariableInfo = variableInfo;
        }

        public IMessage Message { get; }

        public APCAPI.VARIABLEINFO VariableInfo { get; set; }
    }
}

/*
 * A date variable read from the printer (VARIABLE_GET reply with type byte 0x03).
 */
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI.Variables
{
    public class DateObject : IVariable
    {
        public DateObject(IMessage message)
        {
            Message = message;
            VariableInfo = VariableObject.Parse(message, APCAPI.VARIABLE_TYPE.VARIABLE_DATE, this);
        }

        public IMessage Message { get; }

        public APCAPI.VARIABLEINFO VariableInfo { get; set; }
    }
}

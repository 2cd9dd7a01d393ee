/*
 * A counter variable read from the printer (VARIABLE_GET reply with type byte 0x02).
 */
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI.Variables
{
    public class CounterObject : IVariable
    {
        public CounterObject(IMessage message)
        {
            Message = message;
            VariableInfo = VariableObject.Parse(message, APCAPI.VARIABLE_TYPE.VARIABLE_COUNTER, this);
        }

        public IMessage Message { get; }

        public APCAPI.VARIABLEINFO VariableInfo { get; set; }
    }
}

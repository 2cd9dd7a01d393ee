/*
 * A date variable read from the printer (VARIABLE_GET reply with type byte 0x03).
 */
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI.Variables
{
    public class DateObject : VariableObject
    {
        public DateObject(IMessage message) : base(message)
        {
        }
    }
}

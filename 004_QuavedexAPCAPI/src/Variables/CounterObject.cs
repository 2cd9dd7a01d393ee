/*
 * A counter variable read from the printer (VARIABLE_GET reply with type byte 0x02).
 */
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI.Variables
{
    public class CounterObject : VariableObject
    {
        public CounterObject(IMessage message) : base(message)
        {
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quavedex.APCAPI.Messages
{
    /// <summary>
    /// Generic command message
    /// </summary>
    public class CommandMessage : MessageBase, IMessage
    {
        /// <summary>
        /// Command structure of this message
        /// </summary>
        public COMMAND Command;
        /// <summary>
        /// Creating a command message with command structure.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="timeoutMs">Option timeout time to wait for a response message. If not set, the default timeout time is used.</param>
        public CommandMessage(COMMAND command, int timeoutMs = 0)
        {
            Command = command;
            TimeoutMs = timeoutMs;
            Messagetypes = APCAPI.MESSAGETYPES.COMMAND;
            Command.PLAIN = APCAPI.GetCommandName(Command.COMMAND_ID);
        }
        /// <summary>
        /// Creating a command message with payload array.
        /// </summary>
        /// <param name="payload"></param>
        /// <param name="timeoutMs">Option timeout time to wait for a response message. If not set, the default timeout time is used.</param>
        public CommandMessage(Byte[] payload, int timeoutMs = 0)
        {
            TimeoutMs = timeoutMs;
            Messagetypes = APCAPI.MESSAGETYPES.COMMAND;
            Command.MESSAGE_TYPE = (byte) Messagetypes;
            Command.COMMAND_ID = BitConverter.ToUInt16(new[] { payload[2], payload[1] }, 0);
            Command.COMMAND_SEQUENCE_ID = BitConverter.ToUInt16(new[] { payload[4], payload[3] }, 0);
            Command.DATA = payload.Skip(5).ToArray();
            Command.PLAIN = APCAPI.GetCommandName(Command.COMMAND_ID);
        }
        /// <summary>
        /// This flags expects a response message
        /// </summary>
        public bool ResponseExpected { set; get; }
        /// <summary>
        /// The expected response message.
        /// </summary>
        public ResponseMessage ResponseMessage { set; get; }

        private int TimeOut { set; get; }
         /// <summary>
         /// Time to wait for a response message
         /// </summary>
        public int TimeoutMs { set; get; }
        /// <summary>
        /// Clone this message
        /// </summary>
        /// <returns></returns>
        public override IMessage Clone()
        {
            return new CommandMessage(GetBytes(), TimeoutMs);
        }
        /// <summary>
        /// PLAIN text of the command
        /// </summary>
        /// <returns>Plain text</returns>
        public override string Plain()
        {
            return Command.PLAIN ;
        }
        /// <summary>
        /// Get the bytes of the command data, without any header or command id. 
        /// </summary>
        /// <returns>Data Payload</returns>
        public override byte[] GetData()
        {
            var data = new List<byte>();
            if (Command.DATA != null) data.AddRange(Command.DATA);
            return data.ToArray();
        }
        /// <summary>
        /// Sequence ID of this command
        /// </summary>
        public ushort SequenceID
        {
            set
            { Command.COMMAND_SEQUENCE_ID = value; }
            get { return Command.COMMAND_SEQUENCE_ID; }
        }
        /// <summary>
        /// Get all bytes the command, meaning the payload header, the payload ID and payload data.
        /// </summary>
        /// <returns>Command Payload</returns>
        public byte[] GetBytes()
        {
            var retvalue = new List<byte>();
            retvalue.Add(Command.MESSAGE_TYPE);
            //LSB Swap
            retvalue.AddRange(BitConverter.GetBytes(Command.COMMAND_ID).Reverse());
            retvalue.AddRange(BitConverter.GetBytes(Command.COMMAND_SEQUENCE_ID).Reverse());
            //Add data
            if (Command.DATA != null) retvalue.AddRange(Command.DATA);
            return retvalue.ToArray();
        }
        /// <summary>
        /// Interface implementation
        /// </summary>
        /// <returns>False</returns>
        bool IMessage.HasMultipleResponse()
        {
            return false;
        }
    }
}

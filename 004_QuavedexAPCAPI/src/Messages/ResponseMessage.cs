/*
 * Wraps one response frame to a command: a 7-byte header of message type, command ID, command
 * sequence ID and error code, each 16-bit field high byte first, followed by data. Payload parsing
 * and GetBytes mirror each other, so Clone round-trips through bytes, and PLAIN is the command
 * name from APCAPI.GetCommandName, the same lookup used for commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace Quavedex.APCAPI.Messages
{
    public class ResponseMessage : MessageBase, IMessage
    {
        /// <summary>
        /// Bundle for response messages
        /// </summary>
        public RESPONSE Response;
        /// <summary>
        /// Create a response message by the response structure
        /// </summary>
        /// <param name="response"></param>
        public ResponseMessage(RESPONSE response)
        {
            // This constructor does not set Response.MESSAGE_TYPE, so GetBytes writes whatever
            // type byte the passed structure carries.
            Response = response;
            Messagetypes = APCAPI.MESSAGETYPES.RESPONSE;
            Response.PLAIN = APCAPI.GetCommandName(Response.COMMAND_ID);
        }
        /// <summary>
        /// Create a Responsemessage by payload array.
        /// </summary>
        /// <param name="payload"></param>
        public ResponseMessage(Byte[] payload)
        {
            Messagetypes = APCAPI.MESSAGETYPES.RESPONSE;
            Response.MESSAGE_TYPE = (byte)Messagetypes;
            // Each pair is swapped before BitConverter so the high byte comes first on the wire;
            // bytes 5 and 6 as 0x00,0x03 give error 3 on a little-endian host. Payloads under
            // seven bytes throw, and exactly seven give empty DATA.
            Response.COMMAND_ID = BitConverter.ToUInt16(new[] { payload[2], payload[1] }, 0);
            Response.COMMAND_SEQUENCE_ID = BitConverter.ToUInt16(new[] { payload[4], payload[3] }, 0);
            Response.COMMAND_ERROR = BitConverter.ToUInt16(new[] { payload[6], payload[5] }, 0);
            Response.DATA = payload.Skip(7).ToArray();
            Response.PLAIN = APCAPI.GetCommandName(Response.COMMAND_ID);
        }
/// <summary>
        /// The errorid of the response. 0 Means no error.
        /// </summary>
        public ushort ErrorID
        {
            set
            { Response.COMMAND_ERROR = value; }
            get { return Response.COMMAND_ERROR; }
        }

        public override IMessage Clone()
            {
            return new ResponseMessage(GetBytes());
        }


        public override byte[] GetData()
        {
            if (Response.DATA != null )
            {
                return Response.DATA;
            }
            return new byte[0];
        }

        public override string Plain()
        {
            return Response.PLAIN;
        }

        public ushort SequenceID
        {
            set
            {
                Response.COMMAND_SEQUENCE_ID = value;
            }
            get { return Response.COMMAND_SEQUENCE_ID; }
        }

        public byte[] GetBytes()
        {
            var retvalue = new List<byte>();
            retvalue.Add(Response.MESSAGE_TYPE);
            //LSB Swap
            retvalue.AddRange(BitConverter.GetBytes(Response.COMMAND_ID).Reverse());
            // Reversing each little-endian BitConverter result restores the wire order the payload
            // constructor reads, so sequence 258 becomes 0x01,0x02.
            retvalue.AddRange(BitConverter.GetBytes(Response.COMMAND_SEQUENCE_ID).Reverse());
            retvalue.AddRange(BitConverter.GetBytes(Response.COMMAND_ERROR).Reverse());
            if (Response.DATA != null) retvalue.AddRange(Response.DATA);
            return retvalue.ToArray();
        }
        /// <summary>
        /// True if it is a command, which returns more than 1 response.
        /// </summary>
        /// <returns></returns>
        public bool HasMultipleResponse()
        {
            // Membership in the APCAPI.MultipleResponseMessages list decides whether more than one
            // response is expected for this command ID.
            var cmd = Response.COMMAND_ID;
            var l = APCAPI.MultipleResponseMessages();
            return l.Contains(cmd);
        }

        public string GetText()
        {
            return Response.PLAIN;
        }
    }
}

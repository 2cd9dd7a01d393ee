/*
 * Builds and parses command messages whose wire form is a type byte, the UTF-8 name of COMMAND_ID,
 * a zero byte and then the optional data bytes. GetBytes produces that form, and the payload
 * constructor parses the same form without its leading type byte, which lets Clone round-trip a
 * message through the two. GetJSON and GetXML serialize only the Command field.
 */
namespace Quavedex.SLIcAPI.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class CommandMessage : MessageBase, IMessage
    {
        public COMMAND Command;

        /// <summary>
        /// The command's own MESSAGE_TYPE is kept as given and becomes the first byte of GetBytes.
        /// </summary>
        public CommandMessage(COMMAND command, int timeoutMs = 0)
        {
            Command = command;
            TimeoutMs = timeoutMs;
            Messagetypes = Messagetypes.Command;
        }

        public CommandMessage(byte[] payload, int timeoutMs = 0)
        {
            TimeoutMs = timeoutMs;
            Messagetypes = Messagetypes.Command;
            Command.MESSAGE_TYPE = (byte)Messagetypes;
            // The text decoding only locates the first zero byte; DATA is cut from the raw
            // payload. Example: a 5-character command name followed by a zero puts the data from
            // index 6 on.
            var splitPayload = Encoding.UTF8.GetString(payload).Split('\0');
            // If the name matches no COMMAND_ID value, TryParse leaves the default and the failure
            // is not reported.
            Enum.TryParse(splitPayload[0], out Command.COMMAND_ID);
            // With no zero byte in the payload, DATA is not set.
            if (splitPayload.Length > 1)
            {
                Command.DATA = payload.Skip(Command.COMMAND_ID.ToString().Length + 1).ToArray();
            }
        }

        public bool ResponseExpected { get; set; }

        public ResponseMessage ResponseMessage { get; set; }

        public int TimeoutMs { get; set; }


        public override IMessage Clone()
        {
            // Only Command and TimeoutMs carry over to the copy; ResponseExpected, ResponseMessage
            // and Error start unset.
            return new CommandMessage(GetBytes().Skip(1).ToArray(), TimeoutMs);
        }

        /// <summary>
        /// Returns a copy of DATA, or an empty array when there is none.
        /// </summary>
        public override byte[] GetData()
        {
            var rtBuffer = new List<byte>();
            if (Command.DATA != null)
            {
                rtBuffer.AddRange(Command.DATA);
            }
            return rtBuffer.ToArray();
        }

        public byte[] GetBytes()
        {
            var rtBuffer = new List<byte>
            {
                Command.MESSAGE_TYPE
            };
            var cmdNameTemp = Encoding.UTF8.GetBytes(Command.COMMAND_ID.ToString());
            rtBuffer.AddRange(cmdNameTemp); //  COMMAND_ID
            rtBuffer.Add(0); // Terminating 0
            if (Command.DATA != null)
            {
                rtBuffer.AddRange(Command.DATA);
            }
            return rtBuffer.ToArray();
        }

        public ErrorInfo Error { get; set; }

        /// <summary>
        /// Logs the data length instead of its contents.
        /// </summary>
        public void Log()
        {
            var data = "";
            if (Command.DATA != null)
            {
                data = " (" + Command.DATA.Length + " bytes)";
            }
            Logger.WriteLine(Messagetype + " " + Command.COMMAND_ID + data, Logger.LogType.Info);
        }

        public string GetJSON()
        {
            return Shared.Serialize(Command);
        }

        public string GetXML(bool useEncryption)
        {
            return Shared.XMLSerialize(Command, useEncryption);
        }

    }
}

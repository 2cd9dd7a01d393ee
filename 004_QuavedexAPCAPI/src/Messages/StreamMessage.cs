/*
 * Reassembles a data stream that arrives split into several packages. Each payload is parsed into
 * a STREAM structure with a 14-byte header; ProcessMessage must be called on each package as it
 * arrives, filing it under its stream sequence ID in a static table shared by every instance, and
 * on the last package it joins all filed data into ms. Only after that does GetData on the last
 * package return the whole stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Quavedex.APCAPI.Messages
{
    public class StreamMessage : MessageBase, IMessage
    {
        /// <summary>
        /// For every stream message ID a Streammessage is stored.
        /// Needed to concatenate the different packages of the same message
        /// </summary>
        private static readonly Dictionary<UInt16, List<StreamMessage>> _streamMessages = new Dictionary<UInt16, List<StreamMessage>>();

        public STREAM Stream;
        /// <summary>
        /// Starts empty, so GetData returns nothing for a last package until ProcessMessage has
        /// filled it.
        /// </summary>
        public MemoryStream ms = new MemoryStream();
        public StreamMessage(STREAM stream)
        {
            Stream = stream;
            Messagetypes = APCAPI.MESSAGETYPES.STREAM;
        }

        public StreamMessage(Byte[] payload)
        {
            Messagetypes = APCAPI.MESSAGETYPES.STREAM;
            Stream.MESSAGE_TYPE = (byte) Messagetypes;
            // Unlike the other message types, the command ID is one byte and the multi-byte fields
            // are read in the order they arrive, which BitConverter treats as low byte first on a
            // little-endian host: 0x34,0x12 gives 0x1234.
            Stream.COMMAND_ID = payload[1];
            Stream.COMMAND_SEQUENCE_ID = BitConverter.ToUInt16(new[] { payload[2], payload[3] }, 0);
            Stream.STREAM_SEQUENCE_ID = BitConverter.ToUInt16(new[] { payload[4], payload[5] }, 0);
            Stream.STREAM_LENGTH = BitConverter.ToUInt32(new[] { payload[6], payload[7], payload[8], payload[9] }, 0);
            Stream.STREAM_OFFSET = BitConverter.ToUInt32(new[] { payload[10], payload[11], payload[12], payload[13] }, 0);
            Stream.DATA = payload.Skip(14).ToArray();
        }

        /// <summary>
        /// A package is last when its offset plus its data length reaches the total length, for
        /// example length 1000, offset 800 and 200 data bytes.
        /// </summary>
        public bool IsLastPackage { get { return Stream.STREAM_LENGTH == Stream.STREAM_OFFSET + Stream.DATA.Length; } }



        public override IMessage Clone()
        {
            return new StreamMessage(GetBytes());
        }

        public override byte[] GetData()
        {
            byte[] retvalue = new byte[0];
            // Only return the data if the internal stream is finished!
            if (IsLastPackage)
                if (ms != null)
                {
                    retvalue = new byte[ms.Length];
                    ms.Position = 0;
                    ms.Read(retvalue, 0, (int) ms.Length);
                }
            return retvalue;
        }
        /// <summary>
        /// Process message if it is a stream message. Read buffer.
        /// </summary>
        /// <returns></returns>
        public override bool ProcessMessage()
        {
            // An offset of 0 starts a fresh list, dropping any unfinished packages filed under the
            // same ID.
            if (Stream.STREAM_OFFSET == 0 || ! _streamMessages.ContainsKey(Stream.STREAM_SEQUENCE_ID))
            {
                _streamMessages[Stream.STREAM_SEQUENCE_ID] = new List<StreamMessage>();
            }
            _streamMessages[Stream.STREAM_SEQUENCE_ID].Add(this);
            if (IsLastPackage)
            {
                ms = new MemoryStream();
                // Data is joined in arrival order; offsets are not used to place it, so packages
                // must arrive in sequence.
                foreach (var streamMessage in _streamMessages[Stream.STREAM_SEQUENCE_ID])
                {
                    ms.Write(streamMessage.Stream.DATA, 0, streamMessage.Stream.DATA.Length);
                }
                // Removing the entry lets the same stream sequence ID be reused for a later
                // stream.
                _streamMessages.Remove(Stream.STREAM_SEQUENCE_ID);
            }
            return true;
        }

        public ushort SequenceID
        {
            set
            { Stream.COMMAND_SEQUENCE_ID = value; }
            get { return Stream.COMMAND_SEQUENCE_ID; }
        }

        public byte[] GetBytes()
        {
            var retvalue = new List<byte>();
            retvalue.Add(Stream.MESSAGE_TYPE);
            retvalue.Add((byte) Stream.COMMAND_ID);
            //Same byte order as read by the payload constructor
            retvalue.AddRange(BitConverter.GetBytes(Stream.COMMAND_SEQUENCE_ID));
            retvalue.AddRange(BitConverter.GetBytes(Stream.STREAM_SEQUENCE_ID));
            retvalue.AddRange(BitConverter.GetBytes(Stream.STREAM_LENGTH));
            retvalue.AddRange(BitConverter.GetBytes(Stream.STREAM_OFFSET));
            //Add data
            if (Stream.DATA != null) retvalue.AddRange(Stream.DATA);
            return retvalue.ToArray();
        }

        public bool HasMultipleResponse()
        {
            return true;
        }
    }
}

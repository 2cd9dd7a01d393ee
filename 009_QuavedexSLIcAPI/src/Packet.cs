/*
 * Wraps one protocol packet as a PacketData of magic byte, flag byte, length and payload, either
 * taken as given or built from a payload and message flags. Message reads the payload's first byte
 * to choose the message class and hands that class the remaining bytes. GetBytes produces the wire
 * form and encrypts the payload through Crypt when flag bit 0x80 is set.
 */
using Quavedex.SLIcAPI.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quavedex.SLIcAPI
{
    /// <summary>
    /// Defines a packet.
    /// </summary>
    public class Packet
    {

        public PacketData PACKET;
        /// <summary>
        /// Initializes a new instance of the <see cref="Packet"/> class.
        /// </summary>
        /// <param name="packet">The packet.</param>
        public Packet(PacketData packet)
        {
            this.PACKET = packet;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Packet"/> class.
        /// </summary>
        /// <param name="payload">The payload.</param>
        /// <param name="flags">The message flags.</param>
        public Packet(byte[] payload, MessageFlags[] flags)
        {
            // A null payload throws here.
            var length = payload.Length;
            byte bFlags = 0;
            foreach (var flag in flags)
                bFlags |= (byte)flag;

            // Magic is 0x80 plus the current ProtocolNumber, which makes 0x81 with the default of
            // 1. Length is the size of the unencrypted payload.
            var packet = new PacketData()
            {
                Magic = (byte)(0x80 + ProtocolNumber),
                Flags = bFlags,
                Length = length,
                Payload = payload
            };

            this.PACKET = packet;

        }

        /// <summary>
        /// Static and writable, so a change affects every packet built afterwards but not packets
        /// already built.
        /// </summary>
        public static int ProtocolNumber = 1;

        public Quavedex.SLIcAPI.Messages.IMessage Message
        {
            get
            {
                IMessage Command = null;
                if (this.PACKET.Payload.Length == 0)
                {
                    return null;
                }

                // Type byte 0x10 gives a command, 0x30 a response, 0x50 a response built with
                // true, and 0x40 a notification. Any other value returns null, as does an empty
                // payload. The type byte itself is not passed on.
                switch (this.PACKET.Payload[0])
                {
                    case 0x10:
                        Command = new CommandMessage(this.PACKET.Payload.Skip(1).ToArray(), 0);
                        break;
                    case 0x30:
                        Command = new ResponseMessage(this.PACKET.Payload.Skip(1).ToArray(), false);
                        break;
                    case 0x40:
                        Command = new NotificationMessage(this.PACKET.Payload.Skip(1).ToArray());
                        break;
                    case 0x50:
                        Command = new ResponseMessage(this.PACKET.Payload.Skip(1).ToArray(), true);
                        break;
                }
                return Command;
            }
        }

        public string ToString
        {
            get
            {
                // Decodes the whole payload as UTF-8, type byte included.
                return System.Text.Encoding.UTF8.GetString(this.PACKET.Payload);
            }
        }
        /// <summary>
        /// Wire layout is magic, flags, the length as decimal ASCII digits, a 0x00 terminator, then
        /// the body. For example, a 12-byte unencrypted payload with magic 0x81 gives 0x81, flags,
        /// '1', '2', 0x00 and then the 12 bytes.
        /// </summary>
        public byte[] GetBytes()
        {
            var buffer = new List<byte>
                     {
                         this.PACKET.Magic,
                         this.PACKET.Flags
               
                     };

            // Without a payload, only the two header bytes are produced.
            if (this.PACKET.Payload == null)
                return buffer.ToArray();

            // When bit 0x80 is set, the length written is that of the ciphertext. Otherwise it is
            // PACKET.Length, which the PacketData constructor takes from the caller unchecked.
            if ((this.PACKET.Flags & 0x80) > 0)
            {
                var encryptedData = Crypt.DefInstance.Encrypt(this.PACKET.Payload);
                buffer.AddRange(Encoding.UTF8.GetBytes(encryptedData.Length.ToString()));
                buffer.Add(0x00);
                buffer.AddRange(encryptedData);
            }
            else
            {
                buffer.AddRange(Encoding.UTF8.GetBytes(this.PACKET.Length.ToString()));
                buffer.Add(0x00);
                buffer.AddRange(this.PACKET.Payload);
            }
            return buffer.ToArray();
        }
    }
}

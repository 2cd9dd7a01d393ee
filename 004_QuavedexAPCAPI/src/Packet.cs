using System.Collections.Generic;
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI {
  public class Packet {
    #region Properties

    public static int ProtocolNumber;

    public PacketData PACKET;

    #endregion

    #region Constructor

    public Packet(PacketData packet) {
      PACKET = packet;
    }


    /// <summary>
    ///   Constructs a packet for sending a command.
    /// </summary>
    /// <param name="payload">The payload for the command.</param>
    /// <param name="flags">Flags for the command.</param>
    public Packet(byte[] payload, MessageFlags flags) {
      byte[] length = System.BitConverter.GetBytes(payload.Length);

      PacketData packet = new PacketData {
          Magic      = (byte)(128 + ProtocolNumber),
          Flags      = (byte)flags,
          LengthLow  = length[0],
          LengthHigh = length[1],
          Payload    = payload
      };

      PACKET = packet;
    }

    #endregion

    #region Properties

    /// <summary>
    ///   Gets an object that represents the type of message 
    ///   that's within the packet.
    /// </summary>
    public IMessage Message {
      get {
        IMessage message = null;

        if (PACKET.Payload.Length != 0) {
          switch ((MessageType)PACKET.Payload[0]) {
            case MessageType.CommandMessage:
              message = new CommandMessage(PACKET.Payload, 0);
              break;

            case MessageType.ResponseMessage:
              message = new ResponseMessage(PACKET.Payload);
              break;

            case MessageType.NotificationMessage:
              message = new NotificationMessage(PACKET.Payload);
              break;

            case MessageType.StreamMessage:
              message = new StreamMessage(PACKET.Payload);
              break;
          }
        }

        return message;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    ///   Gets the raw bytes of the packet.
    /// </summary>
    public byte[] GetBytes() {
      List<byte> byteStream = new List<byte> {
          PACKET.Magic,
          PACKET.Flags,
          PACKET.LengthHigh,
          PACKET.LengthLow
      };

      if (PACKET.Payload != null)
        byteStream.AddRange(PACKET.Payload);

      return byteStream.ToArray();
    }

    #endregion    
  }
}

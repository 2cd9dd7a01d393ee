/*
 * Message type: the first payload byte of a packet, as Packet.Message reads it (the same values as
 * APCAPI.MESSAGETYPES).
 */
namespace Quavedex.APCAPI
{
  public enum MessageType : byte
  {
    CommandMessage = 0x10,
    ResponseMessage = 0x30,
    NotificationMessage = 0x40,
    StreamMessage = 0x50
  }
}

/*
 * Wraps one notification frame: either an existing NOTIFICATION structure or a raw payload becomes
 * the structure, its PLAIN name is looked up through APCAPI.GetNotificationName, and GetBytes
 * writes the frame back in the layout the payload constructor reads, which Clone relies on to copy
 * the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quavedex.APCAPI.Messages
{
    public class NotificationMessage : MessageBase, IMessage
    {
        public NOTIFICATION Notification;

        public NotificationMessage(NOTIFICATION notification)
        {
            Notification = notification;
            Messagetypes = APCAPI.MESSAGETYPES.NOTIFICATION;
            Notification.PLAIN = APCAPI.GetNotificationName(Notification.NOTIFICATION_ID);
        }

        public NotificationMessage(Byte[] payload)
        {
            Messagetypes = APCAPI.MESSAGETYPES.NOTIFICATION;
            Notification.MESSAGE_TYPE = (byte) Messagetypes;
            // Bytes 1 and 2 hold the ID high byte first; swapping them gives BitConverter
            // little-endian order, so on such a host 0x01,0x02 yields 258. A payload under three
            // bytes throws, and exactly three leaves DATA empty.
            Notification.NOTIFICATION_ID = BitConverter.ToUInt16(new[] { payload[2], payload[1] }, 0);
            Notification.DATA = payload.Skip(3).ToArray();
            Notification.PLAIN = APCAPI.GetNotificationName(Notification.NOTIFICATION_ID);
        }
        public override IMessage Clone()
        {
            return new NotificationMessage(GetBytes());
        }

        public override string Plain()
        {
            if (Notification.PLAIN != null)
            {
                return Notification.PLAIN;
            }
            return null;
        }


        public override byte[] GetData()
        {
            if (Notification.DATA != null)
            {
                return Notification.DATA;
            }
            return new byte[0];
        }

        /// <summary>
        /// Kept only on this object; GetBytes writes no sequence field, so a clone starts at 0.
        /// </summary>
        public ushort SequenceID { set; get; }

        public byte[] GetBytes()
        {
            var retvalue = new List<byte>();
            retvalue.Add(Notification.MESSAGE_TYPE);
            retvalue.AddRange(BitConverter.GetBytes(Notification.NOTIFICATION_ID).Reverse());
            if (Notification.DATA != null) retvalue.AddRange(Notification.DATA);
            return retvalue.ToArray();
        }
        public bool HasMultipleResponse()
        {
            return false;
        }
    }
}

/*
 * Carries notifications, each with a type, source module, code, text and detail, and converts them
 * to and from bytes. The wire form is a type byte, the notification type byte, the module byte,
 * then UTF-8 Code, a zero, Text, a zero and Detail with no final zero. GetBytes writes that form,
 * GetData strips its leading type byte, and the payload constructor parses the stripped form, so
 * Clone passes one into the other.
 */
namespace Quavedex.SLIcAPI.Messages
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    [System.Serializable]
    public struct Notification
    {
        private SLIcAPI.Module _module;
        private string _text;
        private string _detail;
        private string _code;
        /// <summary>
        /// Set only by the payload constructor.
        /// </summary>
        public byte MessageType;
        public NotificationType NotificationType;

        public SLIcAPI.Module Module
        {
            get { return _module; }
            set { _module = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
    }

    [System.Serializable]
    public class NotificationMessage : MessageBase, IMessage

    {
        /// <summary>
        /// A struct value, so the message holds its own copy of whatever Notification it was given.
        /// </summary>
        public Notification Notification;

        public NotificationMessage(Notification notification)
        {
            Notification = notification;
            Messagetypes = Messagetypes.Notification;
        }

        /// <summary>
        /// Expects at least two bytes: payload[0] is the notification type and payload[1] the
        /// module, both cast without validation. Example: after those two bytes, "E1\0Hi\0" splits
        /// into code "E1", text "Hi" and an empty detail.
        /// </summary>
        public NotificationMessage(byte[] payload)
        {
            Messagetypes = Messagetypes.Notification;
            Notification.MessageType = (byte)Messagetypes;
            Notification.NotificationType = (NotificationType)payload[0];
            Notification.Module = (SLIcAPI.Module)payload[1];
            var splitPayload = Encoding.UTF8.GetString(payload.Skip(2).ToArray()).Split('\0');
            Notification.Code = splitPayload[0];
            if (splitPayload.Length > 1)
            {
                Notification.Text = splitPayload[1];
            }
            if (splitPayload.Length > 2)
            {
                Notification.Detail = splitPayload[2];
            }
        }

        public override IMessage Clone()
        {
            // A null Code, Text or Detail comes back as an empty string, because GetBytes encodes
            // null as empty and always writes both zero separators.
            return new NotificationMessage(GetData());
        }
        public override byte[] GetData()
        {
            return GetBytes().Skip(1).ToArray();
        }

        public byte[] GetBytes()
        {
            var rtBuffer = new List<byte>
            {
                (byte) Messagetypes.Notification, //0x40 Messagetype
                (byte) Notification.NotificationType,
                (byte) Notification.Module
            };
            var cmdNameTemp = Encoding.UTF8.GetBytes(Notification.Code ?? string.Empty);
            rtBuffer.AddRange(cmdNameTemp);

            rtBuffer.Add(0); // Terminating 0 for string

            cmdNameTemp = Encoding.UTF8.GetBytes(Notification.Text ?? string.Empty);
            rtBuffer.AddRange(cmdNameTemp);

            rtBuffer.Add(0); // Terminating 0 for string

            cmdNameTemp = Encoding.UTF8.GetBytes(Notification.Detail ?? string.Empty);
            rtBuffer.AddRange(cmdNameTemp);

            return rtBuffer.ToArray();
        }

        public ErrorInfo Error { get; set; }
        public void Log()
        {
            Logger.WriteLine(Messagetype + " " + Notification.NotificationType + " " + Notification.Text + " " + Notification.Detail, Logger.LogType.Info);
        }


        public string GetXML(bool useEncryption)
        {
            return Shared.XMLSerialize(Notification, useEncryption);
        }

        public string GetJSON()
        {
            return Shared.Serialize(Notification);
        }

        /// <summary>
        /// Code defaults to an empty string when not given.
        /// </summary>
        public static NotificationMessage Create(NotificationType notificationType, string text, string detail, SLIcAPI.Module module, string code = "")
        {
            return new NotificationMessage(new Notification { NotificationType = notificationType, Text = text, Detail = detail, Module = module, Code = code });
        }
    }
}

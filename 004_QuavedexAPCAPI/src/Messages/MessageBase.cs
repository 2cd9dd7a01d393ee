using System;
using System.Text;
using static Quavedex.APCAPI.Errors;

namespace Quavedex.APCAPI.Messages
{
    public class MessageBase
    {
        public virtual IMessage BaseMessage { set; get; }
        internal APCAPI.MESSAGETYPES Messagetypes;

        public MessageBase()
        {
            Created = DateTime.Now;
        }

        public APCAPI.MESSAGETYPES Messagetype
        {
            get { return Messagetypes; }
        }

        public virtual string PlainText
        {
            get
            {
                var retvalue = Encoding.UTF8.GetString(GetData());
                if (retvalue.StartsWith("\0", StringComparison.Ordinal))
                {
                    retvalue = retvalue.Substring(1);
                }
                if (retvalue.EndsWith("\0", StringComparison.Ordinal))
                {
                    retvalue = retvalue.Substring(0,retvalue.Length-1);
                }
                return retvalue;
            }
        }
        /// <summary>
        /// Error
        /// </summary>
        public virtual ACPError Error { get; set; }
        /// <summary>
        /// Creation time of the message
        /// </summary>
        public virtual DateTime Created { get; set; }
        /// <summary>
        /// Plain text of the message
        /// </summary>
        public string ToString
        {
            get { return PlainText; }
        }

        public virtual string Plain()
        {
            return "";
        }
        /// <summary>
        /// Clone a message
        /// </summary>
        /// <returns></returns>
        public virtual IMessage Clone()
        {
            return null;
        }
        /// <summary>
        /// Get the data in bytes.
        /// </summary>
        /// <returns></returns>
        public virtual  byte[] GetData()
        {
            return new byte[0];
        }
        /// <summary>
        /// Check whether the message has a stream. If not return true.
        /// </summary>
        /// <returns></returns>
        public virtual bool ProcessMessage()
        {
            return true;
        }
    }

}

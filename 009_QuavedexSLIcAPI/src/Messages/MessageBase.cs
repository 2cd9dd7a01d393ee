using System;
using System.Text;

namespace Quavedex.SLIcAPI.Messages
{
    /// <summary>
    /// Base class for a message
    /// </summary>
    public class MessageBase
    {
        //Need this because the resposne complicit mode shares the response class code below which needs to set the type
        internal Messagetypes Messagetypes;

        public MessageBase()
        {
            this.Created = DateTime.Now;
        }

        /// <summary>
        /// Get the message type
        /// </summary>
        public Messagetypes Messagetype
        {
            get
            {
                return Messagetypes;
            }
        }
        /// <summary>
        /// Whenever a message causes an underlying message to be created gain access to the original below
        /// </summary>
        public virtual IMessage BaseMessage { get; set; }
        /// <summary>
        /// Gets or sets the message creation date and time
        /// </summary>
        public virtual System.DateTime Created { get; set; }

        /// <summary>
        /// Returns a byte array that can be post processed turning the message into a text based version
        /// </summary>
        public virtual string PlainText
        {
            get
            {
                string r = Encoding.UTF8.GetString(GetData());
                if (r.StartsWith("\0", StringComparison.Ordinal))
                    r = r.Substring(1);
                if (r.EndsWith("\0", StringComparison.Ordinal))
                    r = r.Substring(0, r.Length - 1);
                return r;
            }
        }
        /// <summary>
        /// clones the current message class with a new set of state variables
        /// </summary>
        /// <returns><see cref="IMessage"/> of type returned in the owning message type clone method</returns>
        public virtual IMessage Clone()
        {
            return null;
        }

        /// <summary>
        /// Gets the message body without the messagetype prefix
        /// </summary>
        /// <returns></returns>
        public virtual byte[] GetData()
        {
            return new byte[0];
        }
        /// <summary>
        /// Carries out actions to try and establish whether the message was successfully received, parsed, and so on by interrogating the class itself
        /// </summary>
        /// <returns></returns>
        public virtual bool ProcessMessage()
        {
            return true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;


namespace Quavedex.SLIcAPI.Messages
{
    /// <summary>
    /// A <see cref="IMessage">message</see> type that can be used to inspect and create message responses
    /// </summary>
    public class ResponseMessage : MessageBase, IMessage
    {
        /// <summary>
        /// Initializes a new message object from an existing RESPONSE struct
        /// </summary>
        /// <param name="response"><see cref="RESPONSE">RESPONSE </see>structure in it's entirety</param>
        public ResponseMessage(RESPONSE response)
        {
            Response = response;
            base.Messagetypes = Quavedex.SLIcAPI.Messagetypes.Response;
            if (response.MESSAGE_TYPE == (byte)Quavedex.SLIcAPI.Messagetypes.ErrorResponse)
            {
                base.Messagetypes = Quavedex.SLIcAPI.Messagetypes.ErrorResponse;
                Error = new ResponseMessage(response.DATA, true).Error;
            }
        }
        /// <summary>
        /// Initializes a new instance of a message of the specified bytes
        /// </summary>
        /// <param name="payload">Raw bytes containing a response/notification except the messagetype prefix</param>
        public ResponseMessage(byte[] payload, bool error = false)
        {
            base.Messagetypes = Quavedex.SLIcAPI.Messagetypes.Response;
            Response.MESSAGE_TYPE = (byte)Quavedex.SLIcAPI.Messagetypes.Response; ;
            var x = Encoding.UTF8.GetString(payload.ToArray()).Split('\0');
            string ck = x[0];
            Enum.TryParse(ck, out Response.RESPONSE_ID);
            if (x.Length > 1)
                Response.DATA = payload.Skip(ck.Length + 1).ToArray();
            if (error && x.Length > 3)
            {
                base.Messagetypes = Quavedex.SLIcAPI.Messagetypes.ErrorResponse;
                Response.MESSAGE_TYPE = (byte)Quavedex.SLIcAPI.Messagetypes.ErrorResponse;
                Error = new Quavedex.SLIcAPI.SLIcAPI.ErrorInfo { Module = (Module)(Enum.Parse(typeof(Module), x[0])), ID = (Error)(Enum.Parse(typeof(Error), x[1])), Text = x[2], Detail = x[3] };
            }
        }

        /// <summary>
        /// Clones the current message resulting in a exact copy except creation date and time
        /// </summary>
        /// <returns>A new IMessage instance containing a copy of current</returns>
        public override IMessage Clone()
        {
            return new ResponseMessage(GetBytes().Skip(1).ToArray(), Error.ID != 0);
        }

        /// <summary>
        /// Gets the payload associated with the message which can contin binary or textual data
        /// </summary>
        /// <returns></returns>
        public override byte[] GetData()
        {
            if (Response.DATA == null)
                return new byte[0];
            return Response.DATA;
        }
        /// <summary>
        /// Gets the RESPONSE structure in it's entirety from this Message object
        /// </summary>
        public Quavedex.SLIcAPI.Messages.RESPONSE Response;

        /// <summary>
        /// Gets the Message portion pertaining to the message ready for transfer down the wire
        /// </summary>

        /// <returns>A byte array of the message</returns>
        public byte[] GetBytes()
        {
            var IOList = new List<byte>();
            if (Error.ID != 0)
            {
                IOList.Add((byte)Quavedex.SLIcAPI.Messagetypes.ErrorResponse);
                IOList.AddRange(Encoding.UTF8.GetBytes(Error.Module.ToString()));
                IOList.Add((byte)0);
                IOList.AddRange(Encoding.UTF8.GetBytes(Error.ID.ToString()));
                IOList.Add((byte)0);
                IOList.AddRange(Encoding.UTF8.GetBytes(Error.Text));
                IOList.Add((byte)0);
                IOList.AddRange(Encoding.UTF8.GetBytes(Error.Detail));
                IOList.Add((byte)0);
            }

            else
            {
                IOList.Add(Response.MESSAGE_TYPE);
                IOList.AddRange(Encoding.UTF8.GetBytes(Response.RESPONSE_ID.ToString()));
                IOList.Add((byte)0);
                if (Response.DATA != null)
                    IOList.AddRange(Response.DATA);
            }
            return IOList.ToArray();
        }
        /// <summary>
        /// If this message is an error type message use this to gain access to meta data about the error
        /// </summary>
        public ErrorInfo Error { get; set; }
        /// <summary>
        /// Writes this message to the log in an abbreviated format
        /// </summary>
        public void Log()
        {
            try
            {
                string p = "";
                if (Response.DATA != null)
                {
                    p = " (" + Response.DATA.Length.ToString() + " bytes)";
                }
                Logger.WriteLine(Messagetype.ToString() + " " + Response.RESPONSE_ID.ToString() + p, Logger.LogType.Info);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Gets this task in xml format
        /// </summary>
        /// <returns>A well formed xml document out of the underlying RESPONSE struct as a string</returns>
        public string GetXML(bool useEncryption)
        {
            return Shared.XMLSerialize(Response, useEncryption);
        }
        /// <summary>
        /// Gets the <see cref="Response"/> property as a JSON encoded string
        /// </summary>
        /// <returns>A string containing the JSON representation of the response structure</returns>
        public string GetJSON()
        {
            return Quavedex.SLIcAPI.Shared.Serialize(Response);
        }




    }
}

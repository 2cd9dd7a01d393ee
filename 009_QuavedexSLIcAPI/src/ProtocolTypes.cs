using System;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Net.Security;
using Newtonsoft.Json;
using Quavedex.SLIcAPI.Messages;
using Quavedex.SLIcAPI;
using Quavedex.SLIcAPI.Variables;
using System.Runtime.CompilerServices;

namespace Quavedex.SLIcAPI
{
    /// <summary>
    /// Bit masks used in the <see cref="PacketData.Flags">Flags</see> byte
    /// </summary>
    [Flags]
    public enum MessageFlags
    {
        None = 0x0, //No Flags, just a regular message
        /// <summary>
        /// The message contains a Checksum in the packet and must be calculated
        /// </summary>
        Checksummed = 0x01,
        /// <summary>
        /// This message requests no response on the wire
        /// </summary>
        Notification = 0x02,
        /// <summary>
        /// This message is a response and contains no commands
        /// </summary>
        Response = 0x04,
        /// <summary>
        /// A Compression bit for future use
        /// </summary>
        Compressed = 0x08,
        Reserved5 = 0x10,
        /// <summary>
        /// A flow control markup bit that instructs the interpreter that the next two bytes are escaped versions of the current and next three bytes respectively
        /// </summary>
        FlowControlEscape = 0x20,
        Reserved7 = 0x40,
        /// <summary>
        /// Instructs the SLIcAPI module to pass the payload data to the safemessage class and execute the containing command
        /// </summary>
        RijndaelEncrypted = 0x80,
    }
    /// <summary>
    /// The message stream which are prefixed to the data portion of a message
    /// </summary>
    public enum Messagetypes
    {
        /// <summary>
        /// Indicates not type set as in error
        /// </summary>
        NotDefined,
        /// <summary>
        /// A callable command
        /// </summary>
        Command = 0x10,
        /// <summary>
        /// A response to a issued command
        /// </summary>
        Response = 0x30,
        /// <summary>
        /// An asynchronously issued message which you can parse using the commandID
        /// </summary>
        Notification = 0x40,
        /// <summary>
        /// An error response indicating this message failed in some way
        /// </summary>
        ErrorResponse = 0x50,
    }

    #region "Serialization"
    /// <summary>
    /// Catch all message struct used to store what is passed to a responsemessage this is intended to hold something as general as a error message as well as something more specific as a response
    /// </summary>
    public struct PacketData
    {
        /// <summary>
        /// A byte that indicates what special processing should occur for the message
        /// </summary>
        public byte Flags;
        /// <summary>
        /// The magic byte indicating the message type, set after the overall message has been interpreted
        /// </summary>
        public byte Magic;
        /// <summary>
        /// A int value which indicates the length of the Payload array, calculated after the message has been interpreted
        /// </summary>
        public int Length;
        /// <summary>
        /// The message data itself
        /// </summary>
        public byte[] Payload;
    }
    #endregion "Serialization"
    #region "Command Line"
    /// <summary>
    /// An enum to marshal a command line argument
    /// </summary>
    public enum PrinterCommSettingsEnum
    {
        RS232 = 0,
        Ethernet = 1,
        USB = 2,
    }
    /// <summary>
    /// An enum to marshal the baud rate of a command line argument
    /// </summary>
    public enum PrinterBaudRateEnum
    {
        _9600 = 9600,
        _19200 = 19200,
        _38400 = 38400,
        _57600 = 57600,
        _115200 = 115200
    }
    #endregion "Command Line"
}

namespace Quavedex.SLIcAPI.Messages
{
    #region "Serialization"
    /// <summary>
    /// A structure used to hold a command before being serialized as a message to send out
    /// </summary>
    public struct COMMAND
    {
        // MESG command
        /// <summary>
        /// The <see cref="Commands.CommandID"/> of the command to process
        /// </summary>
        public Quavedex.SLIcAPI.Commands.CommandID COMMAND_ID;
        /// <summary>
        /// A separator byte that is always zero and is permitted for, but not limited to, reading cookies!
        /// </summary>
        public byte Filler;
        /// <summary>
        /// A byte array of command specific data which can use defined structs if needed if the data is fixed and not variable. <see cref="Quavedex.SLIcAPI.Commands">SLIcAPI.Commands</see> and <see cref="Quavedex.SLIcAPI.Variables"/> contain specialized structs to use!
        /// </summary>
        public byte[] DATA;
        /// <summary>
        /// Not to be set by the caller this is read-only from the perspective of non SLIcAPI code!
        /// </summary>
        public byte MESSAGE_TYPE;
    }
    /// <summary>
    /// A class that represents a Asynchronous message response, a logger and a command response
    /// </summary>
    public struct RESPONSE
    {
        // MESG response
        /// <summary>
        /// The <see cref="Commands.CommandID"/> of the associated responses indicating the command the response is associated with or result in the case of an error response
        /// </summary>
        public Quavedex.SLIcAPI.Commands.CommandID RESPONSE_ID;
        /// <summary>
        /// An optional data portion of any sort applicable to the response most are textual however variable 600 returns bit mask info on buttons and beeps are here
        /// </summary>
        public byte[] DATA;
        /// <summary>
        /// Not be set by the client this is read-only from the perspective of non-SLIcAPI code
        /// </summary>
        public byte MESSAGE_TYPE;
    }
    #endregion "Serialization"
    #region "Interfaces"
    //This is the interface every message type must implement
    public interface IMessage
    {
        /// <summary>
        /// Gets what type of message this actually is, there are many types!
        /// </summary>
        Messagetypes Messagetype { get; }
        /// <summary>
        /// Return the textual representation of this task, just the data just as text!
        /// </summary>
        /// <returns>The textual portion of the message as text</returns>
        string PlainText { get; }
        /// <summary>
        /// Whenever a message causes an underlying message to be created gain access to the original below
        /// </summary>
        IMessage BaseMessage { get; set; }
        /// <summary>
        /// Gain access to any underlying error information just set by the server or system
        /// </summary>
        Quavedex.SLIcAPI.SLIcAPI.ErrorInfo Error { get; set; }
        /// <summary>
        /// Gets the message creation date and time
        /// </summary>
        System.DateTime Created { get; }
        /// <summary>
        /// Carries out actions to try and establish whether the message was successfully received, parsed, and so on by interrogating the class itself
        /// </summary>
        /// <returns><b>true</b> if the message is successfully parsed or false otherwise</returns>
        bool ProcessMessage();
        /// <summary>
        /// Returns a byte array of the message packaged for transfer down the wire as per the messagetype
        /// </summary>
        /// <returns>A packaged message ready for wire transfer</returns>
        byte[] GetBytes();
        /// <summary>
        /// Gets this message as an XML document
        /// </summary>
        /// <returns>A string that is a well formed xml document as per the <see cref="Quavedex.SLIcAPI.SLIcAPIXML.xsd">schema</see></returns>
        string GetXML(bool useEncryption);
        /// <summary>
        /// Gets this message in file in JSON format
        /// </summary>
        /// <returns>One line JSON structure of this message containing the full structure items to recreate this class</returns>
        string GetJSON();
        /// <summary>
        /// Gets the message body without the messagetype prefix
        /// </summary>
        /// <returns></returns>
        byte[] GetData();
        /// <summary>
        /// clones the current message class with a new set of state variables
        /// </summary>
        /// <returns><see cref="IMessage"/> of type returned in the owning message type clone method</returns>
        IMessage Clone();
        /// <summary>
        /// Writes a log entry of this message
        /// </summary>
        void Log();

    }
    #endregion "Interfaces"
}

namespace Quavedex.SLIcAPI.Variables
{
    #region "Interfaces"
    /// <summary>
    /// A rig variable interface used to set optional parameters for any messages across wire or modality
    /// </summary>
    public interface IVariable
    {
        /// <summary>
        /// Gets back the created command
        /// </summary>
        IMessage Message { get; }
        /// <summary>
        /// Gets or sets the <see cref="VariableInfo"/> object containing information about the variable or error set when sending.
        /// </summary>

        VariableInfo VariableInfo { get; set; }
    }
    #endregion "Interfaces"
}

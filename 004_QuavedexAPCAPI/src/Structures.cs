using System;
using Quavedex.APCAPI.Connection;
using Quavedex.APCAPI.Variables;
using System.IO;
using Quavedex.APCAPI;
using static Quavedex.APCAPI.APCAPI;

namespace Quavedex.APCAPI
{
	#region PrinterCommSettings

	/// <summary>
	/// Type of serial communications to connect to the printer...
	/// </summary>
	public enum PrinterCommSettingsEnum
	{
		/// <summary>
		/// Indicates that the communication should take place using a serial RS232 connection
		/// </summary>
		RS232,

		/// <summary>
		/// Indicates that the communication should take place using network TCP connections
		/// </summary>
		Ethernet,

		/// <summary>
		/// Use USB for communication
		/// </summary>
		USB
	}

	#endregion

	#region Printer Baud Rate

	/// <summary>
	/// Enumeration for possible printer Baud Rate
	/// </summary>
	public enum PrinterBaudRateEnum
	{
		_9600 = 9600,
		_19200 = 19200,
		_38400 = 38400,
		_57600 = 57600,
		_115200 = 115200
	}

	#endregion

	#region PacketData

	/// <summary>
	/// raw packet as transferred over the connection...
	/// </summary>
	public struct PacketData
	{
		/// <summary>
		/// message flags of the packet
		/// </summary>
		public byte Flags;

		/// <summary>
		/// high byte of the payload length
		/// </summary>
		public byte LengthHigh;

		/// <summary>
		/// low byte of the payload length
		/// </summary>
		public byte LengthLow;

		/// <summary>
		/// magic byte of the packet
		/// </summary>
		public byte Magic;

		/// <summary>
		/// Payload
		/// </summary>
		public byte[] Payload;
	}

	#endregion
}

namespace Quavedex.APCAPI.Variables
{
	/// <summary>
	/// variable interface
	/// </summary>
	public interface IVariable
	{
		/// <summary>
		/// the message associated with the variable
		/// </summary>
		Quavedex.APCAPI.Messages.IMessage Message { get; }

		/// <summary>
		/// the variable information
		/// </summary>
		VARIABLEINFO VariableInfo { get; set; }
	}
}

namespace Quavedex.APCAPI.Messages
{
	#region Message interface

	/// <summary>
	/// message interface
	/// </summary>
	public interface IMessage
	{
		/// <summary>
		/// the type of message...
		/// </summary>
		Quavedex.APCAPI.APCAPI.MESSAGETYPES Messagetype { get; }

		/// <summary>
		/// plain text interpretation
		/// </summary>
		string PlainText { get; }

		/// <summary>
		/// error message...
		/// </summary>
		Quavedex.APCAPI.Errors.ACPError Error { get; set; }

		/// <summary>
		/// the sequenceid...
		/// </summary>
		ushort SequenceID { get; set; }

		/// <summary>
		/// the base message that has bee created
		/// </summary>
		IMessage BaseMessage { get; set; }

		/// <summary>
		/// timestamp when the message has been created (deconstructed on host)
		/// </summary>
		DateTime Created { get; }

		/// <summary>
		/// process a parsed message by type..
		/// </summary>
		bool ProcessMessage();

		/// <summary>
		/// convert to bytes...
		/// </summary>
		/// <returns></returns>
		byte[] GetBytes();

		/// <summary>
		/// get payload...
		/// </summary>
		/// <returns></returns>
		byte[] GetData();

		/// <summary>
		/// first read...
		/// </summary>
		/// <returns></returns>
		string Plain();


		/// <summary>
		/// command messages might have multiple responses
		/// </summary>
		bool HasMultipleResponse();

		/// <summary>
		/// clone the message....
		/// </summary>
		IMessage Clone();
	}
	#endregion Message interface

	#region Specific messages

	#region COMMAND

	/// <summary>
	/// Command message. Starts at 0x1800 onwards. Unique for each command.
	/// </summary>
	public struct COMMAND
	{
		/// <summary>
		/// type of message.. command
		/// </summary>
		public byte MESSAGE_TYPE;

		/// <summary>
		/// Command ID. Specific to each command.
		/// </summary>
		public ushort COMMAND_ID;

		/// <summary>
		/// Command message. Specific to each command.
		/// </summary>
		public byte[] DATA;

		/// <summary>
		/// Sequence key corresponding response message will contain the same key to correctly
		/// identify the corresponding command message for processing.
		/// </summary>
		public ushort COMMAND_SEQUENCE_ID;

		/// <summary>
		/// a plain text message for testing purposes
		/// </summary>
		public string PLAIN;
	}

	#endregion

	#region RESPOND

	/// <summary>
	///  Response to command. Starts at 0x0100 onwards. Unique for each command.
	/// </summary>
	public struct RESPONSE
	{
		/// <summary>
		/// type of message.. command
		/// </summary>
		public byte MESSAGE_TYPE;

		/// <summary>
		/// Command ID which originally triggered the response. Specific to each command.
		/// </summary>
		public ushort COMMAND_ID;

		/// <summary>
		/// Command sequence ID to idenfify the command which has sent the response...
		/// </summary>
		public ushort COMMAND_SEQUENCE_ID;

		/// <summary>
		/// Response message. Specific to each command. Each response message contains Command Error.
		/// </summary>
		public ushort COMMAND_ERROR;

		///<summary>
		/// Response message. Specific to each command. Each response message contains Command Error.
		///</summary>
		public byte[] DATA;

		/// <summary>
		/// a plain text message for testing purposes
		/// </summary>
		public string PLAIN;
	}

	#endregion

	#region STREAM

	/// <summary>
	/// Stream message. Starts at 0x2000 onwards.
	/// </summary>
	public struct STREAM
	{
		/// <summary>
		/// type of message.. stream
		/// </summary>
		public byte MESSAGE_TYPE;
		/// <summary>
		/// Command ID, Identify the corresponding command type.
		/// </summary>
		public ushort COMMAND_ID;
		/// <summary>
		/// Command sequence ID to idenfify the command which triggered this...
		/// </summary>
		public ushort COMMAND_SEQUENCE_ID;
		/// <summary>
		/// Stream sequence ID, First message in sequence should use 0x8000.
		/// Enables flow control when multiple stream messages are to be sent. This is not related
		/// to command sequence.
		/// </summary>
		public ushort STREAM_SEQUENCE_ID;
		/// <summary>
		/// Stream Length parameter providing information how many bytes will be transferred in whole
		/// transaction or total length of the transferring data.
		/// </summary>
		public uint STREAM_LENGTH;
		/// <summary>
		/// Stream Offset parameter providing information on the current data object offset. Determines
		/// the offset of the stream (payload) data in the whole object.
		/// </summary>
		public uint STREAM_OFFSET;
		/// <summary>
		/// Payload
		/// </summary>
		public byte[] DATA;
	}
	#endregion

	#region NOTIFICATION
	/// <summary>
	/// Notification message. Starts at 0x3000 onwards.
	/// </summary>
	public struct NOTIFICATION
	{
		/// <summary>
		/// type of message...
		/// </summary>
		public byte MESSAGE_TYPE;
		/// <summary>
		/// Notification ID returned by the printer to identify the notification.
		/// </summary>
		public ushort NOTIFICATION_ID;
		/// <summary>
		/// Payload...
		/// </summary>
		public byte[] DATA;
		/// <summary>
		/// plain text
		/// </summary>
		public string PLAIN;
	}

	#endregion
	#endregion
}

namespace Quavedex.APCAPI.Webservice 
{
	/// <summary>
	/// methods available on as a webservice...
	/// </summary>
	[System.ServiceModel.ServiceContract()]
	public interface ICommands
	{
		/// <summary>
		/// notification event...
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="id"></param>
		/// <param name="data"></param>
		/// <param name="previousState"></param>
		[System.ServiceModel.OperationContract(IsOneWay = true)]
		void NOTIFICATION(object sender, NOTIFICATIONID id, byte[] data, PrinterState previousState);

		/// <summary>
		/// Echo, simple test for communication
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		byte[] ECHO(byte[] data);

		/// <summary>
		/// returns the version info of the plattform..
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		string GET_VERSION_INFORMATION( bool packageVersion = false);

		/// <summary>
		/// performs a reset of the device
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool SOFT_REBOOT();

		/// <summary>
		/// receive diagnostic log from specific device...
		/// </summary>
		/// <param name="identifier"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		byte[] RETRIEVE_DIAGNOSTIC_LOG(MCU_IDENTIFIER identifier);


		/// <summary>
		/// returns the device status
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		DEVICE_STATUS GET_DEVICE_STATUS();

		/// <summary>
		/// returns the device status errors
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		PENDING_ERRORS[] GET_PENDING_ERRORS();

		/// <summary>
		/// returns the printInfo for each printhead..
		/// </summary>
		/// <param name="printHeadNumber"></param>
		/// <param name="timeoutMs"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		PRINT_INFO GET_PRINT_INFO(byte printHeadNumber, int timeoutMs);


		/// <summary>
		/// reads the specified value from the device..
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		byte[] DEVICE_INFO_GET(DEVICEINFOKEY key);

		/// <summary>
		/// returns a sorted list of device info items..
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		DEVICEINFOKEY[] DEVICE_INFO_LISTKEYS();
		
		/// <summary>
		/// returns the type for the specified key
		/// </summary>
		/// <param name="deviceinfokey"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		DEVICE_INFO_TYPE DEVICE_INFO_VALUETYPE(DEVICEINFOKEY deviceinfokey);

		/// <summary>
		/// trigger a print
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		PRINTTRIGGER PRINT_TRIGGER();

		/// <summary>
		/// stop the current printing....
		/// </summary>
		/// <param name="unload">unlaod the current printjob...</param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		STOPRESPONSE STOP(bool unload);

		/// <summary>
		/// Command to perform a ribbon mecahnic clear operation.
		/// </summary>
		/// <param name="mm12">Distance to perform ribbon clear (in 12mm increments).</param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract]
		Errors.ACPError RIBBON_CLEAR(UInt16 mm12);


		/// <summary>
		/// reset the pending errors
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool RESET_ERRORS();

		/// <summary>
		/// reset serialization, labelform and label user fields
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool RESET_SERIALIZATION();

		/// <summary>
		/// reset ribbon counter
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool RESET_RIBBON_COUNTER();
		
		/// <summary>
		/// returns the latest error occured...
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		Errors.ACPError GET_LAST_ERROR();

		/// <summary>
		/// label post view
		/// </summary>
		/// <param name="printhead"></param>
		/// <param name="imageformat"></param>
		/// <param name="showOffsets"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		byte[] LABEL_POSTVIEW(byte printhead, IMAGEFORMAT imageformat, bool showOffsets = true);

		/// <summary>
		/// Config set..
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		byte[] CONFIG_SET(CONFIGKEY key, Byte[] value);

		/// <summary>
		/// returns the config
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		byte[] CONFIG_GET(CONFIGKEY key);

		/// <summary>
		/// list config
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		CONFIGKEY[] CONFIG_LISTKEYS();

		/// <summary>
		/// returns the type for the specified key
		/// </summary>
		/// <param name="configkey"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		CONFIG_TYPE CONFIG_VALUETYPE(CONFIGKEY configkey);

		/// <summary>
		/// returns a sorted list of file objects
		/// </summary>
		/// <param name="fileType"></param>
		/// <param name="directory"></param>
		/// <param name="filemode"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		FILEINFO FILE_STORAGE_LIST(string fileType, string directory, FILEMODE filemode);

		/// <summary>
		/// loads 
		/// </summary>
		/// <param name="labelInfo"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		LABELINFO LABEL_LOAD(LABELINFO labelInfo);

		/// <summary>
		///  loads 
		/// </summary>
		/// <param name="labelInfo"></param>
		/// <param name="parser"></param>
		/// <param name="labelContent"></param>
		/// <param name="offset"></param>
		/// <param name="totalLength"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		LABELINFO LABEL_LOAD_VOLATILE(LABELINFO labelInfo, LABELCONTENTTYPE parser, byte[] labelContent, uint offset, uint totalLength);

		/// <summary>
		/// provides a list of all labels on the printer
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract]
		string[] LIST_LABELS();

		[System.ServiceModel.OperationContract()]
		bool LABEL_EXISTS(string labelName);

		[System.ServiceModel.OperationContract()]
		bool FILE_STORAGE_PUT(string fileName, byte[] bytes);

		[System.ServiceModel.OperationContract()]
		bool FILE_STORAGE_DELETE(string file);

		[System.ServiceModel.OperationContract()]
		byte[] FILE_STORAGE_GET(string fileName);


		/// <summary>
		/// returns a sorted list of font objects
		/// </summary>
		/// <param name="fileType"></param>
		/// <param name="directory"></param>
		/// <param name="filemode"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		FILEINFO FONT_STORAGE_LIST(string fileType, string directory, FILEMODE filemode);

		/// <summary>
		/// loads 
		/// </summary>
		/// <param name="fontInfo"></param>
		/// <param name="fontContent"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		FONTINFO FONT_LOAD(FONTINFO fontInfo, byte[] fontContent);

		/// <summary>
		/// loads 
		/// </summary>
		/// <param name="fontname"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		Quavedex.APCAPI.Errors.ACPError FONT_LOAD_VOLATILE(string fontname);

		/// <summary>
		/// provides a list of all fonts on the printer
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract]
		string[] LIST_FONTS();

		[System.ServiceModel.OperationContract()]
		bool FONT_EXISTS(string fontName);

		[System.ServiceModel.OperationContract()]
		bool FONT_STORAGE_PUT(string fontName, byte[] bytes);

		[System.ServiceModel.OperationContract()]
		bool FONT_STORAGE_DELETE(string file);

		[System.ServiceModel.OperationContract()]
		byte[] FONT_STORAGE_GET(string fontName);

		/// <summary>
		/// sets a variable and raises calculation again...
		/// </summary>
		/// <param name="variableinfo"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		Errors.ACPError VARIABLE_SET(VARIABLEINFO variableinfo);

		/// <summary>
		/// variable get
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract]
		Quavedex.APCAPI.Variables.IVariable VARIABLE_GET(string key);

		/// <summary>
		/// list variable keys
		/// </summary>
		/// <param name="mode"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract]
		string[] VARIABLE_LISTKEYS(VARIABLELISTMODE mode);

		/// <summary>
		/// deletes a variable from the printer
		/// </summary>
		/// <param name="labelname"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool VARIABLE_DELETE(string labelname);

		/// <summary>
		/// sets the print version info.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool SET_VERSION_INFORMATION(string key);

		/// <summary>
		/// requests all notifications from the printer..
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		Methods.NotificationsList NOTIFICATIONS_LIST();

		/// <summary>
		/// raises a notification on the printer...
		/// </summary>
		/// <param name="notification"></param>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool RAISE_NOTIFICATION(NOTIFICATION_TYPE notification);

		/// <summary>
		/// resets the current notification list..
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		bool RESET_NOTIFICATIONS_LIST();

		/// <summary>
		/// anyone interested in the heap...
		/// </summary>
		/// <returns></returns>
		[System.ServiceModel.OperationContract()]
		UInt32 GET_FREE_MEMORY();

	}
}

/*
 * Emulates a printer on the server side. CollectOutputMessages takes each received packet and
 * remembers its socket and packet. GetReturnMessage then matches the command ID against a long
 * chain of handlers, and each handler builds replies that echo the command ID and sequence ID.
 * Replies read and change shared static state: default configuration and device-info tables filled
 * on the first command, printer variables, print counters, an error flag, partial uploads and
 * files under StorageLocation. Setting DeviceStatus immediately sends a notification on the last
 * socket, reusing the last packet's flags, so it only works after a packet has been collected.
 * Multi-byte numbers are mostly written big-endian by reversing BitConverter output on a
 * little-endian host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Quavedex.APCAPI.Messages;

namespace Quavedex.APCAPI.DemoServer
{
	/// <summary>
	/// All state is static, so there is one emulated device shared by every caller of
	/// CollectOutputMessages.
	/// </summary>
	internal static class Responses
	{
		#region Variables
		//The status of the fake device
		public static APCAPI.DEVICE_STATUS DeviceStatus
		{
			get { return _deviceStatus; }
			// The notification is sent before the new value is stored, so a reader of DeviceStatus
			// during the send still sees the old state. An out-of-range value throws before
			// anything is sent or changed.
			set
			{
				// UNINITINALIZED keeps this starting value, so that transition is also announced
				// as NOTIFY_IDLE.
				APCAPI.NOTIFICATIONID notificationID = APCAPI.NOTIFICATIONID.NOTIFY_IDLE;
				switch (value)
				{
					case APCAPI.DEVICE_STATUS.UNINITINALIZED:
						break;
					case APCAPI.DEVICE_STATUS.INITIALIZED:
						notificationID = APCAPI.NOTIFICATIONID.NOTIFY_HELLO;
						break;
					case APCAPI.DEVICE_STATUS.IDLE:
						notificationID = APCAPI.NOTIFICATIONID.NOTIFY_IDLE;
						break;
					case APCAPI.DEVICE_STATUS.READY:
						notificationID = APCAPI.NOTIFICATIONID.NOTIFY_READY;
						break;
					case APCAPI.DEVICE_STATUS.PRINTING:
						notificationID = APCAPI.NOTIFICATIONID.NOTIFY_PRINTED;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
				// Goes out on the last collected socket with the last packet's flags, as
				// SendNotification builds it.
				SendNotification(notificationID, new byte[0]);
				_deviceStatus = value;
			}
		}

		//The status of the device;
		private static APCAPI.DEVICE_STATUS _deviceStatus = APCAPI.DEVICE_STATUS.UNINITINALIZED;

		//The firmwareversion of the fake device
		private static string _firmwareVersion = "MLI-1.0";

		//We remember the messages we received (Max 10)
		public static readonly List<IMessage> MessageLog = new List<IMessage>();

		//Printers variables
		private static readonly Dictionary<string, string> _printerVars = new Dictionary<string, string>();

		//Printers fonts
		private static readonly Dictionary<string, byte[]> _printerFonts = new Dictionary<string, byte[]>();

		//Printers configuration
		private static readonly Dictionary<string, byte[]> _config = new Dictionary<string, byte[]>();

		//Printers configuration types
		private static readonly Dictionary<string, string> _configValueType = new Dictionary<string, string>();

		//Printers device information
		private static readonly Dictionary<string, byte[]> _deviceInfo = new Dictionary<string, byte[]>();

		//Printers device information valuetypes
		private static readonly Dictionary<string, string> _deviceInfoValueType = new Dictionary<string, string>();

		//The name of the label we return
		private static string _labelName = "No Format!";

		//The current fontname
		private static string _fontname = "";

		//Prints performed so far
		private static ushort _printsPerformed = 10;

		//Prints to perform
		private static ushort _printsToPerform;

		//The hashtable holding unfiinished files
		private static readonly Dictionary<string, List<byte>> htFile = new Dictionary<string, List<byte>>();

		//Queued streammessages
		public static readonly Queue<StreamMessage> StreamMessages = new Queue<StreamMessage>();

		//The file storagelocation
		public static string StorageLocation
		{
			get
			{
				// Builds the per-user application-data path plus an APCAPI folder, ending in a
				// backslash, and creates the folder if it is missing. The path is rebuilt and
				// checked on every read. Callers that append another backslash get a doubled
				// separator; Stream Delete appends its name directly.
				string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" +
										 "APCAPI" + @"\";
				if (!Directory.Exists(applicationData))
					Directory.CreateDirectory(applicationData);
				return applicationData;
			}
		}

		/// <summary>
		/// Last stream ID handed out by GetStreamID; it starts at 0, so the first ID issued is 1.
		/// </summary>
		private static byte _currentStreamID;

		/// <summary>
		/// The most recently received packet; its flags are copied onto every outgoing
		/// notification.
		/// </summary>
		private static Packet _packet;
		/// <summary>
		/// Socket of the most recently received packet; notifications are written straight to it,
		/// and nothing is sent while it is null.
		/// </summary>
		private static Socket _socket;

		//The mainloopcnt
		private static uint _mainloopcnt;

		//Did the errors reset
		private static bool _errorReset;
		#endregion

		#region Send a notification
		/// <summary>
		/// Wraps the ID and payload in a notification message, then in a packet carrying the flags
		/// of the last received packet, and writes it to the last socket. NOTIFY_INIT is swallowed
		/// and never sent. Every send is followed by a 5 ms sleep, which also delays the caller,
		/// including a handler that changes DeviceStatus.
		/// </summary>
		public static void SendNotification(APCAPI.NOTIFICATIONID notificationID, byte[] data)
		{
			if (notificationID == APCAPI.NOTIFICATIONID.NOTIFY_INIT)
				return;
			
			var notificationMessage = new NOTIFICATION
			{
				MESSAGE_TYPE = 0x40,
				NOTIFICATION_ID = (ushort)notificationID,
				DATA = data
			};

			var msg = new NotificationMessage(notificationMessage).GetBytes();
			// The flags come from _packet, which CollectOutputMessages sets before any handler
			// runs.
			var packet = new Packet(msg, (MessageFlags)(int)_packet.PACKET.Flags);
			var bytesToSend = packet.GetBytes();
			_socket?.Send(bytesToSend);
			Thread.Sleep(5);
		}
		#endregion

		#region Collect output messages
		/// <summary>
		/// Collects output messages based on the incomming message. 
		/// This method checks the message in the packet and it creates
		///  the correct response message accordingly.
		/// </summary>
		/// <param name="socket">The socket on wich we responded</param>
		/// <param name="packet">The packet we received</param>
		/// <returns></returns>
		public static List<IMessage> CollectOutputMessages(Socket socket, Packet packet)
		{
			//Remember the packet for ouselves
			_packet = packet;
			// Stored before dispatch so that status changes made inside handlers can send their
			// notifications to this same socket.
			_socket = socket;
			IMessage message = packet.Message;
			// The lock is taken on the incoming message object, not on MessageLog, so it only
			// serialises callers holding that same message. The trim inside removes a single
			// entry, and only when more than 10 are held, before the new replies are added. With
			// one reply per command the log therefore settles at 11 entries, and a multi-part
			// Stream Read reply can push it higher.
			lock (message)
			{
				//Remember max 10 commands and responses to our fake device
				if (MessageLog.Count > 10)
					MessageLog.RemoveAt(0);
				// Null comes back for anything that is not a handled command; in that case nothing
				// is logged and null is returned to the caller.
				List<IMessage> messages = GetReturnMessage(message);
				if (messages != null)
				{
					// The log records the replies produced, not the incoming commands.
					foreach (IMessage msg in messages)
						MessageLog.Add(msg);
					return messages;
				}
			}
			return null;
		}
		#endregion

		#region GetReturnMessage
		/// <summary>
		/// Runs the three default initialisers on every call; each returns at once after its first
		/// fill. The command ID is then tested against each handler in turn, and the first match
		/// builds the replies and returns. A message that is not a CommandMessage, or a command
		/// with no matching handler, yields null. Stream Erase and Stream Read can also pass on to
		/// later checks when their condition is not met.
		/// </summary>
		private static List<IMessage> GetReturnMessage(IMessage message)
		{
			// On the first command only, InitializeDefaultConfig sends status notifications before
			// this command's reply even exists.
			InitializeDefaultConfig();
			InitializeDefaultValueTypes();
			InitializeDefaultDeviceInfoValueTypes();

			var retValue = new List<IMessage>();
			var commandMessage = message as CommandMessage;

			#region Ping Command
			if (commandMessage != null)
			{
				// Ping echoes the command's data unchanged in the reply.
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_PING)
				{
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = message.GetData()
					};
					// BaseMessage ties each reply to the command it answers.
					retValue.Add(new ResponseMessage(response){BaseMessage = message});
					return retValue;
				}
			#endregion
				#region Get Firmware Version
				// Replies with three zero-terminated ASCII strings: the stored firmware version,
				// the executing assembly's name and that assembly's version. The stored version is
				// MLI-1.0 or whatever Set Firmware Version last stored.
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_FIRMWAREVERSION)
				{
					var retVal = new List<byte>();
					var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
					var assemblyNameVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
					retVal.AddRange(Encoding.ASCII.GetBytes(_firmwareVersion));
					retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
					retVal.AddRange(Encoding.ASCII.GetBytes(assemblyName));
					retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
					retVal.AddRange(Encoding.ASCII.GetBytes(assemblyNameVersion));
					retVal.AddRange(Encoding.ASCII.GetBytes("\0"));

					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = retVal.ToArray()
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Set Firmware Version
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_SET_FIRMWAREVERSION)
				{
					// The whole payload is decoded as UTF-8, so a trailing zero sent by the client
					// stays part of the string and is echoed back by Get Firmware Version ahead of
					// its own separator.
					_firmwareVersion = Encoding.UTF8.GetString(commandMessage.GetData());
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Reset Messagelog
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.RESET_MESSAGELOG)
				{
					// Empties the log and acknowledges with empty data.
					MessageLog.Clear();
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = new byte[0]
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Get Messagelog
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_MESSAGELOG)
				{
					var retVal = new List<byte>();
					// Each entry contributes only its Messagetype name, concatenated without
					// separators and followed by one closing zero. The log is emptied once read,
					// so an immediate second request returns just the zero.
					lock (MessageLog)
					{
						foreach (IMessage msg in MessageLog)
						{
							string msgData = msg.Messagetype.ToString();
							retVal.AddRange(Encoding.ASCII.GetBytes(msgData));
						}
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
						MessageLog.Clear();
					}
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = retVal.ToArray()
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Device Status
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_DEVICE_STATUS)
				{
					// The status enum is sent as a single byte.
					var data = (byte)DeviceStatus;
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = new[] { data }
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Get Error Count
				// Until Error Reset, Error Clear or Error Advance sets _errorReset, the reply
				// lists three canned errors. Each is a three-byte header followed by a
				// zero-terminated title and a zero-terminated text. After that the data is empty,
				// and no code in this class clears the flag again, so the list stays empty for the
				// rest of the run.
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_ERROR_COUNT)
				{
					var retVal = new List<byte>();
					if (!_errorReset)
					{
						retVal.AddRange(new byte[] { 0x03, 0x00, 0x60 });
						retVal.AddRange(Encoding.ASCII.GetBytes("_This is a demo only"));
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
						retVal.AddRange(Encoding.ASCII.GetBytes(
							"localhost (127.0.0.1) is a MLi demo printer to show a:control UI"));
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));

						retVal.AddRange(new byte[] { 0x03, 0x00, 0x62 });
						retVal.AddRange(Encoding.ASCII.GetBytes("_Hardware failure - Demo"));
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
						retVal.AddRange(Encoding.ASCII.GetBytes(
							"The hardware is not installed. You cannot print with this printer"));
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));

						retVal.AddRange(new byte[] { 0x01, 0x00, 0x61 });
						retVal.AddRange(Encoding.ASCII.GetBytes("_Ribbon out"));
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
						retVal.AddRange(Encoding.ASCII.GetBytes("Please insert a new ribbon"));
						retVal.AddRange(Encoding.ASCII.GetBytes("\0"));
					}
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = retVal.ToArray()
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Get Current and scheduled Prints
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_CURRENT_PRINTJOB)
				{
					var retVal = new List<byte>();
					// The counters are sent as two big-endian 16-bit values followed by the
					// zero-terminated label name. With the start values 10 and 0 and no label
					// loaded, the data is 00 0A 00 00, the ASCII of "No Format!", then 00.
					ushort printsPerformed = _printsPerformed;
					ushort printsPerform = _printsToPerform;
					//Write current number of prints
					retVal.AddRange(BitConverter.GetBytes(printsPerformed).Reverse());
					//Write number of prints to perform
					retVal.AddRange(BitConverter.GetBytes(printsPerform).Reverse());
					//Add Label
					retVal.AddRange(Encoding.ASCII.GetBytes(_labelName));
					retVal.AddRange(Encoding.ASCII.GetBytes("\0"));

					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = retVal.ToArray()
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Set Notifications
				if (commandMessage.Command.COMMAND_ID ==
					(ushort) APCAPI.COMMANDENUM.COMMAND_SET_NOTIFICATIONS_DESTINATION)
				{
					// Answers with a notification, not a response. Its ID is the first data byte
					// and its payload is everything from the third byte on, so the second byte is
					// dropped. Example: data 05 00 AA BB gives notification ID 5 with payload AA
					// BB.
					var notificationMessage = new NOTIFICATION
					{
						MESSAGE_TYPE = 0x40,
						NOTIFICATION_ID = message.GetData()[0],
						DATA = message.GetData().Skip(2).ToArray()
					};

					retValue.Add(new NotificationMessage(notificationMessage) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Get DeviceInfo
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_DEVICE_INFO)
				{
					// The key is the text before the first zero. An unknown key is answered with
					// the wrong-parameters code as the data, in host byte order because it is not
					// reversed.
					var deviceInfo = Encoding.ASCII.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					string key = deviceInfo[0];
					var value = _deviceInfo.ContainsKey(key)
						? _deviceInfo[key]
						: BitConverter.GetBytes((ushort)APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS);
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = value
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Query DeviceInfos
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_QUERY_DEVICE_INF)
				{
					string stringValues = "";
					// Each known device-info key is sent followed by a zero, so the list also ends
					// with a zero.
					foreach (var value in APCAPI.DeviceInfokeys)
						stringValues += value + "\0";
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = Encoding.ASCII.GetBytes(stringValues)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Get DeviceInfo valuetypes
				if (commandMessage.Command.COMMAND_ID ==
					(ushort) APCAPI.COMMANDENUM.COMMAND_GET_DEVICE_INFO_VALUETYPE)
				{
					// Looks the key up in _deviceInfoValueType and sends the stored description as
					// UTF-8, or the wrong-parameters code when the key is absent.
					string[] deviceInfo =
						Encoding.ASCII.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					string key = deviceInfo[0];
					var value = _deviceInfoValueType.ContainsKey(key)
						? Encoding.UTF8.GetBytes(_deviceInfoValueType[key])
						: BitConverter.GetBytes((ushort) APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS);
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = value
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Error Reset
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_ERROR_RESET)
				{
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
					};
					// Setting the flag empties every later Get Error Count reply.
					_errorReset = true;
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Clear errors
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_ERROR_CLEAR)
				{
					// Replies with a 16-bit zero (two zero bytes) and, like Error Reset, sets
					// _errorReset.
					var retVal = new List<byte>();
					const ushort errors = 0;
					retVal.AddRange(BitConverter.GetBytes(errors));
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = retVal.ToArray()
					};
					_errorReset = true;
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Error Advance
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_ERROR_ADVANCE)
				{
					// Error Advance sets the same flag and sends an empty acknowledgement.
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
					};
					_errorReset = true;
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Job mode set
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_JOBMODE_SET)
				{
					// Each call counts one more print before replying, then sends both counters
					// big-endian. Example: from 10 performed and 0 to perform, the first call
					// replies 00 0B 00 00 and leaves _printsPerformed at 11. The counter is a
					// ushort, so after 65535 it wraps to 0.
					var retVal = new List<byte>();
					//Increment the prints as if it has been printing..
					_printsPerformed++;
					//Write current number of prints
					retVal.AddRange(BitConverter.GetBytes(_printsPerformed).Reverse());
					//Write number of prints to perform
					retVal.AddRange(BitConverter.GetBytes(_printsToPerform).Reverse());
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = retVal.ToArray()
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Job mode single
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_JOBMODE_SINGLE)
				{
					//Fake a printjob is ready
					DeviceStatus = APCAPI.DEVICE_STATUS.IDLE;
					// The status change above has already sent NOTIFY_IDLE on the socket before
					// this reply is built, so the client sees the notification first. The
					// performed count here is in host byte order, not reversed as in Get Current
					// Print Job.
					var retVal = new List<byte>();
					retVal.AddRange(BitConverter.GetBytes(_printsPerformed));
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						COMMAND_ERROR = 0,
						DATA = retVal.ToArray()
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Resume
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_JOBMODE_RESUME)
				{
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
					};
					// Resume only drops the status to IDLE, which sends NOTIFY_IDLE; the counters
					// stay as they are.
					DeviceStatus = APCAPI.DEVICE_STATUS.IDLE;
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Job mode halt
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_JOBMODE_HALT)
				{
					// Halt sends an empty acknowledgement and changes no state.
					var retVal = new List<byte>();
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Set DeviceConfig
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_SET_DEVICECONFIG)
				{
					// The data is the key, one zero byte, then the raw value; Split drops that
					// zero. Example: ASCII TPH_CONTRAST, 00, 40 stores the single byte 40 under
					// TPH_CONTRAST. With no zero at all the index is -1, so the key comes out
					// empty and is rejected.
					byte[] messageData = commandMessage.GetData();
					int indexOfFirstSplit = GetFirstOccurance(0x00, messageData);
					byte[] myKey;
					byte[] myValue;
					Split(messageData, indexOfFirstSplit, out myKey, out myValue);
					var key = Encoding.ASCII.GetString(myKey);
					ushort result = 0x00;
					// Only keys in the device or format configuration lists are accepted, and a
					// rejected key leaves _config unchanged. The result code, 0 or
					// wrong-parameters, is sent as the reply data in host byte order.
					if (!APCAPI.DeviceConfigurationkeys.Contains(key) && !APCAPI.FormatConfigurationKeys.Contains(key))
						result = (ushort)APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS;
					else
						_config[key] = myValue;

					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = BitConverter.GetBytes(result)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Get DeviceConfig
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_DEVICECONFIG)
				{
					// Returns the stored raw bytes exactly as they were set or defaulted; an
					// unknown key gets the wrong-parameters code in host byte order.
					string[] deviceConfig = Encoding.ASCII.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					string key = deviceConfig[0];
					var value = _config.ContainsKey(key)
						? _config[key]
						: BitConverter.GetBytes((ushort)APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS);
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = value
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Query configs
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_QUERY_CONFIG)
				{
					string stringValues = "";
					// The reply lists the device configuration keys first, then the format keys,
					// each followed by a zero.
					List<string> keyValues = APCAPI.DeviceConfigurationkeys;
					keyValues.AddRange(APCAPI.FormatConfigurationKeys);
					foreach (var value in keyValues)
						stringValues += value + "\0";
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = Encoding.ASCII.GetBytes(stringValues)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Get valuetypes of DeviceConfig
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_GET_CONFIG_VALUETYPE)
				{
					// Sends the description built by InitializeDefaultValueTypes. Keys without a
					// description there were stored with an empty string and so get empty data.
					string[] deviceConfig =
						Encoding.ASCII.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					string key = deviceConfig[0];
					var value = _configValueType.ContainsKey(key)
						? Encoding.UTF8.GetBytes(_configValueType[key])
						: BitConverter.GetBytes((ushort) APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS);
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = value
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Stream write
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_WRITE)
				{
					//Get data
					byte[] messageData = commandMessage.GetData();
					// Only the first zero-separated field, the file name, is taken from this text
					// decoding; the binary header is read from the raw bytes below.
					string[] fileData = Encoding.UTF8.GetString(messageData).Split("\0".ToCharArray()[0]);
					string fileName = fileData[0];
					uint totalLength = 0;
					uint streamOffset = 0;
					byte[] data = new byte[] { };
					// Payload layout: file name, a zero, the total file length as 4 big-endian
					// bytes, the offset of this part as 4 big-endian bytes, one further byte, then
					// the part itself. Example: the name "ab" puts the zero at index 2, the length
					// at 3 to 6, the offset at 7 to 10 and the data from 12 on.
					int zeroCount = 0;
					//Find the zero at the end of the filename and read the bytes after that
					for (byte i = 0; i < messageData.Length; i++)
					{
						//Count the zeros
						if (messageData[i] == 0x00)
						{
							// Only the first zero matters, because the loop stops there; zeros
							// inside the length, offset or data are never counted.
							zeroCount++;
							//after the first zero are our data bytes
							if (zeroCount == 1)
							{
								//The following four bytes are the length (Always 4 Bytes!)
								totalLength =
									BitConverter.ToUInt32(
										new byte[]
										{
											messageData[i + 1], messageData[i + 2],
											messageData[i + 3], messageData[i + 4]
										}.Reverse().ToArray(), 0);
								//the following four bytes are the offset (Always 4 bytes)
								streamOffset =
									BitConverter.ToUInt32(
										new byte[]
										{
											messageData[i + 1 + 4], messageData[i + 2 + 4],
											messageData[i + 3 + 4], messageData[i + 4 + 4]
										}.Reverse().ToArray(), 0);
								//the data follows the prebuild offset
								data = messageData.Skip(i + 10).ToArray();
								break;
							}
						}
					}
					// Parts are gathered per file name across commands. A new name starts a
					// buffer. For a known name, an offset of 0 discards what was gathered, so a
					// restarted upload begins clean. Any other offset is simply appended, so parts
					// must arrive in order.
					if (!htFile.ContainsKey(fileName))
					{
						var listOfBytes = new List<byte>();
						listOfBytes.AddRange(data);
						htFile.Add(fileName, listOfBytes);
					}
					else
					{
						//If the offset is 0 start with clean slate
						if (streamOffset == 0)
							htFile[fileName].Clear();
						var listOfBytes = htFile[fileName];
						listOfBytes.AddRange(data);
						htFile[fileName] = listOfBytes;
					}
					// Writes received/expected bytes to the debug output, for example 4096/10000
					// after the first of three parts.
					Debug.WriteLine(htFile[fileName].ToArray().Length + "/" + totalLength);
					// The file is written only once the gathered bytes reach the announced total;
					// until then each part is acknowledged with error 0. A name that resolves
					// outside the storage folder is dropped with STORAGE_WRITE_FAILED, and any
					// exception while writing also reports that code.
					ushort errorvalue = 0;
					//Only write when completely received
					if (htFile[fileName].ToArray().Length >= totalLength)
					{
						//Try to write the file
						try
						{
							string filePath = StorageLocation + @"\" + fileName;
							if (!IsInsideStorage(filePath))
							{
								htFile.Remove(fileName);
								errorvalue = (ushort)StorageProtocolErrors.STORAGE_WRITE_FAILED;
							}
							else
							{
								// The buffer is removed only after a successful write; if
								// WriteAllBytes throws, the gathered bytes stay under that name.
								File.WriteAllBytes(filePath, htFile[fileName].ToArray());
								htFile.Remove(fileName);
							}
						}
						catch (Exception)
						{
							errorvalue = (ushort)StorageProtocolErrors.STORAGE_WRITE_FAILED;
						}
					}
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						COMMAND_ERROR = errorvalue
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Stream Erase
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_ERASE)
				{
					//Get data
					byte[] messageData = commandMessage.GetData();
					// The file name is the first zero-separated field.
					string[] fileData = Encoding.UTF8.GetString(messageData).Split("\0".ToCharArray()[0]);
					string filename = fileData[0];
					string filePath = StorageLocation + @"\" + filename;
					var retVal = new List<byte>();
					ushort errors = 0;
					// When the path names a directory, no reply is built here and the command goes
					// on to the later checks.
					if (!Directory.Exists(filePath))
					{
						try
						{
							// A file outside the storage folder, or a delete that throws, reports
							// STORAGE_DELETE_FAILED. File.Delete does not throw for a file that
							// does not exist in an existing folder, so that case gets error 0.
							if (IsInsideStorage(filePath))
								File.Delete(filePath);
							else
								errors = (ushort) StorageProtocolErrors.STORAGE_DELETE_FAILED;
						}
						catch (Exception)
						{
							errors = (ushort) StorageProtocolErrors.STORAGE_DELETE_FAILED;
						}
						var response = new RESPONSE
						{
							MESSAGE_TYPE = 0x30,
							COMMAND_ID = commandMessage.Command.COMMAND_ID,
							COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
							DATA = retVal.ToArray(),
							COMMAND_ERROR = errors
						};
						retValue.Add(new ResponseMessage(response) {BaseMessage = message});
						return retValue;
					}
				}
				#endregion
				#region Stream Query
				//Label configurations are the .config files of the same storage
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_QUERY
					|| commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDID.LABEL_CONFIG_LIST)
				{
					//Get data
					byte[] messageData = commandMessage.GetData();
					// The first field is an extension mask, compared without dots and ignoring
					// case; "*" matches every file. Label Config List ignores the mask and always
					// lists .config files.
					string[] fileData = Encoding.UTF8.GetString(messageData).Split("\0".ToCharArray()[0]);
					string retVal = "";

					foreach (string file in Directory.GetFiles(StorageLocation))
					{
						var fileInfo = new FileInfo(file);
						string fileInfoExtension = fileInfo.Extension.ToLower(CultureInfo.InvariantCulture).Replace(".", "");
						string fileMask = fileData[0].ToLower(CultureInfo.InvariantCulture).Replace(".", "");
						if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDID.LABEL_CONFIG_LIST)
							fileMask = "config";
						if (fileInfoExtension == fileMask || fileMask == "*")
						{
							if (retVal.Length > 0)
								retVal += ",";
							// The second field picks the format. An empty field, "\0" or text
							// starting with "f" gives bare names; anything else, or no second
							// field at all, gives an ls-style line. Example: splitting "mli\0"
							// yields ["mli", ""], so a mask sent with one trailing zero lists bare
							// names.
							bool longListing = true;
							if (fileData.Length > 1)
								if (fileData[1] == "" || fileData[1] == "\0" || fileData[1].StartsWith("f"))
								{
									retVal += fileInfo.Name;
									longListing = false;
								}
							if (longListing)
							{
								// The template strings only fix the column widths: size is
								// right-aligned to 14 characters, month to 4, day to 3 and year to
								// 6. A 1234-byte file therefore gives a line of the form
								// -rw-rw-rw-   1 ftp      ftp          1234 Mmm dd  yyyy name.
								DateTime creationTime = File.GetCreationTime(fileInfo.FullName);
								string attribute = "-rw-rw-rw-";
								string linksOwnerGroup = "   1 ftp      ftp";
								string size = "             6";
								string month = " Jan";
								string day = " 22";
								string year = "  2015";
								size = fileInfo.Length.ToString().PadLeft(size.Length, " ".ToCharArray()[0]);
								month = creationTime.ToString("MMM", CultureInfo.InvariantCulture).PadLeft(month.Length, " ".ToCharArray()[0]);
								day = creationTime.ToString("dd", CultureInfo.InvariantCulture).PadLeft(day.Length, " ".ToCharArray()[0]);
								year = creationTime.ToString("yyyy", CultureInfo.InvariantCulture).PadLeft(year.Length, " ".ToCharArray()[0]);
								retVal += attribute + linksOwnerGroup + size + month + day + year + " " + fileInfo.Name;
							}
						}

					}
					// Entries are comma-separated and the whole list ends with one zero; with no
					// matches the data is just that zero.
					retVal += "\0";
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = Encoding.ASCII.GetBytes(retVal)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Stream Delete
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_DEL)
				{
					byte[] messageData = commandMessage.GetData();
					string[] fileData = Encoding.UTF8.GetString(messageData).Split("\0".ToCharArray()[0]);
					// Unlike the other stream commands, the name is the second zero-separated
					// field. It is joined to StorageLocation with no separator added, relying on
					// that path already ending in a backslash.
					string filename = fileData[1];
					byte error = 0;
					string folderPath = StorageLocation + filename;
					// Every file directly inside the named folder is deleted; subfolders and the
					// folder itself stay. A folder outside storage deletes nothing and reports
					// STORAGE_DELETE_FAILED. A file that cannot be deleted sets
					// STORAGE_READ_FAILED and the loop goes on with the rest. The data byte is
					// always 0, so the outcome is only in COMMAND_ERROR.
					var files = IsInsideStorage(folderPath) ? Directory.GetFiles(folderPath) : new string[0];
					ushort errors = IsInsideStorage(folderPath) ? (ushort)0 : (ushort)StorageProtocolErrors.STORAGE_DELETE_FAILED;
					foreach (string file in files)
					{
						try
						{
							File.Delete(file);
						}
						catch (Exception)
						{
							errors = (ushort)StorageProtocolErrors.STORAGE_READ_FAILED;
						}
					}
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						COMMAND_ERROR = errors,
						DATA = new[] { error }
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Stream Read
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_READ)
				{
					byte[] messageData = commandMessage.GetData();
					string[] fileData = Encoding.UTF8.GetString(messageData).Split("\0".ToCharArray()[0]);
					string filename = fileData[0];
					string filePath = StorageLocation + @"\" + filename;
					var retVal = new List<byte>();
					ushort errors = 0;
					// When the file is missing or outside storage, no reply is built here and the
					// command goes on to the later checks.
					if (IsInsideStorage(filePath) && File.Exists(filePath))
					{
						try
						{
							var fileBytes = File.ReadAllBytes(filePath);
							// Splits the file into groups of APCAPI.DefaultPacketSize bytes by
							// integer-dividing each byte index by that size. Each group becomes
							// its own reply, and all replies share the command's sequence ID.
							IEnumerable<IGrouping<int, byte>> chunks = (Enumerable.Range(0, fileBytes.Length)).GroupBy(index => index / APCAPI.DefaultPacketSize, index => fileBytes[index]);
							int originalOffset = 0;
							foreach (IGrouping<int, byte> chunk in chunks)
							{
								var response = new RESPONSE
								{
									MESSAGE_TYPE = 0x30,
									COMMAND_ID = commandMessage.Command.COMMAND_ID,
									COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
									COMMAND_ERROR = errors
								};
								// Each part's data is two zero bytes, the total file length and
								// this part's offset as 4-byte big-endian values, then the part.
								// Example: with a packet size of 1000, a 2500-byte file gives
								// three replies at offsets 0, 1000 and 2000 holding 1000, 1000 and
								// 500 bytes. An empty file gives no groups, so an empty list is
								// returned.
								List<byte> dataBytes = Encoding.ASCII.GetBytes("\0\0").ToList();
								dataBytes.AddRange(BitConverter.GetBytes((uint)fileBytes.Length).Reverse());
								dataBytes.AddRange(BitConverter.GetBytes((uint)originalOffset).Reverse());
								dataBytes.AddRange(chunk.ToArray());
								response.DATA = dataBytes.ToArray();
								retValue.Add(new ResponseMessage(response) { BaseMessage = message });
								originalOffset += chunk.Count();
							}
						}
						catch (Exception)
						{
							errors = (ushort) StorageProtocolErrors.STORAGE_READ_FAILED;
						}
						return retValue;
					}
				}
				#endregion
				#region Stream List
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_LIST)
				{
					byte[] messageData = commandMessage.GetData();
					// Only files with the .mli extension are considered; the first field is not
					// consulted, only the second.
					string[] retNames = Encoding.UTF8.GetString(messageData).Split("\0".ToCharArray()[0]);
					string retVal = "";
					foreach (string file in Directory.GetFiles(StorageLocation))
					{
						var fileInfo = new FileInfo(file);
						if (fileInfo.Extension.ToLower(CultureInfo.InvariantCulture).Replace(".", "") == "mli")
						{
							// A comma goes in before each match after the first, but the name is
							// added only when the second field is empty, "\0" or "f". Otherwise
							// the data holds only the commas and the closing zero.
							if (retVal.Length > 0)
								retVal += ",";
							if (retNames.Length > 1)
								if (retNames[1] == "" || retNames[1] == "\0" || retNames[1] == "f")
									retVal += fileInfo.Name;
						}
					}
					retVal += "\0";
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = Encoding.ASCII.GetBytes(retVal)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Printer Variable Set
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_PRINTER_VARIABLE_SET)
				{
					string[] messageData = Encoding.UTF8.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					//Type byte and name, then the value: kept whole, as Variable Get answers it
					string key = messageData[0].Substring(1);
					// Example: data "TNAME\0abc\0" stores the whole string "TNAME\0abc\0" under
					// NAME. Setting an existing name overwrites it, and the reply is always a
					// 16-bit zero.
					string value = Encoding.UTF8.GetString(commandMessage.GetData());
					ushort errors = 0;

					if (!_printerVars.ContainsKey(key))
						_printerVars.Add(key, value);
					else
						_printerVars[key] = value;
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = BitConverter.GetBytes(errors)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Printer Variable Get
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_PRINTER_VARIABLE_GET)
				{
					// Looks up the first field as sent, without stripping a type byte, and returns
					// the whole stored set payload as UTF-8. Continuing the example, NAME returns
					// TNAME\0abc\0.
					string[] deviceConfig = Encoding.ASCII.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					string key = deviceConfig[0];
					var value = _printerVars.ContainsKey(key)
						? Encoding.UTF8.GetBytes(_printerVars[key])
						: BitConverter.GetBytes((ushort)APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS);
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = value
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Printer Variable Query
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_PRINTER_VARIABLE_QUERY)
				{
					// The first character of each stored value is the type byte, because the value
					// is the full set payload. The example above contributes T, 0, NAME, 0.
					string strings = _printerVars.Aggregate("", (current, kvp) => current + (kvp.Value[0] + "\0" + kvp.Key + "\0"));
					if (strings.Length == 0) //CFW responds with double 0x00 when nothing is defined
						strings = "\0";
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = Encoding.ASCII.GetBytes(strings)
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}

				#endregion
				#region Printer Variable Valuetype
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.COMMAND_PRINTER_VARIABLE_VALUETYPE)
				{
					// Returns the same stored bytes as Printer Variable Get, so the type is the
					// value's first byte.
					string[] messageData = Encoding.ASCII.GetString(commandMessage.GetData()).Split("\0".ToCharArray()[0]);
					string key = messageData[0];
					var value = _printerVars.ContainsKey(key)
						? Encoding.UTF8.GetBytes(_printerVars[key])
						: BitConverter.GetBytes((ushort)APCAPIProtocolErrors.COMMAND_WRONG_PARAMETERS);
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						DATA = value
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Label load
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDID.LABEL_LOAD)
				{
					//Label name, 0, prints to perform (2 bytes); a label sent along follows in parts:
					//parser byte, total length and offset (4 bytes each), the part. Without one the
					//stored label of that name is loaded.
					byte[] messageData = commandMessage.GetData();
					// nameEnd is the index of the first zero. The name must be zero-terminated,
					// since -1 would make GetString throw. The print count is read big-endian from
					// the two bytes after the zero, so those bytes must be present too.
					int nameEnd = GetFirstOccurance(0x00, messageData);
					string labelName = Encoding.UTF8.GetString(messageData, 0, nameEnd);
					string filePath = StorageLocation + @"\" + labelName;
					ushort errors = 0;
					bool lastPart = true;
					// Anything beyond name, zero and count means a label part is attached, and the
					// part's offset plus its length decides whether it completes the label.
					// Example: name "A" (nameEnd 1), total 100, offset 60 and 53 payload bytes
					// give a part length of 53 - 13 = 40. Since 60 + 40 = 100 reaches the total,
					// this is the last part.
					if (messageData.Length > nameEnd + 3)
					{
						uint total = BitConverter.ToUInt32(messageData.Skip(nameEnd + 4).Take(4).Reverse().ToArray(), 0);
						uint offset = BitConverter.ToUInt32(messageData.Skip(nameEnd + 8).Take(4).Reverse().ToArray(), 0);
						lastPart = offset + messageData.Length - (nameEnd + 12) >= total;
					}
					else if (!IsInsideStorage(filePath) || !File.Exists(filePath))
						errors = (ushort)StorageProtocolErrors.STORAGE_READ_FAILED;
					//The loaded label is ready to print; its count starts again
					if (lastPart && errors == 0)
					{
						// Earlier parts only get an acknowledgement. The label becomes current,
						// the counters restart and the status moves to READY (sending
						// NOTIFY_READY) only on the last part, or when a stored file of that name
						// is found. Example: count bytes 00 05 set five prints to perform.
						_labelName = labelName;
						_printsToPerform = (ushort)(messageData[nameEnd + 1] << 8 | messageData[nameEnd + 2]);
						_printsPerformed = 0;
						DeviceStatus = APCAPI.DEVICE_STATUS.READY;
					}
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
						COMMAND_ERROR = errors
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Reset serialization
				if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDID.RESET_SERIALIZATION)
				{
					// Acknowledged with no data and no state change; the test commands below reply
					// the same way.
					var response = new RESPONSE
					{
						MESSAGE_TYPE = 0x30,
						COMMAND_ID = commandMessage.Command.COMMAND_ID,
						COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
					};
					retValue.Add(new ResponseMessage(response) { BaseMessage = message });
					return retValue;
				}
				#endregion
				#region Voltage Test
			if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.VOLTAGE_TEST)
            {
                var response = new RESPONSE
                {
                    MESSAGE_TYPE = 0x30,
                    COMMAND_ID = commandMessage.Command.COMMAND_ID,
                    COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
                };
                retValue.Add(new ResponseMessage(response) { BaseMessage = message });
                return retValue;
            }

			#endregion
			#region Resistance test
			if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.RESISTANCE_TEST)
            {
                var response = new RESPONSE
                {
                    MESSAGE_TYPE = 0x30,
                    COMMAND_ID = commandMessage.Command.COMMAND_ID,
                    COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
                };
                retValue.Add(new ResponseMessage(response) { BaseMessage = message });
                return retValue;
            }

			#endregion
			#region STAGGERED_HEAD_ACTIVATION
			if (commandMessage.Command.COMMAND_ID == (ushort)APCAPI.COMMANDENUM.STAGGERED_HEAD_ACTIVATION)
            {
                var data = commandMessage.Command.DATA;
                var response = new RESPONSE
                {
                    MESSAGE_TYPE = 0x30,
                    COMMAND_ID = commandMessage.Command.COMMAND_ID,
                    COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID
                };
                retValue.Add(new ResponseMessage(response) { BaseMessage = message });
                return retValue;
            }

			#endregion
			}
			#region Some Defaults
			// Reached by a message that is not a command, by a command no handler matches, or by
			// Stream Erase or Stream Read when they build nothing. The null then passes through
			// CollectOutputMessages unchanged and is not logged.
			retValue = null;
			#endregion

			return retValue;
		}
		#endregion

		#region Some helpers
		/// <summary>
		/// Index of the first matching byte, or -1 when it does not occur; callers use it to find
		/// the zero that ends a name.
		/// </summary>
		public static int GetFirstOccurance(byte byteToFind, byte[] byteArray)
		{
			return Array.IndexOf(byteArray, byteToFind);
		}

		//Checks that a path resolves to a location within the storage folder
		private static bool IsInsideStorage(string path)
		{
			// Both paths are made absolute, which resolves segments such as "..". The base gets a
			// trailing separator so that a sibling folder whose name merely starts with the same
			// text fails the prefix test. The comparison ignores case. Example: a name of ..\x
			// resolves to the parent of the storage folder and returns false. Any exception while
			// resolving a path returns false.
			try
			{
				string basePath = Path.GetFullPath(StorageLocation);
				if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
					basePath += Path.DirectorySeparatorChar;
				string fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Splits around the element at index, leaving that element out of both halves. Example:
		/// [1, 0, 2, 3] at index 1 gives [1] and [2, 3]. An index of -1, from a missing separator,
		/// gives an empty first half and the whole array as the second.
		/// </summary>
		public static void Split<T>(T[] array, int index, out T[] first,
			out T[] second)
		{
			first = array.Take(index).ToArray();
			second = array.Skip(index + 1).ToArray();
		}

		/// <summary>
		/// Convert the fileData into stream messages
		/// </summary>
		/// <param name="fileBytes">THe file data</param>
		/// <param name="commandMessage">The commandmessage incomming</param>
		/// <returns>An ID for the information</returns>
		private static int SendAsStreamJunks(byte[] fileBytes, CommandMessage commandMessage)
		{
			// Takes a fresh stream ID, cuts the file into 4096-byte pieces and queues one
			// StreamMessage per piece on StreamMessages, each carrying the full length and its
			// running offset. Example: 10000 bytes become pieces of 4096, 4096 and 1808 at offsets
			// 0, 4096 and 8192, all sharing the one ID that is returned.
			byte streamID = GetStreamID();
			IEnumerable<byte[]> splits = Split(fileBytes, 4096);
			int originalOffset = 0;
			foreach (byte[] split in splits)
			{
				var stream = new STREAM
				{
					DATA = split,
					COMMAND_ID = commandMessage.Command.COMMAND_ID,
					COMMAND_SEQUENCE_ID = commandMessage.Command.COMMAND_SEQUENCE_ID,
					STREAM_SEQUENCE_ID = streamID,
					STREAM_LENGTH = (uint)fileBytes.Length,
					STREAM_OFFSET = (uint)originalOffset
				};

				var streamMessage = new StreamMessage(stream);
				StreamMessages.Enqueue(streamMessage);
				originalOffset += split.Length;
			}
			return streamID;
		}

		/// <summary>
		/// The part count is the length divided by bufferLength, rounded up; 10000 bytes with 4096
		/// gives 2 rounded up to 3. An empty array yields no parts. Parts are produced lazily as
		/// the caller enumerates them.
		/// </summary>
		public static IEnumerable<byte[]> Split(this byte[] value, int bufferLength)
		{
			int countOfArray = value.Length / bufferLength;
			if (value.Length % bufferLength > 0)
				countOfArray++;
			for (int i = 0; i < countOfArray; i++)
			{
				yield return value.Skip(i * bufferLength).Take(bufferLength).ToArray();
			}
		}

		/// <summary>
		/// Counts from 1 up to 0xFE, then wraps. The increment past 0xFE gives 0xFF, which is
		/// replaced by 0, so 0xFF is never returned and the sequence runs 0xFD, 0xFE, 0x00, 0x01.
		/// </summary>
		private static byte GetStreamID()
		{
			_currentStreamID++;
			if (_currentStreamID > 0xFE)
				_currentStreamID = 0x00;
			return _currentStreamID;
		}

		//Create default DeviceInfoValueTypes
		private static void InitializeDefaultDeviceInfoValueTypes()
		{
			//We are already configured
			if (_deviceInfoValueType.Count > 0)
				return;
			//Walk the different config keys
			List<string> keys = APCAPI.DeviceInfokeys;
			foreach (string key in keys)
			{
			}
		}

		//Create default valuetypes
		private static void InitializeDefaultValueTypes()
		{
			//We are already configured
			if (_configValueType.Count > 0)
				return;
			//Walk the different config keys
			List<string> keys = APCAPI.DeviceConfigurationkeys;
			keys.AddRange(APCAPI.FormatConfigurationKeys);
			// Each key gets a zero-separated description holding a unit and a type text; for
			// example IM_FORWARD_HEAD_SPEED gets the unit mm/s and the type uint16[400,75]. Keys
			// matched by no branch are stored with an empty string.
			foreach (string key in keys)
			{
				//Add default bytes
				var value = new List<byte>();
				string stringValue = "";
				if (key == APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED.ToString())
				{
					stringValue = "\0\0\0mm/s\0uint16[400,75]\0";
					value.AddRange(new byte[] { 0xFF });
				}
				else if (key == APCAPI.CONFIGKEY.IM_RETRACT_HEAD_SPEED.ToString())
				{
					stringValue = "\0\0\0mm/s\0uint16[400,75]\0";
					value.AddRange(new byte[] { 0xFF });
				}
				else if (key == APCAPI.CONFIGKEY.TPH_CONTRAST.ToString())
				{
					stringValue = "\0\0\0%\0uint8[100]\0";
					value.AddRange(new byte[] { 0x32 });
				}
				else if (key == APCAPI.CONFIGKEY.TPH_RESISTANCE.ToString())
				{
					stringValue = "\0\0\0Ω\0VECTOR<uint16[1455,1075]>\0";
					for (int i = 0; i < 12; i++)
						value.AddRange(BitConverter.GetBytes((ushort)1265).Reverse());
				}
				else if (key == APCAPI.CONFIGKEY.TPH_USERMASK.ToString())
				{
					stringValue = "\0\0\0\0VECTOR<onoff>\0";
					for (int i = 0; i < 12; i++)
						value.Add(0x01);
				}
				else if (key == APCAPI.CONFIGKEY.TPH_HYSTERESISPARAMETER_A.ToString())
				{
					stringValue = "\0\0" + Encoding.ASCII.GetString(new byte[] { (byte)0x01 }) + "\0uint32[4096]\0";
					value.AddRange(BitConverter.GetBytes(uint.Parse("0")).Reverse());
				}
				else if (key == APCAPI.CONFIGKEY.TPH_HYSTERESISPARAMETER_B.ToString())
				{
					stringValue = "\0\0" + Encoding.ASCII.GetString(new byte[] { (byte)0x01 }) + "\0uint32[4096]\0";
					value.AddRange(BitConverter.GetBytes(uint.Parse("0")).Reverse());
				}
				else if (key == APCAPI.CONFIGKEY.TPH_HYSTERESISPARAMETER_C.ToString())
				{
					stringValue = "\0\0" + Encoding.ASCII.GetString(new byte[] { (byte)0x01 }) + "\0uint32[4096]\0";
					value.AddRange(BitConverter.GetBytes(uint.Parse("0")).Reverse());
				}
				else if (key == APCAPI.CONFIGKEY.TPH_TEMPERATURE_HIGH.ToString())
				{
					stringValue = "\0\0" + Encoding.ASCII.GetString(new byte[] { (byte)0x01 }) + "\0int16\0";
					value.AddRange(BitConverter.GetBytes(Int16.Parse("52")).Reverse());
				}
				else if (key == APCAPI.CONFIGKEY.TPH_TEMPERATURE_LOW.ToString())
				{
					stringValue = "\0\0" + Encoding.ASCII.GetString(new byte[] { (byte)0x01 }) + "\0int16\0";
					value.AddRange(BitConverter.GetBytes(Int16.Parse("5")).Reverse());
				}
				else if (key == APCAPI.CONFIGKEY.SERVICE_MODE_CONTRAST.ToString())
					stringValue = "\0\0\0%\0uint8[100]\0";
				else if (key == APCAPI.CONFIGKEY.SERVICE_MODE_DELAY.ToString())
					stringValue = "\0\0\0ms\0uint16[1000]\0";
				else if (key == APCAPI.CONFIGKEY.SERVICE_MODE_GAP.ToString() || key == APCAPI.CONFIGKEY.SERVICE_MODE_WIDTH.ToString())
					stringValue = "\0\0\0" + "12/mm\0uint16[1200]\0";
				else if (key == APCAPI.CONFIGKEY.CHECK_BUFFERED_HEAD_MASK.ToString())
					stringValue = "\0\0\0\0VECTOR<onoff>\0";
				else if (key == APCAPI.CONFIGKEY.DATETIME.ToString())
					stringValue = "\0\0\0yyyyMMddHHmmss\0datetime\0";
				else if (key == APCAPI.CONFIGKEY.DATETIME_FORMAT.ToString())
					stringValue = "\0\0\0\0utf8\0";
				else if (key == APCAPI.CONFIGKEY.CHECK_BUFFERED_HEAD.ToString() || key == APCAPI.CONFIGKEY.DATETIME_UTC_MODE.ToString()
					|| key == APCAPI.CONFIGKEY.NETWORK_MAC_MODE.ToString() || key == APCAPI.CONFIGKEY.NETWORK_IP_MODE.ToString())
					stringValue = "\0\0\0\0onoff\0";
				// An existing entry is kept, so a key that appears twice keeps its first
				// description.
				if (!_configValueType.ContainsKey(key))
					_configValueType.Add(key, stringValue);
			}
		}

		//Create default config
		private static void InitializeDefaultConfig()
		{
			//We are already configured
			if (_config.Count > 0)
				return;

			// Runs only while _config is empty, that is on the first command. The three status
			// writes send NOTIFY_IDLE, NOTIFY_HELLO and NOTIFY_IDLE in that order and leave
			// DeviceStatus at IDLE.
			DeviceStatus = APCAPI.DEVICE_STATUS.UNINITINALIZED;
			//Walk the different config keys
			List<string> keys = APCAPI.DeviceConfigurationkeys;
			keys.AddRange(APCAPI.FormatConfigurationKeys);
			// Each key receives its own default; a key that appears in both lists keeps the first
			// value stored.
			foreach (string key in keys)
				InitializeDefaultConfig(key);
			//Walk the different deviceinfo keys
			List<string> deviceInfokeys = APCAPI.DeviceInfokeys;
			// Device-info defaults are filled here as well, so _deviceInfo is ready from the first
			// command on.
			foreach (string key in deviceInfokeys)
				InitializeDefaultDeviceInfo(key);
			DeviceStatus = APCAPI.DEVICE_STATUS.INITIALIZED;
			DeviceStatus = APCAPI.DEVICE_STATUS.IDLE;
		}


		/// <summary>
		/// Builds the default value for one device-info key. Multi-value entries hold 12 big-endian
		/// items. TEMPERATURE is twelve 16-bit 37s (24 bytes), TINRANGE twelve 16-bit 111s and
		/// TPH_UNITS twelve bytes of 1. MAINLOOPCNT is twelve 32-bit numbers taken from
		/// _mainloopcnt, so on the first fill it holds 0 to 11 (48 bytes) and the counter ends at
		/// 12. Unlisted keys get an empty array, and a key already present is left unchanged.
		/// </summary>
		private static void InitializeDefaultDeviceInfo(string deviceDeviceInfoKey)
		{
			var defaultConfig = new byte[] { };
			string defaultString = "";
			if (deviceDeviceInfoKey == APCAPI.DEVICEINFOKEY.TEMPERATURE.ToString())
			{
				var list = new List<byte>();
				for (int i = 0; i < 12; i++)
					list.AddRange(BitConverter.GetBytes((Int16)37).Reverse().ToArray());
				defaultConfig = list.ToArray();
			}
			else if (deviceDeviceInfoKey == APCAPI.DEVICEINFOKEY.MAINLOOPCNT.ToString())
			{
				var list = new List<byte>();
				for (int i = 0; i < 12; i++)
				{
					uint rndMainLoopCnt = _mainloopcnt++;
					list.AddRange(BitConverter.GetBytes(rndMainLoopCnt).Reverse().ToArray());
				}
				defaultConfig = list.ToArray();
			}
			if (deviceDeviceInfoKey == APCAPI.DEVICEINFOKEY.TINRANGE.ToString())
			{
				var list = new List<byte>();
				for (int i = 0; i < 12; i++)
					list.AddRange(BitConverter.GetBytes((ushort)111).Reverse().ToArray());
				defaultConfig = list.ToArray();
			}
			if (deviceDeviceInfoKey == APCAPI.DEVICEINFOKEY.HYSTERESISBEHAVIOR.ToString())
			{
				defaultConfig = new byte[] {0x7B};
			}
			else if (deviceDeviceInfoKey == APCAPI.DEVICEINFOKEY.TPH_UNITS.ToString())
			{
				var list = new List<byte>();
				for (int i = 0; i < 12; i++)
					list.AddRange(new byte[] { 0x01 });
				defaultConfig = list.ToArray();
			}
			if (defaultString != "")
			{
				if (!_deviceInfo.ContainsKey(deviceDeviceInfoKey))
					_deviceInfo.Add(deviceDeviceInfoKey, Encoding.ASCII.GetBytes(defaultString));
			}
			else
			{
				if (!_deviceInfo.ContainsKey(deviceDeviceInfoKey))
					_deviceInfo.Add(deviceDeviceInfoKey, defaultConfig);
			}
		}

		//Create the default config for a key
		private static void InitializeDefaultConfig(string configKey)
		{
			// Builds the default for one configuration key: numbers as big-endian bytes, texts as
			// ASCII, and anything unlisted as an empty array. Example: IM_FORWARD_HEAD_SPEED 150
			// becomes 00 96, and RIBBON_TOTAL_LENGTH 9999 becomes the eight bytes 00 00 00 00 00
			// 00 27 0F.
			var defaultConfig = new byte[] { };
			string defaultString = "";
			if (configKey == APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED.ToString())
			{
				IEnumerable<byte> listOfBytes = BitConverter.GetBytes(UInt16.Parse("150")).Reverse();
				defaultConfig = listOfBytes.ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.IM_RETRACT_HEAD_SPEED.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("250")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_CONTRAST.ToString())
			{
				defaultConfig = new byte[] { 0x32 };
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_RESISTANCE.ToString())
			{
				var list = new List<byte>();
				for (int i = 0; i < 12; i++)
					list.AddRange(BitConverter.GetBytes((ushort)1265).Reverse().ToArray());
				defaultConfig = list.ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_USERMASK.ToString())
			{
				var list = new List<byte>();
				// Twelve entries alternating from 00: 00 01 00 01 and so on, ending in 01.
				for (int i = 0; i < 12; i++)
					list.Add((byte) (i%2 == 1 ? 0x01 : 0x00));
				defaultConfig = list.ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_HYSTERESISPARAMETER_A.ToString())
			{
				var listOfBytes = BitConverter.GetBytes(uint.Parse("0")).Reverse();
				defaultConfig = listOfBytes.ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_HYSTERESISPARAMETER_B.ToString())
			{
				var listOfBytes = BitConverter.GetBytes(uint.Parse("0")).Reverse();
				defaultConfig = listOfBytes.ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_HYSTERESISPARAMETER_C.ToString())
			{
				var listOfBytes = BitConverter.GetBytes(uint.Parse("0")).Reverse();
				defaultConfig = listOfBytes.ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_TEMPERATURE_HIGH.ToString())
			{
				defaultConfig = new byte[] { 0x00, 0x00 };
			}
				
			else if (configKey == APCAPI.CONFIGKEY.TPH_TEMPERATURE_LOW.ToString())
			{
				defaultConfig = new byte[] { 0x00, 0x00 };
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_PRINTTIMEOUT.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DATETIME_UTC.ToString())
			{
				// Local time at the first fill, as a 14-character yyyyMMddHHmmss string; it stays
				// fixed unless Set DeviceConfig replaces it. DATETIME below is built the same way.
				defaultString = DateTime.Now.ToString("yyyyMMddHHmmss");
			}
			else if (configKey == APCAPI.CONFIGKEY.TIMEZONE_OFFSET.ToString())
			{
				defaultString = "+00:00";
			}
			else if (configKey == APCAPI.CONFIGKEY.NETWORK_MAC_ID.ToString())
			{
				defaultConfig = Encoding.ASCII.GetBytes("02AABBCCDDEE");
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_USE.ToString())
			{
				defaultConfig = new byte[] { 0x00 };
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_SPOOL_DISTANCE_FULL.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("1000")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_SPOOL_DISTANCE_PARTIAL.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("1000")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_SPOOL_SPEED_FULL.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("1000")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_SPOOL_SPEED_CLEAR.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("1000")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_SPOOL_SPEED_PARTIAL.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("1000")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_SPOOL_NUM_PARTIALS.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("1")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.RIBBON_TOTAL_LENGTH.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt64.Parse("9999")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.PRINT_LENGTH.ToString())
			{
				defaultConfig = BitConverter.GetBytes(UInt16.Parse("600")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.AUTO_INIT.ToString())
			{
				defaultConfig = new byte[] { 0x01 };
			}
			else if (configKey == APCAPI.CONFIGKEY.AUTO_READY.ToString())
			{
				defaultConfig = new byte[] { 0x00 };
			}
			else if (configKey == APCAPI.CONFIGKEY.AUTO_PRINT.ToString())
			{
				defaultConfig = new byte[] { 0x00 };
			}
			else if (configKey == APCAPI.CONFIGKEY.AUTO_LENGTH.ToString())
			{
				defaultConfig = new byte[] { 0x00 };
			}
			else if (configKey == APCAPI.CONFIGKEY.FORMAT_SPECIFIC_CONFIG.ToString())
			{
				defaultConfig = new byte[] { 0x00 };
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_AUTO_PRINT.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_CARRIAGE_MOVE_PRINT.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_STAGGERED_PRINTHEAD_ACTIVATION.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_EXTERNAL_PRINT_SIGNAL.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_CARRIAGE_MOVE_RETURN.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_RIBBON_SPOOL_PARTIAL.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.DELAY_RIBBON_SPOOL_FULL.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.FORMAT_OFFSET_X.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.FORMAT_OFFSET_Y.ToString())
			{
				defaultConfig =
					BitConverter.GetBytes(UInt16.Parse("0")).Reverse().ToArray();
			}
			else if (configKey == APCAPI.CONFIGKEY.TPH_CURRENT_TEMPERATURE.ToString())
				defaultString = "37";
			else if (configKey == APCAPI.CONFIGKEY.SERVICE_MODE_CONTRAST.ToString())
				defaultConfig = new byte[] { 0x32 };
			else if (configKey == APCAPI.CONFIGKEY.SERVICE_MODE_DELAY.ToString() || configKey == APCAPI.CONFIGKEY.SERVICE_MODE_GAP.ToString()
				|| configKey == APCAPI.CONFIGKEY.SERVICE_MODE_WIDTH.ToString())
				defaultConfig = new byte[] { 0x00, 0x00 };
			else if (configKey == APCAPI.CONFIGKEY.CHECK_BUFFERED_HEAD_MASK.ToString())
				defaultConfig = Enumerable.Repeat((byte)0x01, 12).ToArray();
			else if (configKey == APCAPI.CONFIGKEY.DATETIME.ToString())
				defaultString = DateTime.Now.ToString("yyyyMMddHHmmss");
			else if (configKey == APCAPI.CONFIGKEY.DATETIME_FORMAT.ToString())
				defaultString = "dd.MM.yyyy";
			else if (configKey == APCAPI.CONFIGKEY.CHECK_BUFFERED_HEAD.ToString() || configKey == APCAPI.CONFIGKEY.DATETIME_UTC_MODE.ToString()
				|| configKey == APCAPI.CONFIGKEY.NETWORK_MAC_MODE.ToString() || configKey == APCAPI.CONFIGKEY.NETWORK_IP_MODE.ToString())
				defaultConfig = new byte[] { 0x00 };
			// Text defaults are stored as their ASCII bytes; a key already present keeps its value
			// either way.
			if (defaultString != "")
			{
				if (!_config.ContainsKey(configKey))
					_config.Add(configKey, Encoding.ASCII.GetBytes(defaultString));
			}
			else
			{
				if (!_config.ContainsKey(configKey))
					_config.Add(configKey, defaultConfig);
			}
		}

		//Set bits
		public static void SetBit(ref uint aByte, int pos, bool value)
		{
			// Sets or clears the bit at pos. Example: aByte 5 (0101) with pos 1 and true becomes 7
			// (0111); with pos 0 and false it becomes 4 (0100). C# masks the shift count to its
			// low five bits, so pos 32 acts on bit 0.
			if (value)
				aByte |= (uint)(1 << pos);
			else
				aByte &= (uint)~(1 << pos);
		}

		//Get bits
		public static bool GetBit(uint aByte, int pos)
		{
			// True when bit pos is set: GetBit(6, 1) is true and GetBit(6, 0) is false. The same
			// five-bit masking of the shift count applies.
			return (aByte & (1 << pos)) != 0;
		}
		#endregion
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Quavedex.APCAPI.Messages;
using log4net;

namespace Quavedex.APCAPI {
	public class Commands {
		readonly APCAPI _api;
		internal LabelLoadInfo CurrentApiLabel;
		internal FontLoadInfo CurrentApiFont;
		readonly Dictionary<string, IMessage> _cache = new Dictionary<string, IMessage>();
		private decimal _mainFirmwareVersion;
		public List<IMessage> NOTIFICATIONS_LIST { get; set; } = new List<IMessage>();
		public List<string> ConfigurationKeys = new List<string>();
		public List<string> DeviceInfoKeys = new List<string>();

		public Commands() => _api = new APCAPI(false);
		public Commands(APCAPI api) => _api = api;

		#region Core

		public Errors.ACPError LastError { get; private set; }

		private IMessage Send(CommandMessage command, int timeoutMs = 0, bool awaitingResponse = true) {

			if (!_api.IsConnected) throw new APCException("Message send error: not connected");

			if (_api != null) {
				_api.RaiseLogEvent(Logger.Log(command, Logger.FileLogMode.OUT));
				Exception ex = null;
				IMessage response = null;
				try {
					response = _api.Send(command, timeoutMs, awaitingResponse);
					ex = null;
				}
				catch (Exception e) {
					ex = e;
				}
				if (ex != null) throw ex;

				var commandText = command.Command.PLAIN;
				if (response != null) {
					response.Error = Errors.CheckResponseForError(commandText, response);
					LastError = response.Error;
				}
				return response;
			}
			else
				throw new APCException("command can not be sent: " + command.Messagetype);
		}

		#endregion

		#region Commands
		public void RESET_NOTIFICATIONS_LIST() => NOTIFICATIONS_LIST = new List<IMessage>();

		/// <summary>
		/// ECHO command
		/// </summary>
		/// <param name="data">Data to echo</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 4000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage ECHO(string data, ushort sequenceID = 0x00, int timeoutMs = 4000) => ECHO(Encoding.UTF8.GetBytes(data), sequenceID, timeoutMs);

		/// <summary>
		/// ECHO command
		/// </summary>
		/// <param name="data">Data to echo</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 4000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage ECHO(byte[] data, ushort sequenceID = 0x00, int timeoutMs = 4000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x1,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = data
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// GET_VERSION_INFORMATION command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage GET_VERSION_INFORMATION(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x10,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// SET_VERSION_INFORMATION command
		/// </summary>
		/// <param name="firmwareVersion"></param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage SET_VERSION_INFORMATION(string firmwareVersion, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			_mainFirmwareVersion = 0;
			byte[] data = Encoding.UTF8.GetBytes(firmwareVersion + "\0");
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x11,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = data
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// SOFT_REBOOT command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage SOFT_REBOOT(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			STOP(false);
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xABBA,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs, false);
			return result;
		}

		/// <summary>
		/// RETRIEVE_DIAGNOSTIC_LOG command
		/// </summary>
		/// <param name="identifier"></param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage RETRIEVE_DIAGNOSTIC_LOG(APCAPI.MCU_IDENTIFIER identifier, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x20,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = BitConverter.GetBytes((char) identifier)
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// GET_DEVICE_STATUS command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage GET_DEVICE_STATUS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x30,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// GET_PENDING_ERRORS command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage GET_PENDING_ERRORS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x40,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// GET_PRINT_INFO command
		/// </summary>
		/// <param name="printHeadNumber"></param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage GET_PRINT_INFO(byte printHeadNumber = 0x00, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x50,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = new[] { printHeadNumber }
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// RAISE_NOTIFICATION command
		/// </summary>
		/// <param name="notification">Notification object. Object has to contain valid data.</param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>bool</returns>
		public bool RAISE_NOTIFICATION(NotificationMessage notification, int timeoutMs = 2000) {
			return RAISE_NOTIFICATION((APCAPI.NOTIFICATIONID)notification.Notification.NOTIFICATION_ID, notification.GetData(), notification.SequenceID, timeoutMs);
		}

		public bool RAISE_NOTIFICATION(APCAPI.NOTIFICATIONID notification, byte[] bytes, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes((ushort)notification));
			data.AddRange(bytes);

			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x1000,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = data.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = _api.Send(c, timeoutMs, false);
			return true;
		}

		/// <summary>
		/// Helper method acts like cache for available deviceinfo keys
		/// </summary>
		/// <returns></returns>
		public bool CheckDeviceInfoKey(string key, ushort sequenceID = 0x0, int timeoutMs = 2000) {
			try {
				if (DeviceInfoKeys.Count == 0) DeviceInfoKeys = DEVICE_INFO_LISTKEYS(sequenceID, timeoutMs).PlainText.Split("\0".ToCharArray()[0]).ToList();
				if (DeviceInfoKeys.Contains(key)) return true;
			}
			catch (Exception) {
				//do nothing
			}
			return false;
		}

		/// <summary>
		/// DEVICE_INFO_GET command
		/// </summary>
		/// <param name="key">DeviceInfo key to get</param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage DEVICE_INFO_GET(APCAPI.DEVICEINFOKEY key, ushort sequenceID = 0x00, int timeoutMs = 2000) => DEVICE_INFO_GET(key.ToString(), sequenceID, timeoutMs);

		/// <summary>
		/// DEVICE_INFO_GET command
		/// </summary>
		/// <param name="key">String: DeviceInfo key to get</param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage DEVICE_INFO_GET(string key, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (!CheckDeviceInfoKey(key, 0, 2000)) throw new APCException("Missing key for DEVICE_INFO_GET: " + key);
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x32,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(key + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// DEVICE_INFO_LISTKEYS command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage DEVICE_INFO_LISTKEYS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (_api.UseCaching && _cache.ContainsKey("DEVICE_INFO_LISTKEYS"))
				return _cache["DEVICE_INFO_LISTKEYS"].Clone();
			else {
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x33,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = null
				};
				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				if (_api.UseCaching) _cache.Add("DEVICE_INFO_LISTKEYS", result);
				return result;
			}
		}

		/// <summary>
		/// DEVICE_INFO_VALUETYPE command
		/// </summary>
		/// <param name="key">APCAPI.DEVICEINFOKEY to get</param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage DEVICE_INFO_VALUETYPE(APCAPI.DEVICEINFOKEY key, ushort sequenceID = 0x00, int timeoutMs = 2000) => DEVICE_INFO_VALUETYPE(key.ToString(), sequenceID, timeoutMs);

		/// <summary>
		/// DEVICE_INFO_VALUETYPE command
		/// </summary>
		/// <param name="key">String DeviceInfo key to get</param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage DEVICE_INFO_VALUETYPE(string key, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (_api.UseCaching && _cache.ContainsKey("DEVICE_INFO_VALUETYPE_" + key))
				return _cache["DEVICE_INFO_VALUETYPE_" + key].Clone();
			else {
				if (!CheckDeviceInfoKey(key, 0, 2000)) throw new APCException("Missing key for DEVICE_INFO_VALUETYPE: " + key);
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x34,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = Encoding.ASCII.GetBytes(key + "\0")
				};
				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				if (_api.UseCaching) _cache.Add("DEVICE_INFO_VALUETYPE_" + key, result);
				return result;
			}
		}

		/// <summary>
		/// RESET_ERRORS command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage RESET_ERRORS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x41,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// RIBBON_CLEAR command
		/// </summary>
		/// <param name="mm12"></param>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage RIBBON_CLEAR(ushort mm12, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes(mm12));
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x45,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = data.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// RESET_RIBBON_COUNTER command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage RESET_RIBBON_COUNTER(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x46,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// RESET_SERIALIZATION command
		/// </summary>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage RESET_SERIALIZATION(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x47,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// GET_FREE_MEMORY command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage GET_FREE_MEMORY(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x31,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// PRINT_TRIGGER command
		/// </summary>
		/// <param name="sequenceID"> </param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage PRINT_TRIGGER(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x80,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = null
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// STOP command
		/// </summary>
		/// <param name="unload">if true, unloads all data using this command</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 8000 ms</param>
		/// <returns>IMessage response</returns>
		public IMessage STOP(bool unload = false, ushort sequenceID = 0x00, int timeoutMs = 8000) {
			Messages.COMMAND command;
			if (unload)
				command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x90,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = null
				};
			else
				command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x90,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = new byte[] { 0x01 }
				};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			_cache.Clear();
			return result;
		}

		/// <summary>
		/// LABEL_LOAD
		/// 
		/// selects correct LABEL_LOAD method for *.mli or other label-files
		/// 
		/// </summary>
		/// <param name="labelinfo">LabelInfo Structure</param>
		/// <param name="parser">LABELPARSER to parse contents</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 30000 ms, max: 30000</param>
		public IMessage LABEL_LOAD(APCAPI.LABELINFO labelinfo, APCAPI.LABELCONTENTTYPE parser = APCAPI.LABELCONTENTTYPE.MLI01, ushort sequenceID = 0x00, int timeoutMs = 30000) {
			if (labelinfo.LABEL_NAME.ToUpper().EndsWith(".MLI", StringComparison.Ordinal)) //*.MLI
				return LABEL_LOAD(labelinfo, parser, null, sequenceID, 30000); //only timeout 1x for many packets: 30000ms
			else //other label data e.g.: PRN or ZPL
				return LABEL_LOAD(labelinfo, APCAPI.LABELCONTENTTYPE.RAW, null, sequenceID, timeoutMs); //user defined timeout for many packets: timeout per packet (only timeout 1x in case of a raw labels with one packet)
		}

		/// <summary>
		/// LABEL_LOAD
		/// 
		/// sends LABEL_LOAD command to apc
		/// 
		/// </summary>
		/// <param name="labelinfo">LABELINFO Structure</param>
		/// <param name="parser">LABELPARSER to parse contents</param>
		/// <param name="labelContent">LABELCONTENTTYPE as byte array</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 30000 ms, max: 30000</param>
		public IMessage LABEL_LOAD(APCAPI.LABELINFO labelinfo, APCAPI.LABELCONTENTTYPE parser, byte[] labelContent, ushort sequenceID = 0x00, int timeoutMs = 30000) {
			#region reset label processor/print unit
			try {
				STOP(false, 0, 8000);
				RESET_ERRORS(0, 2000);
				RESET_SERIALIZATION(0, 2000);

				if (CheckConfigKey(APCAPI.CONFIGKEY.AUTO_INIT.ToString(), 0, 2000))
					CONFIG_SET(APCAPI.CONFIGKEY.AUTO_INIT, new byte[] { 0x01 }, 0, 2000);

				if (CheckConfigKey(APCAPI.CONFIGKEY.AUTO_READY.ToString(), 0, 2000))
					CONFIG_SET(APCAPI.CONFIGKEY.AUTO_READY, new byte[] { 0x01 }, 0, 2000);
			}
			catch (Exception) {
				//do nothing
			}
			#endregion

			CurrentApiLabel.Labelinfo = labelinfo;
			CurrentApiLabel.Parser = parser;
			CurrentApiLabel.LabelContent = labelContent;

			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xA0,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var data = new List<byte>();
			Shared.CheckFileNameLenght(labelinfo.LABEL_NAME);
			data.AddRange(Encoding.UTF8.GetBytes(labelinfo.LABEL_NAME + "\0"));
			data.AddRange(BitConverter.GetBytes(labelinfo.PRINTS_TO_PERFORM).Reverse());

			if (labelContent == null) {
				//command only labelname
				command.DATA = data.ToArray();
				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				return result;
			}
			
			//complex command
			data.Add((byte) parser);
			var packets = from index in Enumerable.Range(0, labelContent.Length)
						  group labelContent[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			IMessage response = null;
			var proceededSize = 0;
			foreach (var p in packets) {
				var totalbytes = new List<byte>(data);
				totalbytes.AddRange(BitConverter.GetBytes((uint)labelContent.Length).Reverse());
				totalbytes.AddRange(BitConverter.GetBytes((uint)proceededSize).Reverse());
				totalbytes.AddRange(p);
				command.DATA = totalbytes.ToArray();
				var c = new CommandMessage(command, 0);
				if (proceededSize + p.Count() < labelContent.Length) {
					response = Send(c, 0);
				}
				else {
					response = Send(c, 90000);
				}

				if (response.GetData().Length != 0)
					return response;
				proceededSize += p.ToArray().Length;
			}
			if (response != null) return response;
			return null;
		}

		/// <summary>
		/// LABEL_POSTVIEW
		/// 
		/// gets a post scan image (available after printjob has been finished)
		/// 
		/// </summary>
		/// <param name="printhead">printhead number</param>
		/// <param name="imageFormat">image format</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage LABEL_POSTVIEW(byte printhead = 0x00, byte imageFormat = 0x00, ushort sequenceID = 0x00, int timeoutMs = 12000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x0202,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = new[] { printhead, imageFormat }
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// CONFIG_SET
		/// 
		/// sets a specific config item
		/// 
		/// </summary>
		/// <param name="key">CONFIGKEY</param>
		/// <param name="value">string</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_SET(APCAPI.CONFIGKEY key, string value, ushort sequenceID = 0x00, int timeoutMs = 2000) => 
			CONFIG_SET(key.ToString(), Encoding.UTF8.GetBytes(value), sequenceID, timeoutMs);

		/// <summary>
		/// CONFIG_SET
		/// 
		/// sets a specific config item
		/// 
		/// </summary>
		/// <param name="key">CONFIGKEY</param>
		/// <param name="value">array of bytes</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_SET(APCAPI.CONFIGKEY key, byte[] value, ushort sequenceID = 0x00, int timeoutMs = 2000) =>
			CONFIG_SET(key.ToString(), value, sequenceID, timeoutMs);

		/// <summary>
		/// CONFIG_SET
		/// 
		/// sets a specific config item
		/// 
		/// </summary>
		/// <param name="key">CONFIGKEY</param>
		/// <param name="value">array of bytes</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_SET(string key, byte[] value, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (_api.UseCaching && _cache.ContainsKey("CONFIG_" + key))
				_cache.Remove("CONFIG_" + key); //remove cache as we change values!

			if (!CheckConfigKey(key, sequenceID, 2000)) throw new APCException("Missing key for CONFIG_SET: " + key);
			var keyResult = new List<byte>();
			keyResult.AddRange(Encoding.ASCII.GetBytes(key + "\0"));
			keyResult.AddRange(value);

			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xB0,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = keyResult.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}
		public bool CheckConfigKey(string key, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (ConfigurationKeys.Count == 0) ConfigurationKeys = CONFIG_LISTKEYS(sequenceID, timeoutMs).PlainText.Split("\0".ToCharArray()[0]).ToList();

			return ConfigurationKeys.Contains(key);
		}
		/// <summary>
		/// CONFIG_GET
		/// 
		/// gets a specific config item
		/// 
		/// </summary>
		/// <param name="key">CONFIGKEY</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_GET(APCAPI.CONFIGKEY key, ushort sequenceID = 0x00, int timeoutMs = 2000) => CONFIG_GET(key.ToString(), sequenceID, timeoutMs);

		/// <summary>
		/// CONFIG_GET
		/// 
		/// gets a specific config item
		/// 
		/// </summary>
		/// <param name="key">CONFIG KEY (string)</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_GET(string key, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (!APCAPI.ConfigurationKeysNonCachable.Contains(key))
				if (_api.UseCaching && _cache.ContainsKey("CONFIG_" + key)) return _cache["CONFIG_" + key].Clone();

			if (!CheckConfigKey(key, sequenceID, 2000)) throw new APCException("Missing key for CONFIG_GET: " + key);
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xB1,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(key + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			if (_api.UseCaching) {
				if (_cache.ContainsKey("CONFIG_" + key)) _cache.Remove("CONFIG_" + key);
				_cache.Add("CONFIG_" + key, result);
			}
			return result;
		}

		/// <summary>
		/// CONFIG_LISTKEYS
		/// 
		/// gets a list of available config keys
		/// 
		/// </summary>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_LISTKEYS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (_api.UseCaching && _cache.ContainsKey("CONFIG_LISTKEYS"))
				return _cache["CONFIG_LISTKEYS"].Clone();
			else {
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0xB2,
					COMMAND_SEQUENCE_ID = sequenceID
				};
				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				if (_api.UseCaching) _cache.Add("CONFIG_LISTKEYS", result);
				return result;
			}
		}

		/// <summary>
		/// CONFIG_VALUETYPE
		/// 
		/// gets the type of an config keys value
		/// 
		/// </summary>
		/// <param name="key">CONFIG KEY (CONFIGKEY)</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_VALUETYPE(APCAPI.CONFIGKEY key, ushort sequenceID = 0x00, int timeoutMs = 2000) => CONFIG_VALUETYPE(key.ToString(), sequenceID, timeoutMs);

		/// <summary>
		/// CONFIG_VALUETYPE
		/// 
		/// gets the type of an config keys value
		/// </summary>
		/// <param name="key">CONFIG KEY</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage CONFIG_VALUETYPE(string key, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (_api.UseCaching && _cache.ContainsKey("CONFIG_VALUETYPE_" + key))
				return _cache["CONFIG_VALUETYPE_" + key].Clone();
			else {
				if (!CheckConfigKey(key, sequenceID, 2000)) throw new APCException("Missing key for CONFIG_VALUETYPE: " + key);
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0xB3,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = Encoding.ASCII.GetBytes(key + "\0")
				};
				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				if (_api.UseCaching) _cache.Add("CONFIG_VALUETYPE_" + key, result);
				return result;
			}
		}

		/// <summary>
		/// FILE_STORAGE_PUT
		/// 
		/// puts a file to printers memory-storage
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="bytes">array of bytes</param>
		/// <param name="overwrite">boolean overwrite</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage FILE_STORAGE_PUT(string fileName, byte[] bytes, bool overwrite = true, ushort sequenceID = 0x00, int timeoutMs = 12000) {
			fileName = fileName.Trim();
			IMessage response = null;
			var packets = from index in Enumerable.Range(0, bytes.Length)
						  group bytes[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			var proceededSize = 0;
			Shared.CheckFileNameLenght(fileName);
			foreach (var p in packets) {
				response = FILE_STORAGE_PUT(fileName, (uint)bytes.Length, (uint)proceededSize, p.ToArray(), overwrite, sequenceID, timeoutMs);
				proceededSize += p.ToArray().Length;
			}
			return response;
		}

		IMessage FILE_STORAGE_PUT(string fileName, uint totalBytes, uint offset, byte[] bytes, bool overwrite = true,
			ushort sequenceID = 0x00, int timeoutMs = 12000) {
			fileName = fileName.Trim();
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x70,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			Shared.CheckFileNameLenght(fileName);
			var data = new List<byte>(Encoding.ASCII.GetBytes(fileName + "\0"));
			data.AddRange(BitConverter.GetBytes(totalBytes).Reverse());
			data.AddRange(BitConverter.GetBytes(offset).Reverse());
			data.Add((byte)(overwrite ? 1 : 0));
			data.AddRange(bytes.ToArray());
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			if (result is ResponseMessage && ((ResponseMessage)result).ErrorID > 0)
				throw new APCException("File error: " + result.Error.ErrorText);
			return result;
		}

		/// <summary>
		/// FILE_STORAGE_DELETE
		/// 
		/// deletes a specific file
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FILE_STORAGE_DELETE(string fileName, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			fileName = fileName.Trim();
			var configFileName = fileName.ToLower(CultureInfo.InvariantCulture).Replace(".mli", ".config").Trim();
			try {
				if (_api.Methods.LABEL_CONFIG_EXISTS(configFileName)) LABEL_CONFIG_DELETE(configFileName);
			}
			catch (Exception) {
				//do nothing
			}
			
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x71,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fileName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			Thread.Sleep(1000);
			return result;
		}

		/// <summary>
		/// LIST
		/// 
		/// lists the files in a specific directory (printer memory)
		/// 
		/// </summary>
		/// <param name="fileType">string fileType</param>
		/// <param name="directory">string directory</param>
		/// <param name="mode">FILEMODE mode</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FILE_STORAGE_LIST(string fileType = "*", string directory = "LABELS", APCAPI.FILEMODE mode = APCAPI.FILEMODE.FS_DIR_MODE_FILENAME, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var modeEnum = "f";
			switch (mode) {
				case APCAPI.FILEMODE.MFS_ATTR_ANY:
					modeEnum = "*";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_READ_ONLY:
					modeEnum = "r";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_SYSTEM_FILE:
					modeEnum = "s";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_HIDDEN_FILE:
					modeEnum = "h";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_DIR_NAME:
					modeEnum = "d";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_VOLUME_NAME:
					modeEnum = "v";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_ARCHIVE:
					modeEnum = "a";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_UNIX:
					modeEnum = "u";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_MSDOS:
					modeEnum = "m";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_FILENAME:
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
			var result = FILE_STORAGE_LIST(fileType, directory, modeEnum, sequenceID, timeoutMs);
			return result;
		}

		/// <summary>
		/// LIST
		/// 
		/// lists the files in a specific directory (printer memory)
		/// 
		/// </summary>
		/// <param name="fileType">string fileType</param>
		/// <param name="directory">string directory</param>
		/// <param name="mode">s,h,d,v,a,f,u,m,*</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FILE_STORAGE_LIST(string fileType = "*", string directory = "LABELS", string mode = "f", ushort sequenceID = 0x00, int timeoutMs = 2000) {
			IMessage result = null;
			for (var i = 0; i < 5; i++) {
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x72,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = Encoding.ASCII.GetBytes(fileType + "\0" + mode + directory + "\0")
				};
				var c = new CommandMessage(command, timeoutMs);
				result = Send(c, timeoutMs);
				var resl = new List<byte>();
				var j = 0;
				foreach (var s in Encoding.UTF8.GetString(result.GetData()).Split("\0".ToCharArray())) {
					resl.AddRange(Encoding.UTF8.GetBytes(s.Trim()));
					if (j > 0) resl.AddRange(Encoding.UTF8.GetBytes("\r\n"));
					j++;
				}
				resl.Add(0x00);
				((ResponseMessage)result).Response.DATA = resl.ToArray();
				if (result.PlainText != "\r\n") {
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// GET_FREE_SPACE
		/// 
		/// get free space of specific memory type
		/// 
		/// </summary>
		/// <param name="fileType">string fileType</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 300000 ms</param>
		public IMessage FILE_STORAGE_FREE(string fileType = "*", ushort sequenceID = 0x00, int timeoutMs = 300000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x73,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fileType + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// GET
		/// 
		/// gets a specific file from printer memory
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage FILE_STORAGE_GET(string fileName, ushort sequenceID = 0x00, int timeoutMs = 12000) {
			fileName = fileName.Trim();
			Shared.CheckFileNameLenght(fileName);
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x74,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fileName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// LIST_LABELS
		/// 
		/// lists the labels stored the printers memory
		/// 
		/// </summary>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage LIST_LABELS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x75,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// LABEL_EXISTS
		/// 
		/// if a label exists in printer memory
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage LABEL_EXISTS(string fileName, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			fileName = fileName.Trim();
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x76,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fileName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// CONFIG_PUT
		/// 
		/// puts a specific config file to printer memory
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="bytes">array of bytes</param>
		/// <param name="overwrite">boolean overwrite</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage LABEL_CONFIG_PUT(string fileName, byte[] bytes, bool overwrite = true,
			ushort sequenceID = 0x00, int timeoutMs = 12000) {
			fileName = fileName.Trim();
			IMessage response = null;
			var packets = from index in Enumerable.Range(0, bytes.Length)
						  group bytes[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			var proceededSize = 0;
			Shared.CheckFileNameLenght(fileName);
			foreach (var p in packets) {
				response = LABEL_CONFIG_PUT(fileName, (uint)bytes.Length, (uint)proceededSize, p.ToArray(), overwrite, sequenceID, timeoutMs);
				proceededSize += p.ToArray().Length;
			}
			return response;
		}

		/// <summary>
		/// CONFIG_PUT
		/// 
		/// puts a specific config file to printer memory
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="totalBytes"></param>
		/// <param name="offset"></param>
		/// <param name="bytes">array of bytes</param>
		/// <param name="overwrite">boolean overwrite</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage LABEL_CONFIG_PUT(string fileName, uint totalBytes, uint offset, byte[] bytes, bool overwrite = true,
			ushort sequenceID = 0x00, int timeoutMs = 12000) {
			fileName = fileName.Trim();

			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x77,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			Shared.CheckFileNameLenght(fileName);
			var data = new List<byte>(Encoding.ASCII.GetBytes(fileName + "\0"));
			data.AddRange(BitConverter.GetBytes(totalBytes).Reverse());
			data.AddRange(BitConverter.GetBytes(offset).Reverse());
			data.Add((byte)(overwrite ? 1 : 0));
			data.AddRange(bytes.ToArray());
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			if (result is ResponseMessage && ((ResponseMessage)result).ErrorID > 0)
				throw new APCException("File error: " + result.Error.ErrorText);
			return result;
		}

		/// <summary>
		/// CONFIG_DELETE
		/// 
		/// deletes a specific file
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage LABEL_CONFIG_DELETE(string fileName, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			fileName = fileName.Trim();
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x78,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fileName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// LIST
		/// 
		/// lists the files in a specific directory (printer memory)
		/// 
		/// </summary>
		/// <param name="fileType">string fileType</param>
		/// <param name="directory">string directory</param>
		/// <param name="mode">FILEMODE mode</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage LABEL_CONFIG_LIST(string fileType = "*", string directory = "CONFIG",
			APCAPI.FILEMODE mode = APCAPI.FILEMODE.FS_DIR_MODE_FILENAME, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var modeEnum = "f";
			switch (mode) {
				case APCAPI.FILEMODE.MFS_ATTR_ANY:
					modeEnum = "*";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_READ_ONLY:
					modeEnum = "r";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_SYSTEM_FILE:
					modeEnum = "s";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_HIDDEN_FILE:
					modeEnum = "h";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_DIR_NAME:
					modeEnum = "d";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_VOLUME_NAME:
					modeEnum = "v";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_ARCHIVE:
					modeEnum = "a";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_UNIX:
					modeEnum = "u";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_MSDOS:
					modeEnum = "m";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_FILENAME:
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
			var result = LABEL_CONFIG_LIST(fileType, directory, modeEnum, sequenceID, timeoutMs);
			return result;
		}

		/// <summary>
		/// LIST
		/// 
		/// lists the files in a specific directory (printer memory)
		/// 
		/// </summary>
		/// <param name="fileType">string fileType</param>
		/// <param name="directory">string directory</param>
		/// <param name="mode">s,h,d,v,a,f,u,m,*</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage LABEL_CONFIG_LIST(string fileType = "*", string directory = "CONFIG", string mode = "f",
			ushort sequenceID = 0x00, int timeoutMs = 2000) {
			IMessage result = null;
			for (var i = 0; i < 5; i++) {
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x79,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = Encoding.ASCII.GetBytes(fileType + "\0" + mode + directory + "\0")
				};
				var c = new CommandMessage(command, timeoutMs);
				result = Send(c, timeoutMs);
				var resl = new List<byte>();
				var j = 0;
				foreach (var s in Encoding.UTF8.GetString(result.GetData()).Split("\0".ToCharArray())) {
					resl.AddRange(Encoding.UTF8.GetBytes(s.Trim()));
					if (j > 0) resl.AddRange(Encoding.UTF8.GetBytes("\r\n"));
					j++;
				}
				resl.Add(0x00);
				((ResponseMessage)result).Response.DATA = resl.ToArray();
				if (result.PlainText != "\r\n") {
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// CONFIG_GET
		/// 
		/// gets a specific file from printer memory
		/// 
		/// </summary>
		/// <param name="fileName">string fileName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage LABEL_CONFIG_GET(string fileName, ushort sequenceID = 0x00, int timeoutMs = 12000) {
			fileName = fileName.Trim();
			Shared.CheckFileNameLenght(fileName);
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x7A,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fileName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// VARIABLE_SET
		/// 
		/// sets a specific variable on the card (lasts until restart)
		/// 
		/// </summary>
		/// <param name="variable">VARIABLE (IVariable)</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage VARIABLE_SET(Variables.IVariable variable, ushort sequenceID = 0x00, int timeoutMs = 2000) => 
			VARIABLE_SET((byte)variable.VariableInfo.VARIABLE_TYPE, variable.VariableInfo.VARIABLE_NAME, variable.VariableInfo.VARIABLE_VALUEBYTES, sequenceID, timeoutMs);

		/// <summary>
		/// VARIABLE_SET
		/// 
		/// sets a specific variable on the card (lasts until restart)
		/// 
		/// </summary>
		/// <param name="type">byte type</param>
		/// <param name="name">string name</param>
		/// <param name="value">value as bytes</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage VARIABLE_SET(byte type, string name, byte[] value, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var temp = new List<byte> { type };
			temp.AddRange(Encoding.UTF8.GetBytes(name + "\0"));
			temp.AddRange(value);
			temp.Add(0x00);
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xC0,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = temp.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}
		public IMessage VARIABLE_SET(byte type, string name, string[] values, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var temp = new List<byte> { type };
			temp.AddRange(Encoding.UTF8.GetBytes(name + "\0"));
			foreach (var s in values) temp.AddRange(Encoding.UTF8.GetBytes(s + "\0"));
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xC0,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = temp.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}
		public IMessage VARIABLE_SET(byte type, string name, string value, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var temp = new List<byte> { type };
			temp.AddRange(Encoding.UTF8.GetBytes(name + "\0"));
			temp.AddRange(Encoding.UTF8.GetBytes(value + "\0"));
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xC0,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = temp.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// VARIABLE_GET
		/// 
		/// gets value of a specific variable from the card
		/// 
		/// </summary>
		/// <param name="name">string name</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage VARIABLE_GET(string name, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xC1,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(name + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// VARIABLE_DELETE
		/// 
		/// deletes a specific variable from the card
		/// 
		/// </summary>
		/// <param name="labelname">string labelname</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage VARIABLE_DELETE(string labelname, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xC3,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(labelname + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// VARIABLE_LISTKEYS
		/// 
		/// lists all available variables
		/// 
		/// </summary>
		/// <param name="mode">VAR_LIST_MODE: 0->names,1->blkcount,2->blockslist,3->all</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage VARIABLE_LISTKEYS(byte mode = 0x00, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xC2,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = new[] { mode }
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// FONT_STORAGE_PUT
		/// 
		/// saves a font file to printers memory
		/// 
		/// </summary>
		/// <param name="fontName"></param>
		/// <param name="bytes">array of bytes</param>
		/// <param name="overwrite">boolean overwrite</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FONT_STORAGE_PUT(string fontName, byte[] bytes, bool overwrite = true, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			IMessage response = null;
			var packets = from index in Enumerable.Range(0, bytes.Length)
						  group bytes[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			var proceededSize = 0;

			var fontextension = fontName.Contains('.') ? "." + fontName.Split('.').Last().ToLower(CultureInfo.InvariantCulture) : "";
			var fontFilename = fontName.Substring(0, fontName.Length - fontextension.Length);
			fontFilename = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fontFilename.ToLower(CultureInfo.InvariantCulture));
			fontName = fontFilename + fontextension.ToLower(CultureInfo.InvariantCulture);
			var size = 300 * 1024 * 1.024;//300kb
			if (bytes.Length > size) {
				var errorMessage = "font too large error (max. 300KB)";
				throw new APCException((errorMessage));
			}
			if (fontName.Length > APCAPI.FONT_NAME_MAXLEN) throw new APCException("fontname length error (" + fontName.Length + ", max." + APCAPI.FONT_NAME_MAXLEN + ")");
			foreach (var p in packets) {
				response = FONT_STORAGE_PUT(fontName, (uint)bytes.Length, (uint)proceededSize, p.ToArray(), overwrite, sequenceID, timeoutMs);
				proceededSize += p.ToArray().Length;
				Thread.Sleep(100);
			}
			return response;
		}

		IMessage FONT_STORAGE_PUT(string fontName, uint totalBytes, uint offset, byte[] bytes, bool overwrite = true,
			ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x88,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var fontextension = fontName.Contains('.') ? "." + fontName.Split('.').Last().ToLower(CultureInfo.InvariantCulture) : "";
			var fontFilename = fontName.Substring(0, fontName.Length - fontextension.Length);
			fontFilename = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fontFilename.ToLower(CultureInfo.InvariantCulture));
			fontName = fontFilename + fontextension.ToLower(CultureInfo.InvariantCulture);
			var data = new List<byte>(Encoding.ASCII.GetBytes(fontName + "\0"));
			data.AddRange(BitConverter.GetBytes(totalBytes).Reverse());
			data.AddRange(BitConverter.GetBytes(offset).Reverse());
			data.Add((byte)(overwrite ? 1 : 0));
			data.AddRange(bytes.ToArray());
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			if (result is ResponseMessage && ((ResponseMessage)result).ErrorID > 0)
				throw new APCException("File error: " + result.Error.ErrorText);
			return result;
		}

		/// <summary>
		/// FONT_STORAGE_DELETE
		/// 
		/// deletes a font file from printers memory
		/// 
		/// </summary>
		/// <param name="fontName">string fontName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FONT_STORAGE_DELETE(string fontName, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (fontName.Length > APCAPI.FONT_NAME_MAXLEN) throw new APCException("fontname length error (" + fontName.Length + ", max." + APCAPI.FONT_NAME_MAXLEN + ")");
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x81,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fontName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			Thread.Sleep(2000);
			return result;
		}

		/// <summary>
		/// FONT_STORAGE_LIST
		/// 
		/// lists files in a specific directory (printer memory)
		/// 
		/// </summary>
		/// <param name="fontType">string fontType</param>
		/// <param name="directory">string directory</param>
		/// <param name="mode">FILEMODE mode</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FONT_STORAGE_LIST(string fontType = "*", string directory = "FONTS", APCAPI.FILEMODE mode = APCAPI.FILEMODE.FS_DIR_MODE_FILENAME, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var modeEnum = "f";
			switch (mode) {
				case APCAPI.FILEMODE.MFS_ATTR_ANY:
					modeEnum = "*";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_READ_ONLY:
					modeEnum = "r";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_SYSTEM_FILE:
					modeEnum = "s";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_HIDDEN_FILE:
					modeEnum = "h";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_DIR_NAME:
					modeEnum = "d";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_VOLUME_NAME:
					modeEnum = "v";
					break;
				case APCAPI.FILEMODE.MFS_ATTR_ARCHIVE:
					modeEnum = "a";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_UNIX:
					modeEnum = "u";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_MSDOS:
					modeEnum = "m";
					break;
				case APCAPI.FILEMODE.FS_DIR_MODE_FILENAME:
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
			var result = FONT_STORAGE_LIST(fontType, directory, modeEnum, sequenceID, timeoutMs);
			return result;
		}

		/// <summary>
		/// FONT_STORAGE_LIST
		/// 
		/// lists files in a specific directory (printer memory)
		/// 
		/// </summary>
		/// <param name="fontType">string fontType</param>
		/// <param name="directory">string directory</param>
		/// <param name="mode">s,h,d,v,a,f,u,m,*</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FONT_STORAGE_LIST(string fontType = "*", string directory = "FONTS", string mode = "f", ushort sequenceID = 0x00, int timeoutMs = 2000) {
			IMessage result = null;
			for (var i = 0; i < 5; i++) {
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0x82,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = Encoding.ASCII.GetBytes(fontType + "\0" + mode + directory + "\0")
				};
				var c = new CommandMessage(command, timeoutMs);
				result = Send(c, timeoutMs);
				var resl = new List<byte>();
				var j = 0;
				foreach (var s in Encoding.UTF8.GetString(result.GetData()).Split("\0".ToCharArray())) {
					resl.AddRange(Encoding.UTF8.GetBytes(s));
					if (j > 0) resl.AddRange(Encoding.UTF8.GetBytes("\r\n"));
					j++;
				}
				resl.Add(0x00);
				((ResponseMessage)result).Response.DATA = resl.ToArray();
				if (result.PlainText != "\r\n") {
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// FONT_STORAGE_GET
		/// 
		/// gets a specific font file from printer memory
		/// 
		/// </summary>
		/// <param name="fontName">string fontName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 12000 ms</param>
		public IMessage FONT_STORAGE_GET(string fontName, ushort sequenceID = 0x00, int timeoutMs = 12000) {
			if (fontName.Length > APCAPI.FONT_NAME_MAXLEN) throw new APCException("fontname length error (" + fontName.Length + ", max." + APCAPI.FONT_NAME_MAXLEN + ")");
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x84,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fontName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// LIST_FONTS
		/// 
		/// lists available font files
		/// 
		/// </summary>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage LIST_FONTS(ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x85,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// FONT_EXISTS
		/// 
		/// if a font file exists in mem
		/// 
		/// </summary>
		/// <param name="fontName">string fontName</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage FONT_EXISTS(string fontName, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			if (fontName.Length > APCAPI.FONT_NAME_MAXLEN) throw new APCException("fontname length error (" + fontName.Length + ", max." + APCAPI.FONT_NAME_MAXLEN + ")");
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x86,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(fontName + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// FONT_UPDATE
		/// 
		/// resends font file until printer has received the whole file
		/// 
		/// </summary>
		/// <param name="crc">file checksum</param>
		/// <param name="bytes">array of bytes</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 100000 ms</param>
		public IMessage FONT_UPDATE(uint crc, byte[] bytes, ushort sequenceID = 0x00, int timeoutMs = 100000) {
			IMessage response = null;
			var packets = from index in Enumerable.Range(0, bytes.Length)
						  group bytes[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			var proceededSize = 0;
			foreach (var p in packets) {
				response = FONT_UPDATE(crc, (uint)bytes.Length, (uint)proceededSize, p.ToArray(), sequenceID, timeoutMs);
				Thread.Sleep(50);
				proceededSize += p.ToArray().Length;
			}
			return response;
		}

		public IMessage FONT_UPDATE(uint crc, uint totalBytes, uint offset, byte[] bytes, ushort sequenceID = 0x00, int timeoutMs = 100000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xFA,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes(crc).Reverse());
			data.AddRange(BitConverter.GetBytes(totalBytes).Reverse());
			data.AddRange(BitConverter.GetBytes(offset).Reverse());
			data.AddRange(bytes.ToArray());
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		public struct FontLoadInfo {
			public APCAPI.FONTINFO Fontinfo;
			public byte[] FontContent;
		}

		public struct LabelLoadInfo {
			public APCAPI.LABELINFO Labelinfo;
			public APCAPI.LABELCONTENTTYPE Parser;
			public byte[] LabelContent;
		}

		/// <summary>
		/// FONT_LOAD
		/// 
		///  true font loading command
		/// 
		/// </summary>
		/// <param name="fontName">(FONT_NAME_MAXLEN Chars) 32 Chars max.</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 90000 ms</param>
		public IMessage FONT_LOAD(string fontName, ushort sequenceID = 0x00, int timeoutMs = 90000) {
			var fontInfo = new APCAPI.FONTINFO();
			fontInfo.FONT_NAME = fontName;
			if (fontName.ToUpper().EndsWith(".TTF", StringComparison.Ordinal)) {
				fontInfo.ERROR = new Errors.ACPError();
				fontInfo.FONT_TYPE = APCAPI.FONTCONTENTTYPE.TTF;
			}
			fontInfo.FONT_STORE_MODE = APCAPI.FONTSTOREMODE.MEMORY;
			return FONT_LOAD(fontInfo, null, sequenceID, timeoutMs);
		}

		/// <summary>
		/// FONT_LOAD
		/// 
		/// true font loading command
		/// 
		/// </summary>
		/// <param name="fontinfo">FONTINFO structure</param>
		/// <param name="fontContent">fontcontent as byte array</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 90000 ms</param>
		public IMessage FONT_LOAD(APCAPI.FONTINFO fontinfo, byte[] fontContent, ushort sequenceID = 0x00, int timeoutMs = 90000) {
			CurrentApiFont.Fontinfo = fontinfo;
			CurrentApiFont.FontContent = fontContent;
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0x87,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var data = new List<byte>();
			if (fontinfo.FONT_NAME.Contains('.')) {
				var fontspec = "." + fontinfo.FONT_NAME.Split('.').Last().ToLower(CultureInfo.InvariantCulture);
				var fontfilename = fontinfo.FONT_NAME.Substring(0, fontinfo.FONT_NAME.Length - fontspec.Length);
				fontfilename = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(fontfilename.ToLower(CultureInfo.InvariantCulture));
				fontinfo.FONT_NAME = fontfilename + fontspec.ToLower(CultureInfo.InvariantCulture);
			}
			data.AddRange(Encoding.UTF8.GetBytes(fontinfo.FONT_NAME + "\0"));
			data.Add((byte)fontinfo.FONT_STORE_MODE);

			if (fontContent == null) {
				//command only fontname
				command.DATA = data.ToArray();
				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				return result;
			}

			//complex command
			data.Add((byte)fontinfo.FONT_TYPE);

			var packets = from index in Enumerable.Range(0, fontContent.Length)
						  group fontContent[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			IMessage response = null;
			var proceededSize = 0;
			foreach (var p in packets) {
				var totalbytes = new List<byte>(data);
				totalbytes.AddRange(BitConverter.GetBytes((uint)fontContent.Length).Reverse());
				totalbytes.AddRange(BitConverter.GetBytes((uint)proceededSize).Reverse());
				totalbytes.AddRange(p);
				command.DATA = totalbytes.ToArray();
				var c = new CommandMessage(command, 0);
				if (proceededSize + p.Count() < fontContent.Length) response = Send(c, 0); //only timeout when last packet
				else response = Send(c, 90000);

				if (response.GetData().Length != 0)
					return response;
				proceededSize += p.ToArray().Length;
			}
			if (response != null) return response;
			return null;
		}

		/// <summary>
		/// FONT_UPDATE
		/// 
		/// selects slot to be updated
		/// 
		/// </summary>
		/// <param name="slot">slot number</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 100000 ms</param>
		public IMessage FONT_UPDATE_SELECTSLOT(uint slot, ushort sequenceID = 0x00, int timeoutMs = 100000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xFB,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var data = new List<byte> { (byte)slot };
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// PIC_UPDATESTART
		/// 
		/// start xls update sequence
		/// 
		/// </summary>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 30000 ms</param>
		public IMessage PIC_UPDATESTART(ushort sequenceID = 0x00, int timeoutMs = 30000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xF0,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// PIC_UPDATEPKT
		/// 
		/// sends a packet to printer (as part of an xls file)
		/// 
		/// </summary>
		/// <param name="packetLength">data length</param>
		/// <param name="packetBytes">array of bytes</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage PIC_UPDATEPKT(ushort packetLength, byte[] packetBytes, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes((ushort)packetLength));
			data.AddRange(packetBytes);
			try {
				var command = new Messages.COMMAND {
					MESSAGE_TYPE = 0x10,
					COMMAND_ID = 0xF1,
					COMMAND_SEQUENCE_ID = sequenceID,
					DATA = data.ToArray()
				};

				var c = new CommandMessage(command, timeoutMs);
				var result = Send(c, timeoutMs);
				Thread.Sleep(1);
				return result;
			}
			catch (Exception ex) {				
				Logger.Log(ex, "", this);
			}
			return null;
		}

		/// <summary>
		/// PIC_UPDATEFINALIZE
		/// 
		/// finalize xls update sequence, card will be rebooted after this command
		/// 
		/// </summary>
		/// <param name="startAddress">start adress</param>
		/// <param name="len">data length</param>
		/// <param name="crc">file checksum</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 30000 ms</param>
		public IMessage PIC_UPDATEFINALIZE(uint startAddress, uint len, ushort crc, ushort sequenceID = 0x00, int timeoutMs = 30000) {
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes(startAddress));
			data.AddRange(BitConverter.GetBytes(len));
			data.AddRange(BitConverter.GetBytes(crc));

			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xF2,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = data.ToArray()
			};
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
			return result;
		}

		/// <summary>
		/// FPGA_UPDATE
		/// 
		/// resends fpga file until printer has received the whole file
		/// 
		/// </summary>
		/// <param name="crc">file checksum</param>
		/// <param name="bytes">array of bytes</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 40000 ms</param>
		public IMessage FPGA_UPDATE(uint crc, byte[] bytes, ushort sequenceID = 0x00, int timeoutMs = 40000) {
			IMessage response = null;
			var packets = from index in Enumerable.Range(0, bytes.Length)
						  group bytes[index] by index / APCAPI.DefaultPacketSize
				into part
						  select part;
			var proceededSize = 0;
			foreach (var p in packets) {
				response = FPGA_UPDATE(crc, (uint)bytes.Length, (uint)proceededSize, p.ToArray(), sequenceID, timeoutMs);
				proceededSize += p.ToArray().Length;
			}
			return response;
		}
		
		public IMessage FPGA_UPDATE(uint crc, uint totalBytes, uint offset, byte[] bytes, ushort sequenceID = 0x00, int timeoutMs = 40000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xF3,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes(crc).Reverse());
			data.AddRange(BitConverter.GetBytes(totalBytes).Reverse());
			data.AddRange(BitConverter.GetBytes(offset).Reverse());
			data.AddRange(bytes.ToArray());
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
            Thread.Sleep(50);
            return result;
		}

		/// <summary>
		/// DIAGNOSTICS
		/// 
		/// control diagnostics of bcc
		/// 
		/// </summary>
		/// <param name="DIAGNOSTICS_COMMAND"></param>
		/// <param name="DIAGNOSTICS_COMMAND_DATA"></param>
		/// <param name="DIAGNOSTICS_DATA_BYTES"></param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 4000 ms</param>
		public IMessage DIAGNOSTICS(uint DIAGNOSTICS_COMMAND, uint DIAGNOSTICS_COMMAND_DATA, byte[] DIAGNOSTICS_DATA_BYTES, ushort sequenceID = 0x00, int timeoutMs = 4000) {
			Thread.Sleep(50);
			if (MainFirmwareVersion < 0.43m) throw new APCException("Not supported. Minimal Firmware Version: 0.43");
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xF4,
				COMMAND_SEQUENCE_ID = sequenceID
			};
			var data = new List<byte> { (byte)DIAGNOSTICS_COMMAND };
			data.AddRange(BitConverter.GetBytes(DIAGNOSTICS_COMMAND_DATA).Reverse());
			if (DIAGNOSTICS_DATA_BYTES != null) data.AddRange(DIAGNOSTICS_DATA_BYTES.ToArray());
			command.DATA = data.ToArray();
			var c = new CommandMessage(command, timeoutMs);
			var result = Send(c, timeoutMs);
            Thread.Sleep(50);
            return result;
		}

		/// <summary>
		/// reset_defaults
		/// 
		/// keys: auto_init(crc & image storage), ready_signal gri31, all_config
		/// 
		/// </summary>
		/// <param name="CONFIGURATION_KEY">config key</param>
		/// <param name="sequenceID"></param>
		/// <param name="timeoutMs">default: 2000 ms</param>
		public IMessage RESET_DEFAULTS(string CONFIGURATION_KEY, ushort sequenceID = 0x00, int timeoutMs = 2000) {
			var command = new Messages.COMMAND {
				MESSAGE_TYPE = 0x10,
				COMMAND_ID = 0xFF,
				COMMAND_SEQUENCE_ID = sequenceID,
				DATA = Encoding.ASCII.GetBytes(CONFIGURATION_KEY + "\0")
			};
			var c = new CommandMessage(command, timeoutMs);
			return Send(c, timeoutMs);
		}

		private decimal MainFirmwareVersion {
			get {
				if (_mainFirmwareVersion != 0.0m) return _mainFirmwareVersion;
				var mainFirmwareVersion = decimal.Zero;
				try {
					var versionInfo =
						_api.Methods.GET_VERSION_INFORMATION(
							true); //"x.x-12345" normal firmware version, "i.y-vnnn.mmm.ppp" OpenPrinting firmware version
					var version = versionInfo.Split("-".ToCharArray())[0];
					try {
						mainFirmwareVersion = Convert.ToDecimal(version, CultureInfo.InvariantCulture);
					}
					catch (Exception) {
						mainFirmwareVersion = Convert.ToDecimal(version.Replace('.', ','));
					}
					_mainFirmwareVersion = mainFirmwareVersion;
					return mainFirmwareVersion;
				}
				catch (Exception) {
					return decimal.Zero;
				}
			}
		}
		#endregion
	}
}

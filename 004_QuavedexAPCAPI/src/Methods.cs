/*
 * Wraps the lower-level command layer reached through _api.Commands in higher-level calls that
 * send one device command each and turn the raw reply bytes into strings, enums, structs, bitmaps
 * or success flags. Most methods follow the same path: issue the command, read GetData() or the
 * message's Error, then decode fixed byte positions, zero-separated text fields or CR/LF-separated
 * lists. Multi-byte numbers are decoded in more than one byte order, so each decoder's order has
 * to be kept as it is. Two pieces of per-instance state exist: partial label uploads collected
 * across chunked LABEL_LOAD calls, and a cached firmware number that gates the label-config
 * methods. Some methods route through _api.Methods rather than calling this instance directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Text;
using System.Threading;
using Quavedex.APCAPI.APCResources;
using Quavedex.APCAPI.Messages;
using Quavedex.APCAPI.Variables;

namespace Quavedex.APCAPI
{
    public class Methods
    {
        /// <summary>
        /// The connection object whose Commands, Configuration and Methods members every call goes
        /// through; set once by a constructor and never replaced.
        /// </summary>
        private readonly APCAPI _api;
        /// <summary>
        /// Cached numeric firmware version; zero means not yet known, so the FirmwareVersion
        /// property queries the device again on each access until a non-empty version string has
        /// been parsed.
        /// </summary>
        private int _firmwareVersion;

        private readonly Dictionary<string, List<byte>> fontBytes = new Dictionary<string, List<byte>>();
        /// <summary>
        /// Partial label content keyed by label name, filled across chunked LABEL_LOAD calls and
        /// removed as soon as the collected bytes reach the announced total length.
        /// </summary>
        private readonly Dictionary<string, List<byte>> labelBytes = new Dictionary<string, List<byte>>();

        public Methods()
        {
            // Builds its own connection object; the constructor argument is passed through
            // unchanged.
            _api = new APCAPI(false);
        }
        public Methods(APCAPI api)
        {
            _api = api;
        }

        [Serializable]
        public class NotificationsList : IEnumerable
        {
            public List<byte[]> Notifications = new List<byte[]>();
            public IEnumerator GetEnumerator()
            {
                return Notifications.GetEnumerator();
            }
        }

        /// <summary>
        /// Copies the data of each queued notification message into a fresh list, so the result
        /// does not reference the message objects themselves.
        /// </summary>
        public NotificationsList GET_NOTIFICATIONS_LIST()
        {
            NotificationsList nots = new NotificationsList();
            List<IMessage> msg = _api.Commands.NOTIFICATIONS_LIST;
            foreach (IMessage message in msg)
                nots.Notifications.Add(message.GetData());
            return nots;
        }

        public bool RESET_NOTIFICATIONS_LIST()
        {
            // Returns true whenever the reset command returns without throwing; the reply is not
            // inspected.
            _api.Commands.RESET_NOTIFICATIONS_LIST();
            return true;
        }

        /// <summary>
        /// Return the last error of the APC
        /// </summary>
        /// <returns>Returns the last error of the APC</returns>
        public Errors.ACPError GET_LAST_ERROR()
        {
            return _api.Commands.LastError;
        }

        /// <summary>
        /// Returns the same data that was sent with the command -- use this as a PING of the APC
        /// </summary>
        /// <param name="data">The test byte array to be used for Echo</param>
        /// <returns></returns>
        public byte[] ECHO(byte[] data)
        {
            // Waits up to 4000 ms for the echo reply and returns its payload, which the caller can
            // compare with the bytes it sent.
            IMessage mResponse = _api.Commands.ECHO(data, 0, 4000);
            return mResponse.GetData();
        }

        public string GET_VERSION_INFORMATION(bool packageVersion = false)
        {
            IMessage response = _api.Commands.GET_VERSION_INFORMATION();
            // NUL separators in the reply become line breaks, so with packageVersion the last line
            // is returned: a reply "A\0B\0C" becomes three lines and yields "C". A trailing NUL
            // makes the last line empty, and FirmwareVersion then stays zero.
            string result = response.PlainText.Replace("\0", Environment.NewLine);
            if (packageVersion)
                return result.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Last();
            return result;
        }

        public bool SET_VERSION_INFORMATION(string version)
        {
            IMessage msg = _api.Commands.SET_VERSION_INFORMATION(version);
            var rm = (ResponseMessage)msg;
            // Success is judged only by a zero COMMAND_ERROR in the response header; the cast
            // assumes the command layer returns a ResponseMessage.
            if (rm.Response.COMMAND_ERROR == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Starts software reboot process, it actually returns command result OK after that the reboot in performed
        /// </summary>
        /// <returns>Results of call if call finished succsesfully</returns>
        public bool SOFT_REBOOT()
        {
            // The result is true once the command call returns, before the device has finished
            // rebooting.
            _api.Commands.SOFT_REBOOT();
            return true;
        }

        /// <summary>
        /// Gets MCU diagnostic log
        /// </summary>
        /// <param name="identifier">Which diagnostic log is needed RX630/RX201/ALL</param>
        /// <returns>binary data representing failures</returns>
        public byte[] RETRIEVE_DIAGNOSTIC_LOG(APCAPI.MCU_IDENTIFIER identifier)
        {
            IMessage mResponse = _api.Commands.RETRIEVE_DIAGNOSTIC_LOG(identifier);
            return mResponse.GetData();
        }

        public APCAPI.DEVICE_STATUS GET_DEVICE_STATUS()
        {
            IMessage response = _api.Commands.GET_DEVICE_STATUS();
            if (((ResponseMessage)response).Response.DATA.Length > 0)
            {
                // The first data byte is cast straight to the enum; an empty reply falls back to
                // UNINITINALIZED instead of throwing.
                int intStatus = ((ResponseMessage)response).Response.DATA[0];
                return (APCAPI.DEVICE_STATUS)intStatus;
            }
            return APCAPI.DEVICE_STATUS.UNINITINALIZED;
        }

        /// <summary>
        /// Gets the pending errors on the APC including fault history, and un-aknowledged warnings
        /// </summary>
        /// <returns>Returns array of pending errors</returns>
        public APCAPI.PENDING_ERRORS[] GET_PENDING_ERRORS()
        {
            // Delegates with an empty exclusion list, so every decoded record is returned.
            return GET_PENDING_ERRORS(new List<string>());
        }

        /// <summary>
        /// Gets the pending errors on the APC including fault history, and un-aknowledged warnings
        /// </summary>
        /// <param name="exclude">A list of error codes to exclude from the response</param>
        /// <returns>Returns array of pending errors</returns>
        public APCAPI.PENDING_ERRORS[] GET_PENDING_ERRORS(List<string> exclude)
        {
            // Decodes a flat byte stream of records with a small state machine held in
            // structPendingErrors: module byte, then a two-byte error code, then a NUL-terminated
            // error text, then a NUL-terminated detail text. A new empty record marks the start of
            // the next one.
            var resultList = new List<APCAPI.PENDING_ERRORS>();
            var response = (ResponseMessage)_api.Commands.GET_PENDING_ERRORS();
            byte[] lbResponse = response.GetData();
            // Starting with MODULE NotDefined makes the first byte be read as a module id.
            var structPendingErrors = new APCAPI.PENDING_ERRORS { MODULE = APCAPI.MODULE_ID.NotDefined };
            for (var lcnt = 0; lcnt < lbResponse.Length; lcnt++)
            {
                try
                {
                    // The loop condition already guarantees this; index-out-of-range cases raised
                    // inside the states are handled by the catch below.
                    if (lcnt >= lbResponse.Length) break;

                    if (structPendingErrors.MODULE == APCAPI.MODULE_ID.NotDefined)//Error code
                    {
                        // ERROR_CODE 0xFFFF and ERROR_TEXT null act as markers for the states
                        // still to be filled, so the branches below run in sequence on later
                        // bytes.
                        structPendingErrors = new APCAPI.PENDING_ERRORS
                        {
                            MODULE = (APCAPI.MODULE_ID)lbResponse[lcnt],
                            ERROR_CODE_TEXT = null,
                            ERROR_CODE = 0xFFFF,
                            ERROR_TEXT = null
                        };
                    }
                    else if (structPendingErrors.ERROR_CODE == 0xFFFF)//Error code
                    {
                        // Reads the two code bytes high byte first on a little-endian host, so
                        // bytes 0x01 0x2A give code 0x012A; lcnt++ consumes the second byte, and
                        // the loop's own increment moves on to the text.
                        structPendingErrors.ERROR_CODE = BitConverter.ToUInt16(new[] { lbResponse[lcnt + 1], lbResponse[lcnt] }, 0);
                        lcnt++;//user app sends 2 bytes for error now interleaved at front is source of fault
                    }
                    else if (structPendingErrors.ERROR_CODE != 0xFFFF && structPendingErrors.ERROR_TEXT == null)//ErrorText
                    {
                        // Takes the bytes up to the next 0x00 as the text; advancing lcnt by its
                        // length leaves it on the separator, which the loop increment then skips.
                        byte[][] bbResponse = lbResponse.Skip(lcnt).ToArray().Separate(new byte[] { 0x00 }).ToArray();
                        structPendingErrors.ERROR_TEXT = Encoding.UTF8.GetString(bbResponse[0]);
                        lcnt += bbResponse[0].Length;

                        structPendingErrors.ERROR_DETAILS = null;
                    }
                    else if (structPendingErrors.ERROR_TEXT != null && structPendingErrors.ERROR_DETAILS == null)
                    {
                        // The detail text is read in the same way as the error text; once it is
                        // read the record is complete and is finished below.
                        byte[][] bbResponse = lbResponse.Skip(lcnt).ToArray().Separate(new byte[] { 0x00 }).ToArray();
                        structPendingErrors.ERROR_DETAILS = Encoding.UTF8.GetString(bbResponse[0]);
                        lcnt += bbResponse[0].Length;

                        APCAPI.ERRORTYPE errortype = APCAPI.ERRORTYPE.Error;
                        // Only this exact marker text changes the type to Warning; every other
                        // record is reported as an Error.
                        if (structPendingErrors.ERROR_TEXT == "(Renesas warning)")
                            errortype = APCAPI.ERRORTYPE.Warning;

                        structPendingErrors.ERROR_TYPE = errortype;

                        // One module id selects a separate code-to-text table; every other module
                        // uses the general error table.
                        string errorCodeText = structPendingErrors.MODULE == APCAPI.MODULE_ID.FreescaleUserApplication ? Errors.FSErrorEnumText(structPendingErrors.ERROR_CODE) : Errors.ErrorEnumText(structPendingErrors.ERROR_CODE);
                        string errordetail = Errors.APCRes_ErrorDetail(structPendingErrors.ERROR_CODE, Thread.CurrentThread.CurrentUICulture);
                        // A detail string that still begins with the resource prefix is treated as
                        // having no localized text, so only the code text remains after Trim.
                        if (errordetail.StartsWith("ErrorDetail_", StringComparison.Ordinal)) errordetail = "";
                        structPendingErrors.ERROR_CODE_TEXT = (errorCodeText + " " + errordetail).Trim();
                        // Exclusion codes must be four-digit uppercase hex strings, such as "012A"
                        // for code 0x012A, to match.
                        if (!exclude.Contains(structPendingErrors.ERROR_CODE.ToString("X4")))
                            resultList.Add(structPendingErrors);

                        // Resetting to NotDefined makes the next byte start a new record with its
                        // module id.
                        structPendingErrors = new APCAPI.PENDING_ERRORS { MODULE = APCAPI.MODULE_ID.NotDefined, ERROR_CODE_TEXT = null, ERROR_CODE = 0xFFFF, ERROR_TEXT = null };
                    }
                }
                catch (Exception)
                {
                    // A truncated record throws on indexing; breaking here returns only the
                    // records completed so far.
                    break;
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Get print information for a specific print head
        /// </summary>
        /// <param name="printHeadNumber">0-based print head reference</param>
        /// <param name="timeoutMs"></param>
        /// <returns></returns>
        public APCAPI.PRINT_INFO GET_PRINT_INFO(byte printHeadNumber = 0, int timeoutMs = 1000)
        {
            var printInfo = new APCAPI.PRINT_INFO();
            try
            {
                // The else below belongs to the inner ErrorId test, so a null message leaves
                // printInfo at its defaults.
                IMessage msg = _api.Commands.GET_PRINT_INFO(printHeadNumber, 0, timeoutMs);
                if (msg != null)
                    if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                    {
                        printInfo.ERROR = msg.Error;
                        printInfo.LABELINFO = new APCAPI.LABELINFO { ERROR = printInfo.ERROR };
                    }
                    else
                    {
                        byte[] data = msg.GetData();
                        // Layout: bytes 0-1 are prints performed and 2-3 are prints to perform,
                        // both high byte first on a little-endian host; the name runs from byte 4
                        // and leaves out the final byte. A 10-byte reply gives a 5-byte name from
                        // bytes 4 to 8. Six bytes is the minimum that is decoded.
                        if (data.Length > 5)
                        {
                            printInfo.HEAD_NUMBER = printHeadNumber;

                            printInfo.LABELINFO = new APCAPI.LABELINFO
                            {
                                PRINTS_PERFORMED = BitConverter.ToUInt16(new[] { data[1], data[0] }, 0),
                                PRINTS_TO_PERFORM = BitConverter.ToUInt16(new[] { data[3], data[2] }, 0),
                                LABEL_NAME = Encoding.UTF8.GetString(data.Skip(4).Take(data.Length - 5).ToArray())
                            };
                        }
                    }
            }
            catch (Exception ex)
            {
                // Only ErrorText is filled here, so callers that test ErrorId do not see
                // exceptions caught by this method.
                printInfo.ERROR = new Errors.ACPError { ErrorText = ex.Message };
            }
            return printInfo;
        }

        /// <summary>
        /// Raises information notification
        /// </summary>
        /// <param name="notification">Raises information notification</param>
        /// <returns>Results of call if call finished succsesfully</returns>
        public bool RAISE_NOTIFICATION(APCAPI.NOTIFICATION_TYPE notification)
        {
            // The payload is the info code as one byte followed by the INFO_DATA bytes, sent under
            // the NOTIFY_INFO id.
            var msgData = new List<byte> { (byte)notification.INFO_CODE };
            msgData.AddRange(notification.INFO_DATA);
            return _api.Commands.RAISE_NOTIFICATION(APCAPI.NOTIFICATIONID.NOTIFY_INFO, msgData.ToArray());
        }

        /// <summary>
        /// Retrieves DeviceInfo item
        /// </summary>
        /// <param name="key">Record key</param>
        public byte[] DEVICE_INFO_GET(APCAPI.DEVICEINFOKEY key)
        {
            IMessage msg = _api.Commands.DEVICE_INFO_GET(key);
            return msg.GetData();
        }

        /// <summary>
        /// Gets the Device Info value for the given Device Info Key value as a String  
        /// </summary>
        /// <param name="key">The key of the item you want to retrieve from the device</param>
        /// <returns></returns>
        public string DEVICE_INFO_GET_STRING(APCAPI.DEVICEINFOKEY key)
        {
            IMessage msg = _api.Commands.DEVICE_INFO_GET(key);
            // The column info for the key decides how Configuration turns the raw bytes into text.
            Configuration.strucColumnInfo info = _api.Configuration.GetColumnInfo(key);
            string value = _api.Configuration.GetStringFromBytes(info, msg.GetData());
            return value;
        }

        /// <summary>
        /// Retrieves Device info keys list
        /// </summary>
        /// <returns></returns>
        public APCAPI.DEVICEINFOKEY[] DEVICE_INFO_LISTKEYS()
        {
            List<APCAPI.DEVICEINFOKEY> deviceinfokeys = new List<APCAPI.DEVICEINFOKEY>();
            // The full set of enum values; each NUL-separated name from the device is matched
            // against their ToString names.
            IEnumerable<APCAPI.DEVICEINFOKEY> enumerableList = Enum.GetValues(typeof(APCAPI.DEVICEINFOKEY)).Cast<APCAPI.DEVICEINFOKEY>();
            IMessage msg = _api.Commands.DEVICE_INFO_LISTKEYS();
            foreach (byte[] b in msg.GetData().Separate(new byte[] { 0x00 }))
            {
                foreach (APCAPI.DEVICEINFOKEY element in enumerableList)
                {
                    // Matching is exact and case-sensitive, so names the enum does not know are
                    // dropped, and the device's order is kept.
                    if (Encoding.UTF8.GetString(b) == element.ToString())
                    {
                        deviceinfokeys.Add(element);
                        break;
                    }
                }
            }
            return deviceinfokeys.ToArray();
        }

        /// <summary>
        /// Retrieves DeviceInfo item value type
        /// </summary>
        /// <param name="deviceinfokey">Device info key</param>
        /// <returns>Results of call if call finished succsesfully</returns>
        public APCAPI.DEVICE_INFO_TYPE DEVICE_INFO_VALUETYPE(APCAPI.DEVICEINFOKEY deviceinfokey)
        {
            IMessage msg = _api.Commands.DEVICE_INFO_VALUETYPE(deviceinfokey);
            byte[] bts = msg.GetData();

            // Flags are read from bytes 0 and 1; the text fields start after the first three bytes
            // and are separated by 0x00, with field 0 as the unit and field 1 as the type range.
            IEnumerable<byte[]> result = bts.Skip(3).ToArray().Separate(new byte[] { 0x00 });
            var x = new List<byte>();
            for (var i = 2; i < result.Count(); i++)
            {
                if (i > 2) x.Add(0x00);
                x.AddRange(result.ToArray()[i]);
            }

            var structDeviceInfoType = new APCAPI.DEVICE_INFO_TYPE
            {
                IDLE_ONLY = bts[0] != 0,
                DEBUG = bts[1] != 0,
                UNIT = Encoding.UTF8.GetString(result.ToArray()[0]),
                TYPE_RANGE = Encoding.UTF8.GetString(result.ToArray()[1])
            };

            return structDeviceInfoType;
        }

        /// <summary>
        /// Call to clear the APC errors
        /// </summary>
        public bool RESET_ERRORS()
        {
            IMessage msg = _api.Commands.RESET_ERRORS();
            // Success means the device returned an empty payload; any returned data counts as
            // failure.
            return msg.GetData().Length == 0;
        }

        /// <summary>
        /// Runs a ribbon clear operation - total amount of MM to be rolled up on one button press
        /// </summary>
        /// <param name="mm12">Ribbon Length</param>
        public Errors.ACPError RIBBON_CLEAR(UInt16 mm12)
        {
            // The length argument is passed through unchanged, and the message's error object is
            // returned whether or not it is set.
            IMessage msg = _api.Commands.RIBBON_CLEAR(mm12);
            return msg.Error;
        }

        /// <summary>
        /// Gets application free RAM in bytes
        /// </summary>
        /// <returns>Free RAM in bytes</returns>
        public uint GET_FREE_MEMORY()
        {
            IMessage msg = _api.Commands.GET_FREE_MEMORY();
            byte[] memoryArray = msg.GetData();
            // The four bytes are used in received order, which is little-endian on a little-endian
            // host, unlike the high-byte-first counters elsewhere in this class.
            return BitConverter.ToUInt32(new[] { memoryArray[0], memoryArray[1], memoryArray[2], memoryArray[3] }, 0);
        }

        /// <summary>
        /// Resets serialization
        /// </summary>
        /// <returns></returns>
        public bool RESET_SERIALIZATION()
        {
            IMessage msg = _api.Commands.RESET_SERIALIZATION();
            // Success means an empty reply payload, as in RESET_ERRORS.
            return msg.GetData().Length == 0;
        }

        /// <summary>
        /// Pulls the print trigger
        /// </summary>
        public APCAPI.PRINTTRIGGER PRINT_TRIGGER()
        {
            IMessage result = _api.Commands.PRINT_TRIGGER();

            var printtrigger = new APCAPI.PRINTTRIGGER();

            if (!string.IsNullOrEmpty(result.Error.ErrorId))
            {
                printtrigger.ERROR = result.Error;
            }
            else
            {
                byte[] data = result.GetData();
                // Same counter layout as GET_PRINT_INFO (two high-byte-first UInt16 values);
                // replies shorter than four bytes leave both counts at zero.
                if (data.Length > 3)
                {
                    printtrigger.PRINTS_PERFORMED = BitConverter.ToUInt16(new[] { data[1], data[0] }, 0);
                    printtrigger.PRINTS_TO_PERFORM = BitConverter.ToUInt16(new[] { data[3], data[2] }, 0);
                }
            }
            return printtrigger;
        }

        /// <summary>
        /// Stops the label
        /// </summary>
        /// <param name="unload"></param>
        public APCAPI.STOPRESPONSE STOP(bool unload = false)
        {
            // Waits up to 8000 ms for the reply.
            IMessage result = _api.Commands.STOP(unload, 0, 8000);
            var msgresponse = new APCAPI.STOPRESPONSE();
            if (!string.IsNullOrEmpty(result.Error.ErrorId))
            {
                msgresponse.ERROR = result.Error;
            }
            else
            {
                byte[] data = result.GetData();
                if (data.Length != 0)
                    msgresponse.PRINTS_PERFORMED = BitConverter.ToUInt16(new[] { data[0], data[1] }, 0);
            }
            return msgresponse;
        }

        /// <summary>
        /// Reload the currently loaded label on the APC
        /// </summary>
        public APCAPI.LABELINFO LABEL_RELOAD()
        {
            // With no cached label name, the current label is first read back from the device and
            // stored in CurrentApiLabel, so the reload below knows what to load.
            if (_api.Commands.CurrentApiLabel.Labelinfo.LABEL_NAME == null)
            {
                var printInfo = new APCAPI.PRINT_INFO();
                IMessage msg = _api.Commands.GET_PRINT_INFO();
                if (msg != null)
                {
                    if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                    {
                        printInfo.ERROR = msg.Error;
                    }
                    else
                    {
                        byte[] data = msg.GetData();
                        // Same reply layout as GET_PRINT_INFO; a reply of five bytes or fewer
                        // leaves LABELINFO at its default, so the name stays null and no reload
                        // happens.
                        if (data.Length > 5)
                            printInfo.LABELINFO = new APCAPI.LABELINFO
                            {
                                PRINTS_PERFORMED = BitConverter.ToUInt16(new[] { data[1], data[0] }, 0),
                                PRINTS_TO_PERFORM = BitConverter.ToUInt16(new[] { data[3], data[2] }, 0),
                                LABEL_NAME = Encoding.UTF8.GetString(data.Skip(4).Take(data.Length - 5).ToArray())
                            };
                    }

                    _api.Commands.CurrentApiLabel.Labelinfo = printInfo.LABELINFO;
                    _api.Commands.CurrentApiLabel.Labelinfo.ERROR = printInfo.ERROR;
                }
            }

            //Make sure all variables are locked and confirmed
            VARIABLE_CONFIRMALL();

            if (_api.Commands.CurrentApiLabel.Labelinfo.LABEL_NAME != null)
            {
                // Reloads with the stored content type (Parser) and content, and keeps the cached
                // label info as the return value, copying in only an error from the reload.
                APCAPI.LABELINFO labelinfo = LABEL_LOAD(_api.Commands.CurrentApiLabel.Labelinfo, _api.Commands.CurrentApiLabel.Parser, _api.Commands.CurrentApiLabel.LabelContent);
                if (!string.IsNullOrEmpty(labelinfo.ERROR.ErrorId))
                    _api.Commands.CurrentApiLabel.Labelinfo.ERROR = labelinfo.ERROR;
            }

            return _api.Commands.CurrentApiLabel.Labelinfo;
        }

        public Errors.ACPError VARIABLE_CONFIRMALL()
        {
            // Reads every format variable and writes the same value back, which per VARIABLE_SET
            // locks it. It stops at the first write that reports an ErrorId and returns that
            // error. An empty list returns an error with no ErrorId.
            var acpErrors = new Errors.ACPError();
            var varlist = _api.Methods.VARIABLE_LISTKEYS(APCAPI.VARIABLELISTMODE.FORMATVARIABLES);
            foreach (string var in varlist)
            {
                APCAPI.VARIABLEINFO v = _api.Methods.VARIABLE_GET(var).VariableInfo;
                acpErrors = _api.Methods.VARIABLE_SET(v);
                if (!string.IsNullOrEmpty(acpErrors.ErrorId))
                {
                    break;
                }
            }
            return acpErrors;
        }

        /// <summary>
        /// Loads a new Label onto the APC
        /// </summary>
        public APCAPI.LABELINFO LABEL_LOAD(APCAPI.LABELINFO labelInfo)
        {
            // Loads by label info alone with content type MLI01, waiting up to 30000 ms.
            IMessage msg = _api.Commands.LABEL_LOAD(labelInfo, APCAPI.LABELCONTENTTYPE.MLI01, 0, 30000);
            if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                labelInfo.ERROR = msg.Error;
            return labelInfo;
        }

        public APCAPI.LABELINFO LABEL_LOAD(APCAPI.LABELINFO labelInfo, APCAPI.LABELCONTENTTYPE labelContentType, byte[] labelContent, uint offset, uint totalLength)
        {
            // Offset 0 starts a new upload for this name and discards any earlier partial content;
            // a non-zero offset only means "append", because chunks are appended in call order and
            // the offset value is not used as a position.
            if (offset == 0)
            {
                if (labelBytes.ContainsKey(labelInfo.LABEL_NAME))
                    labelBytes.Remove(labelInfo.LABEL_NAME);

                var l = new List<byte>();
                l.AddRange(labelContent);
                labelBytes.Add(labelInfo.LABEL_NAME, l);

                // A single chunk that already covers totalLength is sent at once without staying
                // in the buffer.
                if (!(l.Count < totalLength))
                {
                    labelBytes.Remove(labelInfo.LABEL_NAME);
                    return LABEL_LOAD(labelInfo, labelContentType, labelContent);
                }
            }
            else
            {
                // A non-zero offset with no earlier offset-0 chunk for this name throws
                // KeyNotFoundException from the dictionary indexer.
                List<byte> newlist = labelBytes[labelInfo.LABEL_NAME];
                newlist.AddRange(labelContent);

                labelBytes.Remove(labelInfo.LABEL_NAME);
                labelBytes.Add(labelInfo.LABEL_NAME, newlist);

                // Example: with totalLength 1000, chunks of 400, 400 and 200 bytes return
                // labelInfo unchanged twice, and the third call sends all 1000 bytes and clears
                // the entry.
                if (!(labelBytes[labelInfo.LABEL_NAME].ToArray().Length < totalLength))
                {
                    byte[] labelBytesToSend = labelBytes[labelInfo.LABEL_NAME].ToArray();
                    labelBytes.Remove(labelInfo.LABEL_NAME);
                    return LABEL_LOAD(labelInfo, labelContentType, labelBytesToSend);
                }
            }

            // The upload is still incomplete, so labelInfo is returned unchanged and nothing has
            // been sent.
            return labelInfo;
        }

        /// <summary>
        /// Loads a new Label onto the APC
        /// </summary>
        public APCAPI.LABELINFO LABEL_LOAD(APCAPI.LABELINFO labelInfo, APCAPI.LABELCONTENTTYPE labelContentType, byte[] labelContent)
        {
            // Sends the whole content in one command, waiting up to 30000 ms; a reply error is
            // copied into the returned label info.
            IMessage msg = _api.Commands.LABEL_LOAD(labelInfo, labelContentType, labelContent, 0, 30000);
            if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                labelInfo.ERROR = msg.Error;
            return labelInfo;
        }

        /// <summary>
        /// Retrieve the latest post view image off a printhead
        /// </summary>
        /// <param name="printhead">The print head to request the image from</param>
        /// <param name="showOffsets">Default = true, if true the red optimization offsets are drawn on the image, else the image will be cropped only where there is data</param>
        /// <returns> create image </returns>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public unsafe byte[] LABEL_POSTVIEW(byte printhead, APCAPI.IMAGEFORMAT imageformat = APCAPI.IMAGEFORMAT.PNG, bool showOffsets = true)
        {
            // The default row width in pixels; a TPH_TYPE device value of 2 selects 640 instead,
            // and the key is read only if the device lists it.
            int printHeadWidth = 672;

            if (_api.Commands.CheckDeviceInfoKey(APCAPI.DEVICEINFOKEY.TPH_TYPE.ToString()))
            {
                byte[] data = _api.Commands.DEVICE_INFO_GET(APCAPI.DEVICEINFOKEY.TPH_TYPE).GetData();
                if (data[0] == 2)
                {
                    printHeadWidth = 640;
                }
            }

            var msg = _api.Commands.LABEL_POSTVIEW(printhead, 0, 0, 12000);
            byte[] img = msg.GetData();
            // The row count comes from the package length the connection recorded for the
            // transfer, rounded up: 8400 bytes give (67200 + 671) / 672 = 100 rows at width 672.
            // The variable named imagewidth holds that row count and becomes the bitmap height.
            uint imageheight = _api.MultiplePackageLength;
            int imagewidth = (int)((imageheight * 8 + printHeadWidth - 1) / printHeadWidth);
            Bitmap image = null;
            // The first 10 bytes are a header and are dropped before the pixel data is compared
            // with the expected length.
            if (img.Length > 10)
                img = img.Skip(10).ToArray();
            image = new Bitmap(printHeadWidth, imagewidth, PixelFormat.Format24bppRgb);
            // Pixels are drawn only when the payload length matches the announced length;
            // otherwise the bitmap stays as created and the offset or crop step still runs on it.
            if (imageheight == img.Length)
            {
                // RAW returns the undecoded bytes only on a length match; on a mismatch RAW is
                // neither PNG nor BMP, so the method returns an empty array.
                if (imageformat == APCAPI.IMAGEFORMAT.RAW)
                {
                    image.Dispose();
                    return img;
                }

                int xpos = 0;
                int ypos = 0;
                int i = 0;
                // width is the row length in bytes at 3 bytes per pixel. It is used as the row
                // step instead of Stride; this is exact here because 672*3=2016 and 640*3=1920 are
                // already multiples of 4.
                int width = image.Width * 3;
                int height = image.Height;
                using (Graphics gfx = Graphics.FromImage(image))
                    gfx.FillRectangle(Brushes.White, new Rectangle(0, 0, width, height));
                BitmapData imageData = image.LockBits(new Rectangle(0, 0, width / 3, height), ImageLockMode.ReadWrite, image.PixelFormat);
                try
                {
                    var pixelDataAddr = (byte*)imageData.Scan0.ToPointer();
                    Int64 bytecount = img.Length;
                    while (i < bytecount)
                    {
                        byte imgbyte = img[i];
                        // Bits are read most significant first: a set bit gives a black pixel and
                        // a clear bit a white one, and subtracting the bit value exposes the next
                        // lower bit for the next comparison.
                        var iterator = 128;
                        while (iterator > 0.5)
                        {
                            if (imgbyte >= iterator)
                            {
                                var pixeldata = (str_PixelData*)(pixelDataAddr + xpos + ypos * width);
                                pixeldata->Blue = 0x000;
                                pixeldata->Red = 0x000;
                                pixeldata->Green = 0x000;
                                imgbyte -= (byte)iterator;
                            }
                            else
                            {
                                var pixeldata = (str_PixelData*)(pixelDataAddr + xpos + ypos * width);
                                pixeldata->Blue = 0xFF;
                                pixeldata->Red = 0xFF;
                                pixeldata->Green = 0xFF;
                            }
                            iterator /= 2;
                            xpos += 3;
                        }
                        // The row only wraps after a whole byte, which fits both widths: 672/8=84
                        // and 640/8=80 bytes per row.
                        if (xpos >= width)
                        {
                            xpos = 0;
                            ypos++;
                        }
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "", this);
                }
                image.UnlockBits(imageData);
            }

            // The three values arrive high byte first, so reversing them before ToUInt16 on a
            // little-endian host gives the numeric value.
            var printOptLenArr = CONFIG_GET(APCAPI.CONFIGKEY.PRINT_LENGTH).Reverse().ToArray();
            var accOffsetArr = CONFIG_GET(APCAPI.CONFIGKEY.ACCELERATION_OFFSET).Reverse().ToArray();
            var slowdwnOffsetArr = CONFIG_GET(APCAPI.CONFIGKEY.SLOW_DOWN_OFFSET).Reverse().ToArray();

            var printOptLen = BitConverter.ToUInt16(printOptLenArr, 0);
            var accOffset = BitConverter.ToUInt16(accOffsetArr, 0);
            var slwdwnOffset = BitConverter.ToUInt16(slowdwnOffsetArr, 0);

            float iheight = image.Height;
            // Rows per unit of print length: 100 rows with PRINT_LENGTH 50 gives 2, so an
            // acceleration offset of 5 puts startofbody at row 10 and a slow-down offset of 5 puts
            // endofbody at row 90.
            float ftResolution = (iheight / printOptLen);

            int startofbody = (int)(accOffset * ftResolution);
            float endofbody = iheight - (slwdwnOffset * ftResolution);
            int plotwidth = (int)Math.Abs(endofbody - startofbody);

            if (showOffsets)
            {
                using (var p = new Pen(Color.Red, 1))
                using (Graphics g = Graphics.FromImage(image))
                {
                    // The two red horizontal lines mark where the body between the acceleration
                    // and slow-down offsets begins and ends.
                    g.DrawLine(p, 0, startofbody, image.Width, startofbody);
                    g.DrawLine(p, 0, endofbody, image.Width, endofbody);
                }
            }
            else
            {
                int ystart = 0;
                // Cropping keeps only the rows that hold non-white pixels; the original bitmap is
                // disposed only when a replacement came back.
                var imgCropped = (Bitmap)CropImage(image, ref ystart);
                if (imgCropped != null)
                {
                    image.Dispose();
                    image = imgCropped;
                }
            }

            // Only PNG and BMP are written; the stream is read with ToArray, so its Position does
            // not affect the result.
            var m = new MemoryStream();
            if (imageformat == APCAPI.IMAGEFORMAT.PNG)
                image.Save(m, ImageFormat.Png);
            else if (imageformat == APCAPI.IMAGEFORMAT.BMP)
                image.Save(m, ImageFormat.Bmp);
            m.Position = 0;
            image.Dispose();
            return m.ToArray();
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        private static unsafe Image CropImage(Bitmap bmp, ref int yStart)
        {
            // Scans every pixel for any colour other than opaque white, since the alpha of this
            // 24bpp data is fixed at 0xFF. ybottom ends as the first row with content and ytop as
            // the row after the last one. Despite their names, the clone spans ybottom to ytop.
            Color c = Color.White;
            int ytop = 0;
            int xtop = bmp.Width;
            int xbottom = 0;
            int ybottom = bmp.Height;

            BitmapData srcData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, bmp.PixelFormat);
            var srcPtr = (byte*)(void*)srcData.Scan0;

            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    try
                    {
                        // Pixels are read as blue, green, red byte triples from the start of the
                        // current row; the row pointer advances by Stride after each row.
                        byte* curPtr = srcPtr + (x * 3);
                        byte sB = *curPtr; //Blue
                        byte sG = *(curPtr + 1); //Green
                        byte sR = *(curPtr + 2); //Red
                        byte sA = 0xFF; //Alpha (24bpp has none)
                        if ((c.A > 0.0 && (sB != c.B || sG != c.G || sR != c.R || sA != c.A)) || (c.A == 0.0 && sA != 0))
                        {
                            if (y < ybottom) ybottom = y;
                            if (y >= ytop) ytop = y + 1;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                srcPtr += srcData.Stride;
            }
            bmp.UnlockBits(srcData);
            // yStart receives the first content row, or the bitmap height if no content was found.
            yStart = ybottom;
            if (ybottom < ytop)
                return bmp.Clone(new Rectangle(0, ybottom, bmp.Width, (ytop - ybottom)), bmp.PixelFormat);
            // A blank image returns a clone of a bundled placeholder image rather than an empty
            // bitmap.
            return (Image)APCRes.noImage.Clone();
        }

        private Bitmap CropImage(Bitmap source, Rectangle section)
        {
            // Copies the given rectangle of the source into a new bitmap at its top-left corner.
            var bmp = new Bitmap(section.Width, section.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.DrawImage(source, 0, 0, section, GraphicsUnit.Pixel);
            return bmp;
        }

        /// <summary>
        /// Resets the ribbon feet counter to zero
        /// </summary>
        public bool RESET_RIBBON_COUNTER()
        {
            // Success is judged by an empty reply payload.
            IMessage msg = _api.Commands.RESET_RIBBON_COUNTER();
            return msg.GetData().Length == 0;
        }

        /// <summary>
        /// Sets Device Configuration 
        /// </summary>
        /// <param name="key">Key</param>
        public byte[] CONFIG_SET(APCAPI.CONFIGKEY key, byte[] value)
        {
            IMessage msg = _api.Commands.CONFIG_SET(key, value);
            return msg.GetData();
        }

        /// <summary>
        /// Sets the config key via the command interface passing in a String representation of the value
        /// </summary>
        /// <param name="key">configuration key - must be a known key on the APC</param>
        /// <param name="valueString">string version of value</param>
        /// <returns></returns>
        public string CONFIG_SET_STRING(APCAPI.CONFIGKEY key, string valueString)
        {
            // The string is converted according to the key's column info; when the conversion
            // flags invalidCast nothing is sent and an empty string is returned.
            Configuration.strucColumnInfo info = _api.Configuration.GetColumnInfo(key);
            bool invalidCast = false;
            byte[] valueBytes = _api.Configuration.GetBytesFromString(info, valueString, ref invalidCast);
            if (!invalidCast)
            {
                IMessage msg = _api.Commands.CONFIG_SET(key, valueBytes);
                // The value is read back from the device, so the result shows what the device
                // stored, not the input string.
                return CONFIG_GET_STRING(key);
            }

            return "";
        }

        /// <summary>
        /// Preleviert Device Configuration 
        /// </summary>
        /// <param name="key">Key</param>
        public byte[] CONFIG_GET(APCAPI.CONFIGKEY key)
        {
            IMessage msg = _api.Commands.CONFIG_GET(key);
            return msg.GetData();
        }

        /// <summary>
        /// Gets the Configuration value for the given Configuration Key value as a String  
        /// </summary>
        /// <param name="key">The key of the item you want to retrieve from the device</param>
        /// <returns></returns>
        public string CONFIG_GET_STRING(APCAPI.CONFIGKEY key)
        {
            // Same conversion path as DEVICE_INFO_GET_STRING, using the config key's column info.
            IMessage msg = _api.Commands.CONFIG_GET(key);
            Configuration.strucColumnInfo info = _api.Configuration.GetColumnInfo(key);
            string value = _api.Configuration.GetStringFromBytes(info, msg.GetData());
            return value;
        }

        /// <summary>
        /// Preleviert Config Datensatz Keysliste
        /// </summary>
        public APCAPI.CONFIGKEY[] CONFIG_LISTKEYS()
        {
            List<APCAPI.CONFIGKEY> configkeys = new List<APCAPI.CONFIGKEY>();
            IEnumerable<APCAPI.CONFIGKEY> enumerableList = Enum.GetValues(typeof(APCAPI.CONFIGKEY)).Cast<APCAPI.CONFIGKEY>();
            IMessage msg = _api.Commands.CONFIG_LISTKEYS();
            // Each NUL-separated name is kept only if it exactly matches a CONFIGKEY name; the
            // device's order is kept.
            foreach (byte[] b in msg.GetData().Separate(new byte[] { 0x00 }))
            {
                foreach (APCAPI.CONFIGKEY element in enumerableList)
                {
                    string msgresult = Encoding.UTF8.GetString(b);
                    if (msgresult == element.ToString())
                    {
                        configkeys.Add(element);
                        break;
                    }
                }
            }
            return configkeys.ToArray();
        }

        /// <summary>
        /// Returns true only if the device lists the key's name and that name is also a known enum
        /// member; it lists all keys on every call.
        /// </summary>
        public bool CONFIG_EXISTS(APCAPI.CONFIGKEY configkey)
        {
            List<APCAPI.CONFIGKEY> configkeys = new List<APCAPI.CONFIGKEY>();
            IEnumerable<APCAPI.CONFIGKEY> enumerableList = Enum.GetValues(typeof(APCAPI.CONFIGKEY)).Cast<APCAPI.CONFIGKEY>();
            IMessage msg = _api.Commands.CONFIG_LISTKEYS();
            foreach (byte[] b in msg.GetData().Separate(new byte[] { 0x00 }))
            {
                foreach (APCAPI.CONFIGKEY element in enumerableList)
                {
                    string msgresult = Encoding.UTF8.GetString(b);
                    if ((msgresult == element.ToString()) && (msgresult == configkey.ToString()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the Type information of the given Config Key from the device
        /// </summary>
        /// <param name="configkey">Key of the config item to get the type information of</param>
        public APCAPI.CONFIG_TYPE CONFIG_VALUETYPE(APCAPI.CONFIGKEY configkey)
        {
            IMessage msg = _api.Commands.CONFIG_VALUETYPE(configkey);
            byte[] bts = msg.GetData();

            // Flags come from bytes 0-2, then fields separated by 0x00: unit, type range, and the
            // rest of the value as the default.
            IEnumerable<byte[]> result = bts.Skip(3).ToArray().Separate(new byte[] { 0x00 });
            var x = new List<byte>();
            // Fields from index 2 on are joined again with 0x00, so a default value containing
            // zero bytes survives: fields [unit, range, "a", "b"] give default "a\0b".
            for (var i = 2; i < result.Count(); i++)
            {
                if (i > 2) x.Add(0x00);
                x.AddRange(result.ToArray()[i]);
            }

            var structConfigType = new APCAPI.CONFIG_TYPE
            {
                IDLE_ONLY = bts[0] != 0,
                RESTART_NEEDED = bts[1] != 0,
                DEBUG = bts[2] != 0,
                UNIT = Encoding.UTF8.GetString(result.ToArray()[0]),
                TYPE_RANGE = Encoding.UTF8.GetString(result.ToArray()[1]),
                DEFAULT_VALUE = x.ToArray()
            };

            return structConfigType;
        }

        /// <summary>
        /// Method for putting one or many filestorage chunks to file
        /// </summary>
        /// <param name="fileName">Filename</param>
        /// <param name="bytes">Bytea</param>
        public bool FILE_STORAGE_PUT(string fileName, byte[] bytes)
        {
            // Sends the whole byte array in one call, waiting up to 12000 ms; an empty reply means
            // success.
            return _api.Commands.FILE_STORAGE_PUT(fileName, bytes, true, 0, 12000).GetData().Length == 0;
        }

        /// <summary>
        /// Deletes bytea from file filestorage
        /// </summary>
        /// <param name="file">file to delete</param>
        /// <returns></returns>
        public bool FILE_STORAGE_DELETE(string file)
        {
            return _api.Commands.FILE_STORAGE_DELETE(file).GetData().Length == 0;
        }

        /// <summary>
        /// Checks if the given filename exists on the APC already
        /// </summary>
        /// <param name="fileName">Filename needs to be path/name.ext (ie: fonts/ARIAL10.ftx)</param>
        /// <returns></returns>
        public bool FILE_STORAGE_EXISTS(string fileName)
        {
            // Lists with the default arguments (directory LABELS) and compares names
            // case-insensitively; a listing error leaves FILE_NAMES null, which is treated as no
            // files.
            APCAPI.FILEINFO info = _api.Methods.FILE_STORAGE_LIST();
            foreach (string item in info.FILE_NAMES ?? new string[0])
                if (item.ToUpper() == fileName.ToUpper())
                    return true;
            return false;
        }

        /// <summary>
        /// List the filstorage directory to get the list of available files similar to a DIR command
        /// </summary>
        /// <param name="fileType">Specify the file type to list the contents of * for all</param>
        /// <param name="directory">Specify the directory to list * for all</param>
        /// <param name="filemode">Verbosity of the results -- use the FILEMODE enum</param>
        /// <returns></returns>
        public APCAPI.FILEINFO FILE_STORAGE_LIST(string fileType = "*", string directory = "LABELS", APCAPI.FILEMODE filemode = APCAPI.FILEMODE.FS_DIR_MODE_FILENAME)
        {
            IMessage msg = _api.Commands.FILE_STORAGE_LIST(fileType, directory, filemode);
            var structFileInfo = new APCAPI.FILEINFO();

            if (!string.IsNullOrEmpty(msg.Error.ErrorId))
            {
                structFileInfo.ERROR = msg.Error;
            }
            else
            {
                var files = new List<string>();
                // Lines are split on CR and LF removed, and a line that is empty or a lone NUL is
                // skipped. Each line may hold several comma-separated names, which are trimmed and
                // de-duplicated: "a.mli, b.mli\r\nc.mli\r\n\0" gives a.mli, b.mli and c.mli.
                var fileresult = Encoding.UTF8.GetString(msg.GetData()).Split('\r');
                foreach (string file in fileresult)
                {
                    var returnvalue = file.Replace("\n", "");
                    if ((returnvalue != "\0") && (returnvalue.Length > 0))
                    {
                        foreach (string s in returnvalue.Split(','))
                        {
                            if (!files.Contains(s.Trim()))
                                files.Add(s.Trim());
                        }
                    }
                }
                structFileInfo.FILE_NAMES = files.ToArray();
            }
            return structFileInfo;
        }

        public bool FILE_STORAGE_FREE()
        {
            // Uses a 300000 ms timeout for this command; success is a zero COMMAND_ERROR in the
            // response header.
            IMessage msg = _api.Commands.FILE_STORAGE_FREE("*", 0, 300000);
            return ((ResponseMessage)msg).Response.COMMAND_ERROR == 0;
        }
        
        /// <summary>
        /// Method for retrieving filestorage file chunks
        /// </summary>
        /// <param name="fileName">Filename</param>
        /// <returns>All bytea of file to bytea result</returns>
        public byte[] FILE_STORAGE_GET(string fileName)
        {
            byte[] bytes = _api.Commands.FILE_STORAGE_GET(fileName, 0, 12000).GetData();
            // The first 10 reply bytes are a header and are dropped, leaving only the file
            // content.
            byte[] buffer = bytes.ToList().Skip(10).ToArray();
            return buffer;
        }

        public string[] LIST_LABELS()
        {
            var lststring = new List<string>();
            IMessage msg = _api.Commands.LIST_LABELS();
            byte[] data = msg.GetData();
            // Each CR-separated line with LF removed is one label name; lines that are empty or a
            // lone NUL are skipped, and names are not trimmed or split on commas.
            var fileresult = Encoding.UTF8.GetString(data).Split('\r');
            foreach (string file in fileresult)
            {
                var returnvalue = file.Replace("\n", "");
                if ((returnvalue != "\0") && (returnvalue.Length > 0))
                    lststring.Add(returnvalue);
            }
            return lststring.ToArray();
        }

        public bool LABEL_EXISTS(string filename)
        {
            IMessage msg = _api.Commands.LABEL_EXISTS(filename);
            // Existence is inferred from the absence of an ErrorId in the reply.
            return string.IsNullOrEmpty(msg.Error.ErrorId);
        }

        public bool LABEL_CONFIG_PUT(string fileName, byte[] bytes)
        {
            // Below firmware 124 the label-config calls are not sent: put, delete and exists
            // return false, get returns an empty array and list returns a "Not supported" error.
            if (FirmwareVersion < 124)
                return false;
            else
            {
                return _api.Commands.LABEL_CONFIG_PUT(fileName, bytes, true, 0, 12000).GetData().Length == 0;
            }
        }

        public bool LABEL_CONFIG_DELETE(string file)
        {
            if (FirmwareVersion < 124)
                return false;
            else
            {
                return _api.Commands.LABEL_CONFIG_DELETE(file).GetData().Length == 0;
            }
        }

        public bool LABEL_CONFIG_EXISTS(string fileName)
        {
            if (FirmwareVersion < 124)
                return false;
            else
            {
                // A label file name is mapped to its config name, lower-cased with invariant rules
                // and ".mli" replaced by ".config", so "Label1.MLI" becomes "label1.config" before
                // a case-insensitive comparison.
                string alterFileName = fileName.ToLower(CultureInfo.InvariantCulture).Replace(".mli", ".config");

                APCAPI.FILEINFO info = _api.Methods.LABEL_CONFIG_LIST();
                foreach (string item in info.FILE_NAMES)
                    if (item.ToUpper() == alterFileName.ToUpper())
                        return true;
                return false;
            }
        }

        private int FirmwareVersion
        {
            get
            {
                if (_firmwareVersion == 0)
                {
                    // Parses the last line of the version text: the part before the first '-' with
                    // its dots removed, so "1.2.5-x" gives 125. An empty line leaves the cache at
                    // zero, and every gated method then treats the firmware as below 124.
                    string firmWareString = _api.Methods.GET_VERSION_INFORMATION(true);
                    if (firmWareString.Length > 0)
                    {
                        string[] splitParts = firmWareString.Split('-');
                        _firmwareVersion = Convert.ToInt32(splitParts[0].Replace(".", ""));
                    }
                }
                return _firmwareVersion;
            }
        }

        public APCAPI.FILEINFO LABEL_CONFIG_LIST(string fileType = "*", string directory = "CONFIG", APCAPI.FILEMODE filemode = APCAPI.FILEMODE.FS_DIR_MODE_FILENAME)
        {
            if (FirmwareVersion < 124)
            {
                return new APCAPI.FILEINFO { ERROR = new Errors.ACPError { ErrorText = "Not supported", } };
            }
            else
            {
                IMessage msg = _api.Commands.LABEL_CONFIG_LIST(fileType, directory, filemode);
                var structFileInfo = new APCAPI.FILEINFO();

                if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                {
                    structFileInfo.ERROR = msg.Error;
                }
                else
                {
                    var files = new List<string>();
                    // Parsed like FILE_STORAGE_LIST but without trimming or de-duplication, so
                    // spaces after commas stay part of the names.
                    string rx = Encoding.UTF8.GetString(msg.GetData());

                    string[] splitString = rx.Split('\r');

                    foreach (string file in splitString)
                    {
                        var returnvalue = file.Replace("\n", "");
                        if ((returnvalue != "\0") && (returnvalue.Length > 0))
                        {
                            string[] items = returnvalue.Split(',');
                            foreach (string s in items)
                            {
                                files.Add(s);
                            }
                        }
                    }
                    structFileInfo.FILE_NAMES = files.ToArray();
                }
                return structFileInfo;
            }
        }

        public byte[] LABEL_CONFIG_GET(string fileName)
        {
            if (FirmwareVersion < 124)
                return new byte[0];
            else
            {
                byte[] bytes = _api.Commands.LABEL_CONFIG_GET(fileName, 0, 12000).GetData();
                // As in FILE_STORAGE_GET, the 10-byte reply header is dropped.
                byte[] buffer = bytes.ToList().Skip(10).ToArray();
                return buffer;
            }
        }
        
        /// <summary>
        /// Function to update a result of a variable expression -- note this will Lock the variable
        /// The variable must be confirmed 
        /// </summary>
        /// <param name="variableinfo">Result to return</param>
        public Errors.ACPError VARIABLE_SET(APCAPI.VARIABLEINFO variableinfo, int timeoutMs)
        {
            // The type is sent as one byte alongside the name and the raw value bytes; a reply
            // without an ErrorId gives a fresh error object whose ErrorId is empty.
            IMessage result = _api.Commands.VARIABLE_SET((byte)variableinfo.VARIABLE_TYPE, variableinfo.VARIABLE_NAME, variableinfo.VARIABLE_VALUEBYTES, 0, timeoutMs);
            if (!string.IsNullOrEmpty(result.Error.ErrorId))
                return result.Error;
            return new Errors.ACPError();
        }

        /// <summary>
        /// Function to update a result of a variable expression -- note this will Lock the variable
        /// The variable must be confirmed 
        /// </summary>
        /// <param name="variableinfo">Result to return</param>
        public Errors.ACPError VARIABLE_SET(APCAPI.VARIABLEINFO variableinfo)
        {
            // Same as the timed overload, with the command layer's default timeout.
            IMessage result = _api.Commands.VARIABLE_SET((byte)variableinfo.VARIABLE_TYPE, variableinfo.VARIABLE_NAME, variableinfo.VARIABLE_VALUEBYTES);
            if (!string.IsNullOrEmpty(result.Error.ErrorId))
                return result.Error;
            return new Errors.ACPError();
        }

        public IVariable VARIABLE_GET(string key)
        {
            IMessage result = _api.Commands.VARIABLE_GET(key);
            byte[] bts = result.GetData();
            // The first reply byte selects the wrapper (0x01 VariableObject, 0x02 CounterObject,
            // 0x03 DateObject); any other value returns null, and an empty reply throws on the
            // index.
            switch (bts[0])
            {
                case 0x01:
                    return new VariableObject(result);
                case 0x03:
                    return new DateObject(result);
                case 0x02:
                    return new CounterObject(result);
            }
            return null;
        }

        /// <summary>
        /// Method Preleviert Variable Keysliste
        /// </summary>
        /// <param name="mode">Mode</param>
        public string[] VARIABLE_LISTKEYS(APCAPI.VARIABLELISTMODE mode)
        {
            IMessage result = _api.Commands.VARIABLE_LISTKEYS((byte)mode);
            byte[] bytes = result.GetData();

            var returnValue = new List<string>();
            // The decoded text is split on NUL into pairs, a non-empty leading field followed by
            // the name, and the extra ++i consumes the name. "x\0n1\0x\0n2\0" gives n1 and n2.
            for (var i = 0; i < Encoding.UTF8.GetString(bytes).Split('\0').Length; i++)
            {
                string temp = Encoding.UTF8.GetString(bytes).Split('\0')[i];
                if (temp != "")
                {
                    string temp2 = Encoding.UTF8.GetString(bytes).Split('\0')[++i];
                    returnValue.Add(temp2);
                }
            }
            // Empty names that came from the second field of a pair are removed here.
            return returnValue.ToArray().Where(var => var != "").ToArray();
        }

        /// <summary>
        /// Deletes a variable from the APC -- all Labels that use it will be corrupted
        /// </summary>
        /// <param name="labelname">Variable name to delete</param>
        public bool VARIABLE_DELETE(string labelname)
        {
            IMessage result = _api.Commands.VARIABLE_DELETE(labelname);
            // Success is judged by an empty reply payload.
            return result.GetData().Length == 0;
        }

        /// <summary>
        /// Method for putting one or many filestorage chunks to file
        /// </summary>
        /// <param name="fontName">Fontname</param>
        /// <param name="bytes">Bytea</param>
        public bool FONT_STORAGE_PUT(string fontName, byte[] bytes)
        {
            // Sends the whole font in one call with the command layer's defaults; an empty reply
            // means success.
            return _api.Commands.FONT_STORAGE_PUT(fontName, bytes).GetData().Length == 0;
        }

        /// <summary>
        /// Method for deleting one or many filestorage chunks to file
        /// </summary>
        /// <param name="font">Font</param>
        public bool FONT_STORAGE_DELETE(string font)
        {
            return _api.Commands.FONT_STORAGE_DELETE(font).GetData().Length == 0;
        }

        /// <summary>
        /// List the font directory to get the list of available files similar to a DIR command
        /// </summary>
        /// <param name="fontType">Specify the font type to list the contents of * for all</param>
        /// <param name="direcrory">Specify the directory to list * for all</param>
        /// <param name="filemode">Verbosity of the results -- use the FILEMODE enum</param>
        public APCAPI.FILEINFO FONT_STORAGE_LIST(string fontType = "*", string direcrory = "FONTS", APCAPI.FILEMODE filemode = APCAPI.FILEMODE.FS_DIR_MODE_FILENAME)
        {
            IMessage msg = _api.Commands.FONT_STORAGE_LIST(fontType, direcrory, filemode);
            var structFileInfo = new APCAPI.FILEINFO();

            if (!string.IsNullOrEmpty(msg.Error.ErrorId))
            {
                structFileInfo.ERROR = msg.Error;
            }
            else
            {
                var files = new List<string>();
                // Same line and comma parsing as FILE_STORAGE_LIST, with trimming and
                // de-duplication, applied to the font directory listing.
                var fileresult = Encoding.UTF8.GetString(msg.GetData()).Split('\r');
                foreach (string file in fileresult)
                {
                    var returnvalue = file.Replace("\n", "");
                    if ((returnvalue != "\0") && (returnvalue.Length > 0))
                    {
                        foreach (string s in returnvalue.Split(','))
                        {
                            if (!files.Contains(s.Trim()))
                                files.Add(s.Trim());
                        }
                    }
                }
                structFileInfo.FILE_NAMES = files.ToArray();
            }
            return structFileInfo;
        }

        /// <summary>
        /// Method for retrieving filestorage file chunks
        /// </summary>
        /// <param name="fontName">Font</param>
        /// <returns>All bytea of file to bytea result</returns>
        public byte[] FONT_STORAGE_GET(string fontName)
        {
            byte[] bytes = _api.Commands.FONT_STORAGE_GET(fontName, 0, 12000).GetData();
            // The 10-byte header is dropped, as for file storage.
            byte[] buffer = bytes.ToList().Skip(10).ToArray();
            return buffer;
        }

        public string[] LIST_FONTS()
        {
            var lststring = new List<string>();
            IMessage msg = _api.Commands.LIST_FONTS();
            byte[] data = msg.GetData();
            // Font names are separated by commas rather than lines; LF and NUL are removed from
            // each, empty entries are skipped, and the result is sorted with invariant-culture
            // ordering.
            var fileresult = Encoding.UTF8.GetString(data).Split(',');
            foreach (string file in fileresult)
            {
                var returnvalue = file.Replace("\n", "").Replace("\0", "");
                if ((returnvalue.Length > 0))
                    lststring.Add(returnvalue);
            }
            string[] returnlist = lststring.ToArray();
            Array.Sort(returnlist, StringComparer.InvariantCulture);
            return returnlist;
        }

        public bool FONT_EXISTS(string fontname)
        {
            IMessage msg = _api.Commands.FONT_EXISTS(fontname);
            // Existence is inferred from the absence of an ErrorId, as in LABEL_EXISTS.
            return string.IsNullOrEmpty(msg.Error.ErrorId);
        }

        public Errors.ACPError FONT_LOAD_VOLATILE(string fontname)
        {
            var mError = new Errors.ACPError();
            // Loads by name only, waiting up to 90000 ms; the result carries the error if one was
            // reported.
            IMessage msg = _api.Commands.FONT_LOAD(fontname, 0, 90000);
            if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                mError = msg.Error;
            return mError;
        }

        public APCAPI.FONTINFO FONT_LOAD(APCAPI.FONTINFO fontInfo, byte[] fontContent)
        {
            // Sends the font content with its info, waiting up to 90000 ms; an error is copied
            // into the returned info.
            IMessage msg = _api.Commands.FONT_LOAD(fontInfo, fontContent, 0, 90000);
            if (!string.IsNullOrEmpty(msg.Error.ErrorId))
                fontInfo.ERROR = msg.Error;
            return fontInfo;
        }

        public APCAPI.DIAGNOSTICSINFO DIAGNOSTICS(APCAPI.DIAGNOSTICS diagnostics, int timeout = 4000)
        {
            uint datalenth = 0;
            // A null data array is sent with length 0.
            if (diagnostics.DIAGNOSTICS_DATA != null)
                datalenth = (uint)diagnostics.DIAGNOSTICS_DATA.Length;

            IMessage msg = _api.Commands.DIAGNOSTICS((uint)diagnostics.DIAGNOSTICS_COMMAND, datalenth, diagnostics.DIAGNOSTICS_DATA, 0, timeout);

            byte respData = 0;
            // Only the first reply byte is kept as GPIO_STATE, and an empty reply gives 0; the
            // error is copied even when it is empty.
            if (msg.GetData().Length != 0)
                respData = msg.GetData()[0];
            return new APCAPI.DIAGNOSTICSINFO
            {
                ERROR = msg.Error,
                GPIO_STATE = respData
            };
        }

        public int[] DIAGNOSTICS_GPIO_OUT(APCAPI.DIAGNOSTICS_COMMAND cmd = APCAPI.DIAGNOSTICS_COMMAND.GPIO_OUT_ALL)
        {
            APCAPI.DIAGNOSTICS diag = new APCAPI.DIAGNOSTICS
            {
                DIAGNOSTICS_COMMAND = cmd
            };
            byte diagnosticsinfo = DIAGNOSTICS(diag).GPIO_STATE;
            // Expands the state byte into eight 0/1 values, least significant bit first: 0x05
            // gives [1,0,1,0,0,0,0,0].
            var ba = new BitArray(new[] { diagnosticsinfo });
            int[] results = ba.Cast<bool>().Select(bit => bit ? 1 : 0).ToArray();
            return results;
        }

        public int[] DIAGNOSTICS_GPIO_OUT(APCAPI.DIAGNOSTICS_COMMAND cmd, int timeout)
        {
            APCAPI.DIAGNOSTICS diag = new APCAPI.DIAGNOSTICS
            {
                DIAGNOSTICS_COMMAND = cmd
            };
            // Same expansion as the default overload, with a caller-supplied timeout passed to
            // DIAGNOSTICS.
            byte diagnosticsinfo = DIAGNOSTICS(diag, timeout).GPIO_STATE;
            var ba = new BitArray(new[] { diagnosticsinfo });
            int[] results = ba.Cast<bool>().Select(bit => bit ? 1 : 0).ToArray();
            return results;
        }

        /// <summary>
        /// Field order blue, green, red matches the byte order of a 24bpp GDI+ pixel, so a pointer
        /// to this struct at a pixel's first byte sets its three channels.
        /// </summary>
        private struct str_PixelData
        {
            internal byte Blue;
            internal byte Green;
            internal byte Red;
        }
    }
}

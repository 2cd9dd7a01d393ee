using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quavedex.SLIcAPI.Messages;
using System.Threading;

namespace Quavedex.SLIcAPI
{
    public partial class Commands
    {
        #region Firmware_Set
        /// <summary>
        /// Firmware_Set
        /// </summary>
        /// <param name="firmwareFile">The firmware file to update</param>
        /// <param name="md5">MD5 of the firmware file, calculated if empty</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Firmware_Set(string firmwareFile, string md5 = "", int timeoutMs = 40000)
        {
            List<byte> newfw = new List<byte>();
            if (System.IO.File.Exists(firmwareFile))
            {
                if (md5 == "")
                {
                    //Create an md5 if not passed
                    md5 = Shared.CreateMd5ForFile(firmwareFile);
                }

                //Load up the firmware file
                byte[] firmware = System.IO.File.ReadAllBytes(firmwareFile);

                //Format the data structure
                newfw.AddRange(Encoding.UTF8.GetBytes(firmwareFile));
                newfw.Add((byte)0);
                newfw.AddRange(Encoding.UTF8.GetBytes(md5));
                newfw.Add((byte)0);
                newfw.AddRange(Encoding.UTF8.GetBytes(firmware.Length.ToString()));
                newfw.Add((byte)0);
                newfw.AddRange(firmware);
            }
            return this.Firmware_Set(newfw.ToArray(), timeoutMs);
        }
        public IMessage Firmware_Set(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Update_Firmware, 
                DATA = data 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

         /// <summary>
        /// Command_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Command_List(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Command_List, 
                DATA = null 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);

        }


        #region Config_Reset
        /// <summary>
        /// Config_Reset
        /// </summary>
        /// <param name="defaults"></param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Reset(SLIcAPI.RestoreDefaults defaults = SLIcAPI.RestoreDefaults.All, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Reset, 
                DATA = new byte[]{(byte)defaults}
            }, timeoutMs);
            return this.Send(msg, timeoutMs, false);
        }
        #endregion

        #region File_Set
        /// <summary>
        /// File_Set
        /// </summary>
        /// <param name="data">The file data to upload</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage File_Set(byte[] data, int timeoutMs = 12000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.File_Set, 
                DATA = data 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region DeviceInfo_Exists
        /// <summary>
        /// DeviceInfo_Exists
        /// </summary>
        /// <param name="configKey">The device info key to check</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_Exists(string configKey, int timeoutMs = 4000)
        {
            string key = "DeviceInfo_Exists" + configKey;
            if (Api.Cache.ContainsKey(key))
            {
                return (IMessage)Api.Cache[key];
            }
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.DeviceInfo_Exists, 
                DATA = Encoding.UTF8.GetBytes(configKey)
            }, timeoutMs);
            IMessage response = this.Send(msg, timeoutMs, true);
            if ((int)response.Error.ID == 0)
                Api.Cache.Add(key, response);
            return response;
        }
        #endregion

        #region Config_Get
        /// <summary>
        /// Config_Get
        /// </summary>
        /// <param name="key">The configuration key to get</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Get(SLIcAPI.ConfigurationKey key, int timeoutMs = 4000)
        {
            return this.Config_Get(key.ToString(), timeoutMs);
        }
        /// <summary>
        /// Config_Get
        /// </summary>
        /// <param name="key">The configuration key to get</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Get(string key, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Get,
                DATA = Encoding.UTF8.GetBytes(key)
            }, timeoutMs);

            return Send(msg, timeoutMs, true);
        }

        /// <summary>
        /// Config_Get ALL
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Get(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Get
            }, timeoutMs);

            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Config_Exists
        /// <summary>
        /// Config_Exists
        /// </summary>
        /// <param name="configKey">The configuration key to check</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Exists(string configKey, int timeoutMs = 4000)
        {
            string key = "Config_Exists" + configKey;
            if (Api.Cache != null && Api.Cache.ContainsKey(key))
            {
                return (IMessage)Api.Cache[key];
            }
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Exists, 
                DATA = Encoding.UTF8.GetBytes(configKey) 
            }, timeoutMs);

            IMessage result = this.Send(msg, timeoutMs, true);

            if ((int)result.Error.ID == 0)
                Api.Cache.Add(key, result);

            return result;
        }
        #endregion

        #region Config_List
        /// <summary>
        /// Config_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_List(int timeoutMs = 4000)
        {
            string key = "Config_List";
            if (Api.Cache.ContainsKey(key))
            {
                return (IMessage)Api.Cache[key];
            }
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_List, 
                DATA = null
            }, timeoutMs);
            
            IMessage response = this.Send(msg, timeoutMs, true);
            
            if ((int)response.Error.ID == 0)
                Api.Cache.Add(key, response);

            return response;
        }
        #endregion

        #region Config_Type
        /// <summary>
        /// Config_Type
        /// </summary>
        /// <param name="key">The configuration key to get type on. If empty, command lists all values</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Type(SLIcAPI.ConfigurationKey key, int timeoutMs = 4000)
        {
            return this.Config_Type(key.ToString(), timeoutMs);
        }
        /// <summary>
        /// Config_Type
        /// </summary>
        /// <param name="key">The configuration key to get type on. If empty, command lists all values</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Type(string key = "", int timeoutMs = 4000)
        {
            string configType = "Config_Type" + key;
            if (Api.Cache.ContainsKey(configType))
            {
                return (IMessage)Api.Cache[configType];
            }
            COMMAND msg = new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Type };
            if (key.Length > 0)
                msg.DATA = Encoding.UTF8.GetBytes(key);
            
            Messages.CommandMessage command = new Messages.CommandMessage(msg, timeoutMs);
            IMessage response = this.Send(command, timeoutMs, true);
            
            if ((int)response.Error.ID == 0)
                Api.Cache.Add(configType, response);

            return response;
        }
        #endregion

        #region DeviceInfo_Type
        /// <summary>
        /// DeviceInfo_Type
        /// </summary>
        /// <param name="key">The device info key to get type on. If empty, command lists all values</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_Type(SLIcAPI.DeviceInfoKey key, int timeoutMs = 4000)
        {
            return this.DeviceInfo_Type(key.ToString(), timeoutMs);
        }
        /// <summary>
        /// DeviceInfo_Type
        /// </summary>
        /// <param name="key">The device info key to get type on. If empty, command lists all values</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_Type(string key = "", int timeoutMs = 4000)
        {
            COMMAND msg = new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.DeviceInfo_Type };
            if (key.Length > 0)
                msg.DATA = Encoding.UTF8.GetBytes(key);

            Messages.CommandMessage command = new Messages.CommandMessage(msg, timeoutMs);
            return this.Send(command, timeoutMs, true);
        }

        #endregion

        #region DeviceInfo_List
        /// <summary>
        /// DeviceInfo_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_List(int timeoutMs = 4000)
        {
            string key = "DeviceInfo_List";
            if (Api.Cache.ContainsKey(key))
            {
                return (IMessage)Api.Cache[key];
            }
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.DeviceInfo_List, 
                DATA = null
            }, timeoutMs);

            IMessage response = this.Send(msg, timeoutMs, true);

            if ((int)response.Error.ID == 0)
                Api.Cache.Add(key, response);

            return response;
        }
        #endregion

        #region DeviceInfo_Get
        /// <summary>
        /// DeviceInfo_Get
        /// </summary>
        /// <param name="key">The device info key to get</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_Get(SLIcAPI.DeviceInfoKey key, int timeoutMs = 4000)
        {
            return this.DeviceInfo_Get(key.ToString(), timeoutMs);
        }
        /// <summary>
        /// DeviceInfo_Get
        /// </summary>
        /// <param name="key">The device info key to get</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_Get(string key, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.DeviceInfo_Get,
                DATA = Encoding.UTF8.GetBytes(key)
            }, timeoutMs);

            return this.Send(msg, timeoutMs, true);
        }

        /// <summary>
        /// DeviceInfo_Get ALL
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage DeviceInfo_Get(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.DeviceInfo_Get
            }, timeoutMs);

            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Config_Backup
        /// <summary>
        /// Config_Backup
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Backup(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Backup 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region Config_Restore
        /// <summary>
        /// Config_Restore
        /// </summary>
        /// <param name="data">The backup file data to upload</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Restore(string data, int timeoutMs = 4000)
        {
            return this.Config_Restore(Encoding.UTF8.GetBytes(data), timeoutMs);
        }
        /// <summary>
        /// Config_Restore
        /// </summary>
        /// <param name="data">The backup file data to upload</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Restore(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Config_Restore, 
                DATA = data 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region Date_Set
        /// <summary>
        /// Date_Set
        /// </summary>
        /// <param name="data">The twelve character string representing the date. Two character year, two character month, two character day hour, two character minute and two characters seconds.</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Date_Set(string data, int timeoutMs = 4000)
        {
            return this.Date_Set(Encoding.UTF8.GetBytes(data), timeoutMs);
        }
        /// <summary>
        /// Date_Set
        /// </summary>
        /// <param name="data">The twelve character string representing the date. Two character year, two character month, two character day hour, two character minute and two characters seconds.</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Date_Set(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Date_Set,
                DATA = data
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region LogFile_Delete
        /// <summary>
        /// LogFile_Delete
        /// </summary>
        /// <param name="logfileName">The text Log file to delete</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Logfile_Delete(string logfileName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.LogFile_Delete, 
                DATA = Encoding.UTF8.GetBytes(logfileName)
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region LogFile_DeleteAll
        /// <summary>
        /// LogFile_DeleteAll
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Logfile_DeleteAll(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.LogFile_DeleteAll }, 
            timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region Logfile_Exists
        /// <summary>
        /// Logfile_Exists
        /// </summary>
        /// <param name="logfileName">The text Log file</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Logfile_Exists(string logfileName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Logfile_List, 
                DATA = Encoding.UTF8.GetBytes(logfileName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Logfile_Get
        /// <summary>
        /// Logfile_Get
        /// </summary>
        /// <param name="logfileName">The text Log file to return</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Logfile_Get(string logfileName, int timeoutMs = 12000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Logfile_Get,
                DATA = Encoding.UTF8.GetBytes(logfileName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Logfile_List
        /// <summary>
        /// Logfile_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Logfile_List(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Logfile_List
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Font_Delete
        /// <summary>
        /// Font_Delete
        /// </summary>
        /// <param name="fontName">The font to delete</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Font_Delete(string fontName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Font_Delete, 
                DATA = Encoding.UTF8.GetBytes(fontName) 
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Font_DeleteAll
        /// <summary>
        /// Font_DeleteAll
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Font_DeleteAll(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Font_DeleteAll
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }

        #endregion

        #region File_Delete
        /// <summary>
        /// File_Delete
        /// </summary>
        /// <param name="fileName">The file to delete</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage File_Delete(string fileName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.File_Delete, 
                DATA = Encoding.UTF8.GetBytes(fileName) 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region File_DeleteAll
        /// <summary>
        /// File_DeleteAll
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage File_DeleteAll(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.File_DeleteAll
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region File_Exists
        /// <summary>
        /// File_Exists
        /// </summary>
        /// <param name="fileName">The file</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage File_Exists(string fileName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.File_Exists, 
                DATA = Encoding.UTF8.GetBytes(fileName)
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region File_List
        /// <summary>
        /// File_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage File_List(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.File_List
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region Font_Set
        /// <summary>
        /// Font_Set
        /// </summary>
        /// <param name="data">Font data to upload</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Font_Set(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Font_Set, 
                DATA = data 
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_Set
        /// <summary>
        /// Label_Set
        /// </summary>
        /// <param name="data">SLA label data to upload. Filename(null) Quantity? ReverseSerialization?</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_Set(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_Set, 
                DATA = data 
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_Delete
        /// <summary>
        /// Label_Delete
        /// </summary>
        /// <param name="fileName">The SLA label to delete</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_Delete(string fileName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_Delete, 
                DATA = Encoding.UTF8.GetBytes(fileName) 
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_DeleteAll
        /// <summary>
        /// Label_DeleteAll
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_DeleteAll(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_DeleteAll
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }

        #endregion

        #region Font_Exists
        /// <summary>
        /// Font_Exists
        /// </summary>
        /// <param name="fontName">The font</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Font_Exists(string fontName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Font_Exists, 
                DATA = Encoding.UTF8.GetBytes(fontName) 
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_Exists
        /// <summary>
        /// Label_Exists
        /// </summary>
        /// <param name="fileName">The SLA label</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_Exists(string fileName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_Exists, 
                DATA = Encoding.UTF8.GetBytes(fileName) 
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Font_List
        /// <summary>
        /// Font_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Font_List(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Font_List
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region File_Get
        /// <summary>
        /// File_Get
        /// </summary>
        /// <param name="fileName">The file to return</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage File_Get(string fileName, int timeoutMs = 12000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.File_Get, 
                DATA = Encoding.UTF8.GetBytes(fileName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Font_Get
        /// <summary>
        /// Font_Get
        /// </summary>
        /// <param name="fontName">The Font to return</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Font_Get(string fontName, int timeoutMs = 12000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Font_Get, 
                DATA = Encoding.UTF8.GetBytes(fontName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_List
        /// <summary>
        /// Label_List
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_List(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_List
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Errors_Get
        /// <summary>
        /// Errors_Get
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Errors_Get(SLIcAPI.ErrorTypes errorTypes = SLIcAPI.ErrorTypes.All, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Errors_Get, 
                DATA = new byte[] { (byte)errorTypes }
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }

        #endregion

        #region Label_Get
        /// <summary>
        /// Label_Get
        /// </summary>
        /// <param name="labelName">The SLA or XML label to return, if SLA extension automatically added</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_Get(string labelName, int timeoutMs = 12000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_Get, 
                DATA = Encoding.UTF8.GetBytes(labelName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_Postview
        /// <summary>
        /// Label_Postview - Returns the post view image of the first label printed or current printing label.
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_Postview(int timeoutMs = 12000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Label_Postview
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }

        #endregion

        #region Config_Set
        /// <summary>
        /// Config_Set
        /// </summary>
        /// <param name="key">The configuration key to set</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Set(SLIcAPI.ConfigurationKey key, string value, int timeoutMs = 4000)
        {
            return this.Config_Set(key.ToString(), Encoding.UTF8.GetBytes(value), timeoutMs);
        }
        /// <summary>
        /// Config_Set
        /// </summary>
        /// <param name="key">The configuration key to set</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Set(SLIcAPI.ConfigurationKey key, byte[] value, int timeoutMs = 4000)
        {
            return Config_Set(key.ToString(), value, timeoutMs);
        }
        /// <summary>
        /// Config_Set
        /// </summary>
        /// <param name="key">The configuration key to set</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_Set(string key, byte[] value, int timeoutMs = 4000)
        {
            List<byte> options = new List<byte>();
            options.AddRange(Encoding.UTF8.GetBytes(key + "\0"));
            options.AddRange(value);

            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Config_Set,
                DATA = options.ToArray()
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Config_SetAll
        /// <summary>
        /// Config_SetAll
        /// </summary>
        /// <param name="value">Byte[] array of all key/value pairs separated with NULL</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Config_SetAll(byte[] value, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Config_SetAll,
                DATA = value
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Label_Quantity
        /// <summary>
        /// Label_Quantity
        /// </summary>
        /// <param name="data">Sets quantity of label to be printed when not printing SLA file name(NULL) Quantity</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Label_Quantity(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Label_Quantity,
                DATA = data
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region TriggerPrint
        /// <summary>
        /// TriggerPrint
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage TriggerPrint(int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.TriggerPrint,
                DATA = null
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Errors_Reset
        /// <summary>
        /// Errors_Reset
        /// </summary>
        /// <param name="errorTypes">Errors to reset</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Errors_Reset(SLIcAPI.ErrorTypes errorTypes = SLIcAPI.ErrorTypes.All, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Errors_Reset,
                DATA = new byte[] { (byte)errorTypes }
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        #endregion

        #region Reboot
        /// <summary>
        /// Reboot the device
        /// </summary>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Reboot(int timeoutMs = 4000)
        {
            this.Stop(false, 4000);

            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Reboot,
                DATA = null
            }, timeoutMs);
            return Send(msg, timeoutMs, false);
        }
        #endregion

        private IMessage Send(Messages.CommandMessage message, int timeoutMs = 0, bool awaitingResponse = true)
        {
            return Api.Send(message, timeoutMs, awaitingResponse);
        }

        #region Echo
        /// <summary>
        /// Echo
        /// </summary>
        /// <param name="data">The data for the device to return.</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Echo(string data, int timeoutMs = 4000)
        {
            return this.Echo(Encoding.UTF8.GetBytes(data), timeoutMs);
        }
        /// <summary>
        /// Echo
        /// </summary>
        /// <param name="data">The data for the device to return.</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Echo(byte[] data, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND() { 
                MESSAGE_TYPE = 16, 
                COMMAND_ID = CommandID.Echo, 
                DATA = data
            }, timeoutMs);
            return this.Send(msg, timeoutMs, true);
        }
        #endregion

        #region Stop
        /// <summary>
        /// Soft Stop
        /// </summary>
        /// <param name="unload">Unload the currently active job</param>
        /// <param name="timeoutMs">Command timeout</param>
        /// <returns></returns>
        public IMessage Stop(bool unload = false, int timeoutMs = 4000)
        {
            COMMAND msg;
            if(unload)
                msg = new COMMAND() { 
                    MESSAGE_TYPE = 16, 
                    COMMAND_ID = CommandID.Stop, 
                    DATA = null
                };
            else
                msg = new COMMAND()
                {
                    MESSAGE_TYPE = 16,
                    COMMAND_ID = CommandID.Stop,
                    DATA = new byte[] { 0x01 }
                };

            Messages.CommandMessage command = new Messages.CommandMessage(msg, timeoutMs);
            IMessage response = this.Send(command, timeoutMs, true);
            System.Threading.Thread.Sleep(1000);//no response is sent to verify if it switched to offline. Sleep to allow to process
            return response;
        }
        #endregion

        #region Variable Commands
        public IMessage Variable_Save(string variableName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_Save,
                DATA = Encoding.UTF8.GetBytes(variableName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        public IMessage Variable_Exists(string variableName, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_Exists,
                DATA = Encoding.UTF8.GetBytes(variableName)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        public IMessage Variable_Get(string name, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_Get,
                DATA = Encoding.UTF8.GetBytes(name)
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }
        public IMessage Variable_List(byte mode = 0, int timeoutMs = 4000)
        {
            Messages.CommandMessage msg = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_List,
                DATA = new[] { mode }
            }, timeoutMs);
            return Send(msg, timeoutMs, true);
        }

        public IMessage Variable_Set(Variables.IVariable variable, int timeoutMs = 4000)
        {
            return Variable_Set((byte)variable.VariableInfo.VariableType, variable.VariableInfo.Name, variable.VariableInfo.Value, timeoutMs);
        }
        public IMessage Variable_Set(byte type, string name, byte[] value, int timeoutMs = 4000)
        {
            List<byte> options = new List<byte>() { type };
            options.AddRange(Encoding.UTF8.GetBytes(name + "\0"));
            options.AddRange(value);
            options.Add(0);
            Messages.CommandMessage command = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_Set,
                DATA = options.ToArray()
            }, timeoutMs);
            return Send(command, timeoutMs, true);
        }
        public IMessage Variable_Set(byte type, string name, string[] values, int timeoutMs = 4000)
        {
            List<byte> options = new List<byte>() { type };
            options.AddRange(Encoding.UTF8.GetBytes(name + "\0"));
            foreach (string value in values)
                options.AddRange(Encoding.UTF8.GetBytes(value + "\0"));
            Messages.CommandMessage command = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_Set,
                DATA = options.ToArray()
            }, timeoutMs);
            return Send(command, timeoutMs, true);
        }
        public IMessage Variable_Set(byte type, string name, string value, int timeoutMs = 4000)
        {
            List<byte> options = new List<byte>() { type };
            options.AddRange(Encoding.UTF8.GetBytes(name + "\0"));
            options.AddRange(Encoding.UTF8.GetBytes(value + "\0"));
            Messages.CommandMessage command = new Messages.CommandMessage(new COMMAND()
            {
                MESSAGE_TYPE = 16,
                COMMAND_ID = CommandID.Variable_Set,
                DATA = options.ToArray()
            }, timeoutMs);
            return Send(command, timeoutMs, true);
        }
        #endregion

    }
}

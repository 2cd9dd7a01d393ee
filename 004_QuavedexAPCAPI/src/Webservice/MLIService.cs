using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Quavedex.APCAPI;
using static Quavedex.APCAPI.Errors;
using static Quavedex.APCAPI.Methods;
using Quavedex.APCAPI.Variables;
namespace Quavedex.APCAPI.Webservice
{
    /// <summary>
    /// MLI Web service.
    /// Therefore all methods need to be synchrone otherwise the order of execution on the labelprinter
    /// won't be the same as the one in which the webservice is called.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class MLIService : ICommands
    {
        /// <summary>
        /// Interface with the APCAPI
        /// </summary>
        public APCAPI Api { set; get; }

        public void NOTIFICATION(object sender, APCAPI.NOTIFICATIONID id, byte[] data, APCAPI.PrinterState previousState)
        {

        }
        public ACPError GET_LAST_ERROR()
        {
            return Get_Last_Error();
        }
        public byte[] ECHO(byte[] data)
        {
            if(Api != null)
            {
                Api.OnNotification -= NOTIFICATION;
                Api.OnNotification += NOTIFICATION;
            }
            return Echo != null ? Echo(data) : null;
        }
        public string GET_VERSION_INFORMATION(bool packageVersion = false)
        {
            return Get_Version_Information !=null ? Get_Version_Information(packageVersion) : null;
        }
        /// <summary>
        /// Get version information event
        /// </summary>
        public event GET_VERSION_INFORMATION_Event Get_Version_Information;

        public bool SET_VERSION_INFORMATION(string key)
        {
            return Set_Version_Information(key);
        }
        public bool SOFT_REBOOT()
        {
            return SoftReboot != null && SoftReboot();
        }
        public byte[] RETRIEVE_DIAGNOSTIC_LOG(APCAPI.MCU_IDENTIFIER identifier)
        {
            return Retrieve_Diagnostic_Log != null ? Retrieve_Diagnostic_Log(identifier) : null;
        }
        public APCAPI.DEVICE_STATUS GET_DEVICE_STATUS()
        {
            return Get_Device_Status();
        }
        public APCAPI.PENDING_ERRORS[] GET_PENDING_ERRORS()
        {
            return Get_Pending_Errors != null ? Get_Pending_Errors(): null;
        }
        public APCAPI.PRINT_INFO GET_PRINT_INFO(byte printHeadNumber, int timeoutMs)
        {
            return Get_Print_Info !=null?Get_Print_Info(printHeadNumber, timeoutMs): new APCAPI.PRINT_INFO();
        }
        public bool RAISE_NOTIFICATION(APCAPI.NOTIFICATION_TYPE notification)
        {
            return Raise_Notification != null && Raise_Notification(notification);
        }
        public NotificationsList NOTIFICATIONS_LIST()
        {
            return Notifications_List != null ? Notifications_List() : null;
        }
        public bool RESET_NOTIFICATIONS_LIST()
        {
            return Reset_Notifications_List != null && Reset_Notifications_List();
        }
        public byte[] DEVICE_INFO_GET(APCAPI.DEVICEINFOKEY key)
        {
            return Device_Info_Get != null ? Device_Info_Get(key) : null;
        }
        public APCAPI.DEVICEINFOKEY[] DEVICE_INFO_LISTKEYS()
        {
            return Device_Info_Listkeys != null ? Device_Info_Listkeys() : new APCAPI.DEVICEINFOKEY[0];
        }
        public APCAPI.DEVICE_INFO_TYPE DEVICE_INFO_VALUETYPE(APCAPI.DEVICEINFOKEY deviceinfokey)
        {
            return Device_Info_Valuetype !=null? Device_Info_Valuetype(deviceinfokey):new APCAPI.DEVICE_INFO_TYPE();
        }
        public ACPError RIBBON_CLEAR(ushort mm12)
        {
            return Ribbon_Clear != null ? Ribbon_Clear(mm12) : new ACPError();
        }
        public bool RESET_ERRORS()
        {
            return Reset_Errors != null && Reset_Errors();
        }
        public bool RESET_SERIALIZATION()
        {
            return Reset_Serialization != null && Reset_Serialization();
        }
        public bool RESET_RIBBON_COUNTER()
        {
            return Reset_Ribbon_Counter !=null && Reset_Ribbon_Counter();
        }
        public uint GET_FREE_MEMORY()
        {
            return (uint)(Get_Free_Memory !=null ?Get_Free_Memory():0);
        }
        public APCAPI.PRINTTRIGGER PRINT_TRIGGER()
        {
            return Print_Trigger !=null ? Print_Trigger() : new APCAPI.PRINTTRIGGER();
        }
        public APCAPI.STOPRESPONSE STOP(bool unload)
        {
            return Stop != null ? Stop(unload) : new APCAPI.STOPRESPONSE();
        }
        public byte[] LABEL_POSTVIEW(byte printhead, APCAPI.IMAGEFORMAT imageformat, bool showOffsets = true)
        {
            return Label_Postview !=null ? Label_Postview(printhead, imageformat, showOffsets) : (new byte[0] {});
        }
        public byte[] CONFIG_SET(APCAPI.CONFIGKEY key, byte[] value)
        {
            return Config_Set != null ? Config_Set(key, value) : null;
        }
        /// <summary>
        /// Config set event
        /// </summary>
        public event CONFIG_SET_Event Config_Set;

        public byte[] CONFIG_GET(APCAPI.CONFIGKEY key)
        {
            return Config_Get != null ? Config_Get(key) : null;
        }
        /// <summary>
        /// Config get event
        /// </summary>
        public event CONFIG_GET_Event Config_Get;

        public APCAPI.CONFIGKEY[] CONFIG_LISTKEYS()
        {
            return Config_Listkeys != null ? Config_Listkeys() : new APCAPI.CONFIGKEY[0];
        }
        /// <summary>
        /// Config list key event
        /// </summary>
        public event CONFIG_LISTKEYS_Event Config_Listkeys;

        public APCAPI.CONFIG_TYPE CONFIG_VALUETYPE(APCAPI.CONFIGKEY configkey)
        {
            return Config_Valuetype != null ? Config_Valuetype(configkey) : new APCAPI.CONFIG_TYPE();
        }
        /// <summary>
        /// Config valuetype event
        /// </summary>
        public event CONFIG_VALUETYPE_Event Config_Valuetype;

        public APCAPI.LABELINFO LABEL_LOAD(APCAPI.LABELINFO labelInfo)
        {
            return Label_Load != null ? Label_Load(labelInfo) : new APCAPI.LABELINFO();
        }
        /// <summary>
        /// Label load event
        /// </summary>
        public event LABEL_LOAD_Event Label_Load;

        /// <summary>
        /// Load a label from file, by filename, or the label contents, if not using the LABEL_SAVE stored files.
        /// </summary>
        /// <param name="labelInfo"></param>
        /// <param name="labelContent"></param>
        /// <returns>Label info of the loaded label</returns>
        public APCAPI.LABELINFO LABEL_LOAD_VOLATILE(APCAPI.LABELINFO labelInfo, APCAPI.LABELCONTENTTYPE parser, byte[] labelContent, uint offset, uint totalLength)
        {
            return Label_Load_Volatile !=null ? Label_Load_Volatile(labelInfo, parser, labelContent, offset, totalLength): new APCAPI.LABELINFO();
        }
        /// <summary>
        /// Label load volatile event
        /// </summary>
        public event LABEL_LOAD_VOLATILE_Event Label_Load_Volatile;

        /// <summary>
        /// Storage put event
        /// </summary>
        public event FILE_STORAGE_PUT_Event File_Storage_Put;

        public bool FILE_STORAGE_PUT(string fileName, byte[] bytes)
        {
            return File_Storage_Put!=null && File_Storage_Put(fileName, bytes);
        }
        /// <summary>
        /// Storage delete event
        /// </summary>
        public event FILE_STORAGE_DELETE_Event File_Storage_Delete;

        public bool FILE_STORAGE_DELETE(string file)
        {
            return File_Storage_Delete!=null && File_Storage_Delete(file);
        }
        /// <summary>
        /// Storage list
        /// </summary>
        public event FILE_STORAGE_LIST_Event File_Storage_List;

        public APCAPI.FILEINFO FILE_STORAGE_LIST(string fileType, string directory, APCAPI.FILEMODE filemode)
        {
            return File_Storage_List != null ? File_Storage_List(fileType, directory, filemode) : new APCAPI.FILEINFO();
        }
        /// <summary>
        /// Storage get event
        /// </summary>
        public event FILE_STORAGE_GET_Event File_Storage_Get;

        public byte[] FILE_STORAGE_GET(string fileName)
        {
            return File_Storage_Get != null ? File_Storage_Get(fileName) : null;
        }
        /// <summary>
        /// List stored labels
        /// </summary>
        public event LIST_LABELS_Event List_Labels;

        public string[] LIST_LABELS()
        {
            return List_Labels != null ? List_Labels() : null;
        }
        /// <summary>
        /// Label exists
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool LABEL_EXISTS(string fileName)
        {
            return Label_Exists !=null && Label_Exists(fileName);
        }
        /// <summary>
        /// Label exists event
        /// </summary>
        public event LABEL_EXISTS_Event Label_Exists;

        //FONTS
        public APCAPI.FILEINFO FONT_STORAGE_LIST(string fileType, string directory, APCAPI.FILEMODE filemode)
        {
            return Font_Storage_List != null ? Font_Storage_List(fileType, directory, filemode)
                : new APCAPI.FILEINFO();
        }

/// <summary>
        /// Load or download a font from file.
        /// </summary>
        /// <param name="fontinfo"></param>
        /// <param name="fontcontent"></param>
        /// <returns> Info of the loaded font file.</returns>
        public APCAPI.FONTINFO FONT_LOAD(APCAPI.FONTINFO fontinfo, byte[] fontcontent)
        {
            return Font_Load(fontinfo, fontcontent);
        }
        /// <summary>
        /// Font load event
        /// </summary>
        public event FONT_LOAD_Event Font_Load;

        /// <summary>
        /// Font load volatile, with font content, but without using the LABEL_SAVE storage procedure.
        /// </summary>
        /// <param name="fontName"></param>
        /// <returns></returns>
        public ACPError FONT_LOAD_VOLATILE (string fontName)
        { 
            return Font_Load_Volatile(fontName); 
        }
        /// <summary>
        /// Font load event
        /// </summary>
        public event FONT_LOAD_VOLATILE_Event Font_Load_Volatile ;

        /// <summary>
        /// List stored fonts.
        /// </summary>
        /// <returns></returns>
        public string [] LIST_FONTS()
        {
            return List_Fonts != null ? List_Fonts() : null;
        }
        /// <summary>
        /// List font event
        /// </summary>
        public event LIST_FONTS_Event List_Fonts;

        /// <summary>
        /// Check if a font exists.
        /// </summary>
        /// <param name="fontName"></param>
        /// <returns></returns>
        public bool FONT_EXISTS(string fontName)
        {
            return Font_Exists != null && Font_Exists(fontName);
        }
        /// <summary>
        /// Font exists event
        /// </summary>
        public event FONT_EXISTS_Event Font_Exists;

        /// <summary>
        /// Storage put event
        /// </summary>
        public event FONT_STORAGE_PUT_Event Font_Storage_Put;

        public bool FONT_STORAGE_PUT(string fontName, byte[] bytes)
        {
            return Font_Storage_Put != null && Font_Storage_Put(fontName, bytes);
        }
        /// <summary>
        /// Storage delete event
        /// </summary>
        public event FONT_STORAGE_DELETE_Event Font_Storage_Delete;

        public bool FONT_STORAGE_DELETE(string file)
        {
            return Font_Storage_Delete != null && Font_Storage_Delete(file);
        }
        /// <summary>
        /// Storage list
        /// </summary>
        public event FONT_STORAGE_LIST_Event Font_Storage_List;
       
        /// <summary>
        /// Storage get event
        /// </summary>
        public event FONT_STORAGE_GET_Event Font_Storage_Get;

        public byte[] FONT_STORAGE_GET(string fontName)
        {
            return Font_Storage_Get != null ? Font_Storage_Get(fontName) : null;
        }
		//VARIABLES
        public ACPError VARIABLE_SET(APCAPI.VARIABLEINFO variableinfo)
        {
            return Variable_Set != null ? Variable_Set(variableinfo) : new ACPError();
        }
        /// <summary>
        /// Variable set event
        /// </summary>
        public event VARIABLE_SET_Event Variable_Set;

        public IVariable VARIABLE_GET(string key)
        {
            return Variable_Get != null ? Variable_Get(key) : null;
        }
        /// <summary>
        /// Variable get event
        /// </summary>
        public event VARIABLE_GET_Event Variable_Get;

        public string[] VARIABLE_LISTKEYS(APCAPI.VARIABLELISTMODE mode)
        {
            return Variable_Listkeys != null ? Variable_Listkeys(mode) : new string[0];
        }
        /// <summary>
        /// Variable listkey event
        /// </summary>
        public event VARIABLE_LISTKEYS_Event Variable_Listkeys;



        public bool VARIABLE_DELETE(string key)
        {
            return Variable_Delete(key);
        }
        /// <summary>
        /// Variable delete event
        /// </summary>
        public event VARIABLE_DELETE_Event Variable_Delete;
        /// <summary>
        /// Get last error event
        /// </summary>
        public event GET_LAST_ERROR_Event Get_Last_Error;
        /// <summary>
        /// Echo event
        /// </summary>
        public event ECHO_Event Echo;

        /// <summary>
        /// Set_Version_Information event
        /// </summary>
        public event SET_VERSION_INFORMATION_Event Set_Version_Information;
        /// <summary>
        /// Soft reset event
        /// </summary>
        public event SOFT_REBOOT_Event SoftReboot;
        /// <summary>
        /// Retrieve diagnostic log event
        /// </summary>
        public event RETRIEVE_DIAGNOSTIC_LOG_Event Retrieve_Diagnostic_Log;
        /// <summary>
        /// Get device status event
        /// </summary>
        public event GET_DEVICE_STATUS_Event Get_Device_Status;
        /// <summary>
        /// Get pending errors event
        /// </summary>
        public event GET_PENDING_ERRORS_Event Get_Pending_Errors;
        /// <summary>
        /// Get print info event
        /// </summary>
        public event GET_PRINT_INFO_Event Get_Print_Info;
        /// <summary>
        /// Raise notification event
        /// </summary>
        public event RAISE_NOTIFICATION_Event Raise_Notification;
        /// <summary>
        /// Notifications list event
        /// </summary>
        public event NOTIFICATIONS_LIST_Event Notifications_List;
        /// <summary>
        /// Reset notifications event
        /// </summary>
        public event RESET_NOTIFICATIONS_LIST_Event Reset_Notifications_List;
        /// <summary>
        /// Device info get event
        /// </summary>
        public event DEVICE_INFO_GET_Event Device_Info_Get;
        /// <summary>
        /// Device info list keys event
        /// </summary>
        public event DEVICE_INFO_LISTKEYS_Event Device_Info_Listkeys;
        /// <summary>
        /// Device info value key event
        /// </summary>
        public event DEVICE_INFO_VALUETYPE_Event Device_Info_Valuetype;
        /// <summary>
        /// Resetting errors event
        /// </summary>
        public event RESET_ERRORS_Event Reset_Errors;
        /// <summary>
        /// Resettings serialization event
        /// </summary>
        public event RESET_SERIALIZATION_Event Reset_Serialization;
        /// <summary>
        /// Resettings ribbon counter event
        /// </summary>
        public event RESET_RIBBON_COUNTER_Event Reset_Ribbon_Counter;
        /// <summary>
        /// Clear print ribbon event
        /// </summary>
        public event RIBBON_CLEAR_Event Ribbon_Clear;
        /// <summary>
        /// Return free memory event
        /// </summary>
        public event GET_FREE_MEMORY_Event Get_Free_Memory;
        /// <summary>
        /// Print trigger event
        /// </summary>
        public event PRINT_TRIGGER_Event Print_Trigger;
        /// <summary>
        /// Stop event
        /// </summary>
        public event STOP_Event Stop;
        /// <summary>
        /// Get label postview event
        /// </summary>
        public event LABEL_POSTVIEW_Event Label_Postview;

        public delegate byte[] CONFIG_GET_Event(APCAPI.CONFIGKEY key);
        public delegate APCAPI.CONFIGKEY[] CONFIG_LISTKEYS_Event();
        public delegate byte[] CONFIG_SET_Event(APCAPI.CONFIGKEY key, byte[] value);
        public delegate APCAPI.CONFIG_TYPE CONFIG_VALUETYPE_Event(APCAPI.CONFIGKEY configkey);
        public delegate byte[] DEVICE_INFO_GET_Event(APCAPI.DEVICEINFOKEY key);
        public delegate APCAPI.DEVICEINFOKEY[] DEVICE_INFO_LISTKEYS_Event();
        public delegate APCAPI.DEVICE_INFO_TYPE DEVICE_INFO_VALUETYPE_Event(APCAPI.DEVICEINFOKEY deviceinfokey);
        public delegate byte[] ECHO_Event(byte[] data);
        public delegate bool FILE_STORAGE_DELETE_Event(string file);
        public delegate byte[] FILE_STORAGE_GET_Event(string fileName);
        public delegate APCAPI.FILEINFO FILE_STORAGE_LIST_Event(string fileType, string directory, APCAPI.FILEMODE filemode);
        public delegate bool FILE_STORAGE_PUT_Event(string fileName, byte[] bytes);
        public delegate bool FONT_EXISTS_Event(string labelName);
        public delegate APCAPI.FONTINFO FONT_LOAD_Event(APCAPI.FONTINFO fontInfo, byte[] fontContent);
        public delegate ACPError FONT_LOAD_VOLATILE_Event(string fontname);
        public delegate bool FONT_STORAGE_DELETE_Event(string file);
        public delegate byte[] FONT_STORAGE_GET_Event(string fileName);
        public delegate APCAPI.FILEINFO FONT_STORAGE_LIST_Event(string fontType, string directory, APCAPI.FILEMODE filemode);
        public delegate bool FONT_STORAGE_PUT_Event(string fileName, byte[] bytes);
        public delegate APCAPI.DEVICE_STATUS GET_DEVICE_STATUS_Event();
        public delegate uint GET_FREE_MEMORY_Event();
        public delegate ACPError GET_LAST_ERROR_Event();
        public delegate APCAPI.PENDING_ERRORS[] GET_PENDING_ERRORS_Event();
        public delegate APCAPI.PRINT_INFO GET_PRINT_INFO_Event(byte printHeadNumber, int timeoutMs);
        public delegate string GET_VERSION_INFORMATION_Event(bool packageVersion = false);
        public delegate bool LABEL_EXISTS_Event(string labelName);
        public delegate APCAPI.LABELINFO LABEL_LOAD_Event(APCAPI.LABELINFO labelInfo);
        public delegate APCAPI.LABELINFO LABEL_LOAD_VOLATILE_Event(APCAPI.LABELINFO labelInfo, APCAPI.LABELCONTENTTYPE parser, byte[] labelContent, uint offset, uint totalLength);
        public delegate byte[] LABEL_POSTVIEW_Event(byte printhead, APCAPI.IMAGEFORMAT imageformat, bool showOffsets = true);
        public delegate string[] LIST_FONTS_Event();
        public delegate string[] LIST_LABELS_Event();
        public delegate NotificationsList NOTIFICATIONS_LIST_Event();
        public delegate APCAPI.PRINTTRIGGER PRINT_TRIGGER_Event();
        public delegate bool RAISE_NOTIFICATION_Event(APCAPI.NOTIFICATION_TYPE notification);
        public delegate bool RESET_ERRORS_Event();
        public delegate bool RESET_NOTIFICATIONS_LIST_Event();
        public delegate bool RESET_RIBBON_COUNTER_Event();
        public delegate bool RESET_SERIALIZATION_Event();
        public delegate byte[] RETRIEVE_DIAGNOSTIC_LOG_Event(APCAPI.MCU_IDENTIFIER identifier);
        public delegate ACPError RIBBON_CLEAR_Event(ushort mm12);
        public delegate bool SET_VERSION_INFORMATION_Event(string key);
        public delegate bool SOFT_REBOOT_Event();
        public delegate APCAPI.STOPRESPONSE STOP_Event(bool unload);
        public delegate bool VARIABLE_DELETE_Event(string key);
        public delegate IVariable VARIABLE_GET_Event(string key);
        public delegate string[] VARIABLE_LISTKEYS_Event(APCAPI.VARIABLELISTMODE mode);
        public delegate ACPError VARIABLE_SET_Event(APCAPI.VARIABLEINFO variableinfo);
    }
}

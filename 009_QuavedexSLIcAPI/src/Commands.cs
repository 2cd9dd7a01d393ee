using Quavedex.SLIcAPI.Messages;
using System;
using Log = log4net.ILog;

namespace Quavedex.SLIcAPI
{
    // Enum maps to the available commands
    // The first command in the list must be 0 and each additional value increases by 1.
    // DO NOT CHANGE THE NUMBER ASSIGNMENTS ONCE PUBLISHED
    public partial class Commands
    {
        public enum CommandID
        {
            Command_List,
            Config_Backup,
            Config_Exists,
            Config_Get,
            Config_List,
            Config_Reset,
            Config_Restore,
            Config_Set,
            Config_SetAll,
            Config_Type, 
            Date_Set, 
            DeviceInfo_Exists,
            DeviceInfo_Get, 
            DeviceInfo_List, 
            DeviceInfo_Type, 
            Diagnostics,
            Echo,
            Errors_Get,
            Errors_Reset,
            Find_Devices, //No API yet - Refer to UDP API
            File_Delete,
            File_DeleteAll,
            File_Exists,
            File_Get,
            File_List,
            File_Set,
            Firmware_Set,
            Font_Delete,
            Font_DeleteAll,
            Font_Exists,
            Font_Get,
            Font_List,
            Font_Set,
            Label_Delete,
            Label_DeleteAll,
            Label_Exists,
            Label_Get,
            Label_List,
            Label_Postview,
            Label_Set,
            Label_Quantity, 
            LogFile_Delete,
            LogFile_DeleteAll,
            Logfile_Get,
            Logfile_List,
            Reboot,                             // Reboot the device 
            Ribbon_Clear,
            Ribbon_Reset,
            Serialization_Add,
            Serialization_Reset,
            Status_Get,
            Stop, 
            TriggerPrint,
            Update_Firmware,
            Variable_Exists,
            Variable_Get,
            Variable_List,
            Variable_Set,
            Variable_Save 
        }
    }
}

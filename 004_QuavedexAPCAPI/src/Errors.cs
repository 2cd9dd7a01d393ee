using System;
using Quavedex.APCAPI.Messages;
// ReSharper disable InconsistentNaming

namespace Quavedex.APCAPI
{
  public static class Errors
  {
    public struct ACPError
    {
      public string CommandText;
      public string ErrorId;
      public string ErrorText;
    }

    // Enum types searched by ErrorEnumText, in lookup order
    private static readonly Type[] ErrorEnumTypes =
    {
      typeof (ERROR_MACHINE),
      typeof (ERROR_LABEL),
      typeof (COMMAND_ERROR_ID),
      typeof (ERROR_APC),
      typeof (ERROR_SERIAL_FLASH),
      typeof (ERROR_FONT_RENDER),
      typeof (ERROR_HYST),
      typeof (ERROR_FPGA_FIRMWARE),
      typeof (ERROR_NVRAM),
      typeof (ERROR_FPGA),
      typeof (ERROR_FONT)
    };

    internal static ACPError CheckResponseForError(string commandText, IMessage ret)
    {
      var err = new ACPError();
      if (ret is ResponseMessage && ((ResponseMessage) ret).ErrorID > 0)
      {
        err.ErrorId = ((ResponseMessage) ret).ErrorID.ToString("X4");
        err.ErrorText = ErrorEnumText(((ResponseMessage) ret).ErrorID);
        err.CommandText = commandText;
      }
      return err;
    }

    public static string APCRes_ErrorDetail(int errorId, System.Globalization.CultureInfo culture)
    {
      string ret = ErrorEnumText(errorId);
      return APCAPI.GetString("ErrorDetail_" + ret, culture);
    }

    // Retrieve the string value
    public static string FSErrorEnumText(int errorId)
    {
      try
      {
        string name = EnumName(typeof (NOTIFICATION_FREESCALE_ERROR_ID), errorId);
        if (name != null) return name;
      }
      catch (Exception)
      {
      }
      return "ERROR_" + errorId.ToString("X4");
    }

    // Retrieve the string value
    public static string ErrorEnumText(int errorCode)
    {
      try
      {
        foreach (Type enumType in ErrorEnumTypes)
        {
          string name = EnumName(enumType, errorCode);
          if (name != null) return name;
        }
      }
      catch (Exception)
      {
      }
      return "ERROR_" + errorCode.ToString("X4");
    }

    // Name of the member of enumType whose value equals code, or null
    private static string EnumName(Type enumType, int code)
    {
      foreach (object value in Enum.GetValues(enumType))
        if ((int) value == code)
          return value.ToString();
      return null;
    }


    public enum NOTIFICATION_RENESAS_ERROR_ID
    {
      APC_ERROR_CARRIAGE_LOST = 1, /* caused by lost 24V or inhibit pulses */
      APC_ERROR_CASE_SENSOR = 2, /* printing without case */
      APC_ERROR_RIBBON_SENSOR = 3, /* printing without ribbon */
      APC_ERROR_HC_INIT_FAILED = 4, /* may be last error if first error raises a reset */
      APC_ERROR_HC_CONFIG_FAILED = 5, /* may be last error if first error raises a reset */
      APC_ERROR_NVRAM_RESET_OCCURED = 6
    }

    public enum NOTIFICATION_FREESCALE_ERROR_ID
    {
      APC_ERROR_OPENING_GPIO = 1,
      APC_ERROR_SD_INIT = 2,
      APC_ERROR_SD_PROTECTED = 3,
      APC_ERROR_SD_MFS_INIT = 4,
      APC_ERROR_SD_MFS_OPEN = 5,
      APC_ERROR_SD_MFS_COMPATIBLE = 6,
      APC_ERROR_SD_NOT_INSTALLED = 7,
      APC_ERROR_SD_MFS_FORMAT_DIR = 8,
      APC_ERROR_SD_UNINSTALLING_MFS = 9,
      APC_ERROR_SD_FORMAT = 10,
      APC_ERROR_SD_CREATE_DIR = 11,
      APC_ERROR_SD_CHANGE_DIR = 12,
      APC_ERROR_SD_ASSIGNING_MEMORY = 13,
      APC_ERROR_SD_PATH = 14,
      APC_ERROR_SD_FILE_IO = 15,
      APC_ERROR_SD_CANOT_OPEN_FILE = 16,
      APC_ERROR_SD_DELETING_FILE = 17
    }

    /// <summary>
    ///   errors that occur while parsing a valid command packet
    ///   - the error value is returned in a RESPONSE packet
    /// </summary>
    public enum COMMAND_ERROR_ID
    {
      ERROR_COMMAND_INVALIDPAYLOAD = 0x1000, /* I=0x1000 F=0x1000 */
      ERROR_COMMAND_NOT_READY = 0x1001, /* I=0x1001 F=0x1001 command cannot be executed in detected state */
      ERROR_COMMAND_REFUSED = 0x1002, /* I=0x1002 F=0x1002 command/mode was refused e.g. programming variable while payload printing */
      ERROR_COMMAND_NOT_IDLE = 0x1003, /* I=0x1003 F=     */
      ERROR_COMMAND_INVALID_KEY = 0x1004, /* I=0x1004 F=     */
      ERROR_COMMAND_UNKNOWN_KEY = 0x1005, /* I=0x1005 F=     */
      ERROR_COMMAND_VALUE_OUT_OF_RANGE = 0x1006, /* I=0x1006 F=     */
      ERROR_COMMAND_PIC_UPDATE = 0x1007, /* I=0x1007 F=     */
      ERROR_COMMAND_SERIALDATABUFFER = 0x1008 /* I=0x1008 F=     */
    }

    public enum ERROR_BARCODE
    {
      ERROR_BARCODE_RSS = 0x1d00, /* I=0x1d00 F=     */
      ERROR_BARCODE_EAN = 0x1d01, /* I=0x1d01 F=     */
      ERROR_BARCODE_ITF14 = 0x1d02, /* I=0x1d02 F=     */
      ERROR_BARCODE_CODE = 0x1d03, /* I=0x1d03 F=     */
      ERROR_BARCODE_DATAMATRIX = 0x1d04, /* I=0x1d04 F=     */
      ERROR_BARCODE_QR = 0x1d05, /* I=0x1d05 F=     */
      ERROR_BARCODE_HANXIN = 0x1d06 /* I=0x1d06 F=     */
    }

    public enum ERROR_CONFIG
    {
      ERROR_CONFIG_LOCALE = 0x1e00 /* I=0x1e00 F=     */
    }

    public enum ERROR_FONT
    {
      ERROR_FONT_OK_INCOMPLETE = 0x1b00, /* I=0x1b00 F=0x1b00 Archive complete, but there are missing fonts */
      ERROR_FONT_LONG = 0x1b01, /* I=0x1b01 F=0x1b01 Length mismatch, or data length exceeds font area */
      ERROR_FONT_NOT_CONTIGUOUS = 0x1b02, /* I=0x1b02 F=0x1b02 This shouldn't happen, but if we don't receive the first packet in sequence first, WE don't know how to start the font. */
      ERROR_FONT_OOM = 0x1b03, /* I=0x1b03 F=0x1b03 OOM */
      ERROR_FONT_CRC_MISMATCH = 0x1b04, /* I=0x1b04 F=0x1b04 this font failed to verify upon the final packet. */
      ERROR_FONT_SAVE = 0x1b05, /* I=0x1b05 F=0x1b05 error related to the file IO for SAVE, i.e. failed to write contents to file */
      ERROR_FONT_NULL = 0x1b06, /* I=0x1b06 F=0x1b06 error related to the file IO for SAVE, i.e. failed to write contents to file */
      ERROR_FONT_USER = 0x1b07, /* I=0x1b07 F=   */
      ERROR_FONT_TOO_BIG = 0x1b08, /* I=0x1b08 F=   */
      ERROR_FONT_FONTNUMBER = 0x1b09 /* I=0x1b09 F=  */
    }

    /// <summary>
    ///   ------- RENDERING ERRORS -----------------------------------------------------
    /// </summary>
    public enum ERROR_FONT_RENDER
    {
      ERROR_FONT_CRC = 0x1500, /* I=0x1500 F=0x1500 CRC ERROR IN RENDER LINE   */
      ERROR_FONT_ALLOC = 0x1501, /* I=0x1501 F=0x1501 RENDER FAILED TO ALLOC MEM */
      ERROR_FONT_FONTFUSION = 0x1502, /* I=0x1502 F=0x1502  I=0x1502 F=0x1502 font fusion error triggered first-pass function */
      ERROR_FONT_SIZE = 0x1503 /* I=0x1503 F=0x1503 render line level reset. we have to line */
    }

    /// <summary>
    ///   ------- SYSTEM ERRORS -----------------------------------------------------
    /// </summary>
    public enum ERROR_SERIAL_FLASH
    {
      ERROR_SERIAL_FLASH_GENERIC = 0x1600 /* We have no more detail known at this point */
    }

    public enum ERROR_LABEL
    {
      ERROR_LABEL_OK_INCOMPLETE = 0x1700, // fatal I=0x1700 F=0x1700 Archive complete, but there are missing labels.
      ERROR_LABEL_SHORT = 0x1701, //  fatal                         Length mismatch, or data length exceeds label area
      ERROR_LABEL_OOM = 0x1702, //  fatal     
      ERROR_LABEL_LONG = 0x1703, //  fatal
      ERROR_LABEL_NOT_CONTIGUOUS = 0x1704, //  fatal
      ERROR_LABEL_PARSE = 0x1705, //  fatal
      ERROR_LABEL_PARSER_UNKNOWN = 0x1706, //  fatal
      ERROR_LABEL_NOT_LOADED = 0x1707, //  fatal
      ERROR_LABEL_NOT_READY = 0x1708, // fatal I=0x1708 F=0x1708 This shouldn't happen, but if we don't receive the first packet in sequence first, WE don't know how to start the archive.
      ERROR_LABEL_BOOT = 0x1709, //  fatal     I=0x1709 F=0x1709 problems?
      ERROR_LABEL_EXISTS = 0x170A, // fatal  Not Fatal, but you might want to know?             <- I=0x170A F=0x170A This label already exists.
      ERROR_LABEL_NULL = 0x170B, // fatal               <- I=0x170B F=0x170B no error
      ERROR_LABEL_SERIALIZATION = 0x170C, // fatal I=0x170C F=0x170C error while attempting to serialize a label
      ERROR_LABEL_OFFSET = 0x170D, // fatal I=0x170D F=0x170D there is an error in the header block.
      ERROR_LABEL_FONT = 0x170E // fatal I=0x170E F=0x170E label failed font standalone verification
    }

    public enum ERROR_NVRAM
    {
      ERROR_NVRAM_VERSION_MISMATCH = 0x1A00, /* I=0x1A00 F=       */
      ERROR_NVRAM_CRC_MISMATCH = 0x1A01 /* I=0x1A01 F=     */
    }

    public enum ERROR_FPGA
    {
      ERROR_FPGA_RANGE_LOW = 0x1100, /* I=0x1100 F=0x1100 */
      ERROR_FPGA_RANGE_HIGH = 0x1101 /* I=0x1101 F=0x1101 */
    }

    public enum ERROR_FPGA_FIRMWARE
    {
      ERROR_FPGA_FIRMWARE_OK_INCOMPLETE = 0x1200, /* I=0x1200 F=0x1200 Archive complete, but there are missing fonts */
      ERROR_FPGA_FIRMWARE_LONG = 0x1201, /* I=0x1201 F=0x1201 Length mismatch, or data length exceeds font area */
      ERROR_FPGA_FIRMWARE_OOM = 0x1202, /* I=0x1202 F=0x1202 OOM */
      ERROR_FPGA_FIRMWARE_NOT_CONTIGUOUS = 0x1203, /* I=0x1203 F=0x1203 This shouldn't happen, but if we don't receive the first packet in sequence first, WE don't know how to start the font. */
      ERROR_FPGA_FIRMWARE_SIZE = 0x1204, /* I=0x1204 F=0x1204 fpga must reset itself now to free up the flash. */
      ERROR_FPGA_FIRMWARE_CRC_MISMATCH = 0x1205, /* I=0x1205 F=0x1205 this font failed to verify upon the final packet. */
      ERROR_FPGA_FIRMWARE_SAVE = 0x1206, /* I=0x1206 F=0x1206 error related to the file IO for SAVE, i.e. failed to write contents to file */
      ERROR_FPGA_FIRMWARE_LOAD_FAILED = 0x1207, /* I=0x1207 F=0x1207 this error will cause the head to freeze up. */
      ERROR_FPGA_FIRMWARE_NULL = 0x1208 /* I=0x1208 F=0x1208 this error will cause the head to freeze up. */
    }

    public enum ERROR_MACHINE
    {
      ERROR_MACHINE_RANGE_LOW = 0x1300, /* I=0x1300 F=0x1300 DISABLED?              <="MACHINE_RANGE_LOW 0x1300" = Machine Error 1300 : value is below lower Limit <!-- fatal --> */
      ERROR_MACHINE_RANGE_HIGH = 0x1301, /* I=0x1301 F=0x1301 DISABLED?                 <="MACHINE_RANGE_HIGH 0x1301" = Machine Error 1301 : value is above upper Limit [Warning,fatal] */
      ERROR_MACHINE_INVALIDTRANSITION = 0x1302, /* I=0x1302 F=0x1302                  <="MACHINE_INVALIDTRANSITION 0x1302" = Machine Error 1302 : could not handle transition <!-- fatal --> */
      ERROR_MACHINE_CARRIAGE_LOST = 0x1303, /* I=0x1303 F=0x1303                    <="MACHINE_CARRIAGE_LOST 0x1303" =     <!-- fatal --> */
      ERROR_MACHINE_CASE_SENSOR = 0x1304, /* I=0x1304 F=0x1304 DISABLED?            <="MACHINE_CASE_SENSOR 0x1304" = Machine Error 1304 : case sensor damaged [Warning,fatal] */
      ERROR_MACHINE_RIBBON_SENSOR = 0x1305, /* I=0x1305 F=0x1305                   <="MACHINE_RIBBON_SENSOR 0x1305" = Machine Error 1305 : ribbon sensor damaged [Warning,fatal] */
      ERROR_MACHINE_CARRIAGE_END = 0x1306, /* I=0x1306 F=0x1306 DISABLED?             <="MACHINE_CARRIAGE_END 0x1306" = Machine Error 1306 : carriage software limit error [Warning,fatal] */
      ERROR_MACHINE_PRINTSPEED = 0x1307, /* I=0x1307 F=0x1307 DISABLED?              <="MACHINE_PRINTSPEED 0x1307" = Machine Error 1307 : print speed problem [Warning,fatal] */
      ERROR_MACHINE_DENSITY = 0x1308, /* I=0x1308 F=0x1308                     <="MACHINE_DENSITY 0x1308" = Machine Error 1308 : print density problem <!-- fatal --> */
      ERROR_MACHINE_PRINTLENGTH = 0x1309, /* I=0x1309 F=0x1309                  <="MACHINE_PRINTLENGTH 0x1309" = Machine Error 1309 : print length problem <!-- fatal --> */
      ERROR_MACHINE_PRESSURE_SENSOR = 0x130A, /* I=0x130A F=0x130A DISABLED?              <="MACHINE_PRESSURE_SENSOR 0x130A" = Machine Error 130A : pressure sensor damaged [Warning,fatal] */
      ERROR_MACHINE_PRINTCYCLE_LOST = 0x130B, /* I=0x130B F=0x130B                 <="MACHINE_PRINTCYCLE_LOST 0x130B" = Machine Error 130B : print cycle has been lost <!-- fatal --> */
      ERROR_MACHINE_RIBBON_SPOOL = 0x130C, /* I=0x130C F=0x130C End of ribbon was hit                  */
      ERROR_MACHINE_DEFAULTS_APPLIED = 0x130D /* I=0x130D F=0x130D config data was lost, and defaults have been applied to the head. */
    }

    /// <summary>
    ///   some low level iic problem
    /// </summary>
    public enum ERROR_IIC
    {
      ERROR_IIC = 0x1c00 /* I=0x1c00 F=     */
    }

    /// <summary>
    ///   hardware problem hc does not respond correctly
    ///   error value format:
    ///   - RENESAS errors are stored in 24bit int with 0x1d1h - R E Error code
    ///   - FREESCALE errors are stored in 24bit int with 0x02fs - F S code
    ///   </summary>
    public enum ERROR_APC
    {
      ERROR_APC_UNHANDLED_COMMAND = 0x1800 /* I=0x1800 F=0x1800 */
    }

    /// <summary>
    ///   hyst fatal errors
    ///   resets hc
    /// </summary>
    public enum ERROR_HYST
    {
      ERROR_HYST_GENERIC = 0x1400,
      ERROR_HYST_CRCCMD = 0x1401,
      ERROR_HYST_ERRCNT = 0x1402,
      ERROR_HYST_SYSTEM = 0x1403,
      ERROR_HYST_CONFIGDATA = 0x1404,
      ERROR_HYST_VERSION = 0x1405,
      ERROR_HYST_NO_HC = 0x1406,
      ERROR_HYST_NO_UNIT = 0x1407,
      ERROR_HYST_DATARANGE = 0x1408,
      ERROR_HYST_CMD_INVALID = 0x1409,
      ERROR_HYST_CRCFLASH = 0x140A, //     /* I=0x140A F=0x140A there is a CRC error it CONFIG data flash */
      ERROR_HYST_DEFAULTS_SET = 0x140B, //     /* I=0x140B F=0x140B error was raised in fatal_error_check(), means the configuration was lost. defaults have been set. */
      ERROR_HYST_NO_APPLICATION = 0x140C,
      ERROR_HYST_NEWVALUE = 0x140D,
      ERROR_HYST_AUTOCORRECTION = 0x140E
    }

    public enum ERROR_STEPDRV
    {
      ERROR_STEPDRV_RAMP_STEPS = 0x1f00, /* I=0x1f00 F=       Invalid number of steps in ram up / ram down */
      ERROR_STEPDRV_RAMP_SPEEDMIN = 0x1f01, /* I=0x1f01 F=    Minimum speed command is out of range */
      ERROR_STEPDRV_RAMP_SPEEDMAX = 0x1f02, /* I=0x1f02 F=    Maximum speed command is out of range */
      ERROR_STEPDRV_RAMP_SPEEDRANGE = 0x1f03, /* I=0x1f03 F= Ramp exceeds Min/Max Speed Range defined */
      ERROR_STEPDRV_RAMP_RAMPUP = 0x1f04, /* I=0x1f04 F= Ramp Up Initiliser Invalid */
      ERROR_STEPDRV_RAMP_RAMPDOWN = 0x1f05, /* I=0x1f05 F= Ramp Down Initiliser Invalid */
      ERROR_STEPDRV_RAMP_RAMPUPDATA = 0x1f06, /* I=0x1f06 F= Ramp Up Speed Data Invalid */
      ERROR_STEPDRV_RAMP_RAMPDOWNDATA = 0x1f07, /* I=0x1f07 F= Ramp Down Speed Data Invalid */
      ERROR_STEPDRV_GO_STOP = 0x1f08, /* I=0x1f08 F= Stopper timed out waitning to move */
      ERROR_STEPDRV_GO_STATE = 0x1f09 /* I=0x1f09 F=   Wrong driver state encountered in caller */
    }

    public enum ERROR_INTERRUPT
    {
      ERROR_INTERRUPT_ILLEGAL_CODE = 0x1ff0, /* I=0x1ff0 F=0x1ff0 illegal instruction      */
      ERROR_INTERRUPT_ILLEGAL_SLOT = 0x1ff1, /* I=0x1ff1 F=0x1ff1 illegal sllot instruction */
      ERROR_INTERRUPT_CPU_ADDRESS = 0x1ff2, /* I=0x1ff2 F=0x1ff2 cpu address error      */
      ERROR_INTERRUPT_BANK_OVERFLOW = 0x1ff3, /* I=0x1ff3 F=0x1ff3 bank overflow    */
      ERROR_INTERRUPT_BANK_UNDERFLOW = 0x1ff4, /* I=0x1ff4 F=0x1ff4 bank underflow    */
      ERROR_INTERRUPT_DIVIDE_BY_ZERO = 0x1ff5, /* I=0x1ff5 F=0x1ff5 divide by zero       */
      ERROR_INTERRUPT_DIVIDE_OVERFLOW = 0x1ff6, /* I=0x1ff6 F=0x1ff6 divide overflow       */
      ERROR_INTERRUPT_MEMORY_ALLOCATION = 0x1ff7 /* I=0x1ff7 F=0x1ff7 memory allocation error */
    }
  }
}

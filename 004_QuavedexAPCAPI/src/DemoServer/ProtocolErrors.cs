/*
 * Error codes the DemoServer answers with. COMMAND_WRONG_PARAMETERS is the invalid-payload code of
 * Errors.COMMAND_ERROR_ID; the storage codes follow the serial flash (storage) group of Errors.
 */
namespace Quavedex.APCAPI.DemoServer
{
  public enum APCAPIProtocolErrors : ushort
  {
    COMMAND_WRONG_PARAMETERS = (ushort)Errors.COMMAND_ERROR_ID.ERROR_COMMAND_INVALIDPAYLOAD
  }

  public enum StorageProtocolErrors : ushort
  {
    STORAGE_WRITE_FAILED = 0x1601,
    STORAGE_READ_FAILED = 0x1602,
    STORAGE_DELETE_FAILED = 0x1603
  }
}

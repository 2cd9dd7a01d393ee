using System;
using System.Linq;
using static Quavedex.APCAPI.APCAPI;

namespace Quavedex.APCAPI
{
	#region DefineConstants

	/// <summary>
	/// various defines...
	/// </summary>
	static class DefineConstants
	{
		/// <summary>
		/// Base respond error codes for not parsing message commands... to detect CRC errors....
		/// Each manager class has its own range of error codes
		/// </summary>
		public const int ERROR_BASE_CMD = 0x1000;

		/// <summary>
		/// Base respond error codes for rendering  FPGA errors....
		/// </summary>
		public const int ERROR_BASE_FPGA = 0x1100;
		/// <summary>
		/// Base respond error codes for rendering  FPGA-Firmware errors....
		/// </summary>
		public const int ERROR_BASE_FPGA_FIRMWARE = 0x1200;
		/// <summary>
		///  Base respond error codes for rendering machine
		/// </summary>
		public const int ERROR_BASE_MACHINE = 0x1300;

		/// <summary>
		/// Base respond error codes for hyst engines
		/// </summary>
		public const int ERROR_BASE_HYST = 0x1400;

		/// <summary>
		/// Base respond error codes for glyph rendering
		/// </summary>
		public const int ERROR_BASE_FONT_RENDER = 0x1500;

		/// <summary>
		/// Base respond error codes for serial flash
		/// </summary>
		public const int ERROR_BASE_SERIAL_FLASH = 0x1600;

		/// <summary>
		/// Base respond error codes for label management
		/// </summary>
		public const int ERROR_BASE_LABEL = 0x1700;

		/// <summary>
		/// Base respond error codes for APCCore namespace...
		/// </summary>
		public const int ERROR_BASE_APC = 0x1800;

		/// <summary>
		/// Base respond error codes for NVRAM serach and read/write
		/// </summary>
		public const int ERROR_BASE_NVRAM = 0x1A00;


		/// <summary>
		/// Base respond error codes for font management
		/// </summary>
		public const int ERROR_BASE_FONT = 0x1B00;

		/// <summary>
		/// Base respond error codes for IIC interface
		/// </summary>
		public const int ERROR_BASE_IIC = 0x1C00;

		/// <summary>
		/// Base respond errors for barcodes
		/// </summary>
		public const int ERROR_BASE_BARCODE = 0x1D00;

		/// <summary>
		/// Base respond errors for config manager
		/// </summary>
		public const int ERROR_BASE_CONFIG = 0x1E00;

		/// <summary>
		/// Base respond error codes for stepper driven machine errors....
		/// </summary>
		public const int ERROR_BASE_STEPDRV = 0x1F00;
		/// <summary>
		/// Base respond error codes for interrupt system errors....
		/// </summary>
		public const int ERROR_BASE_INTERRUPT = 0x1FF0;
	}

	#endregion
}

namespace Quavedex.APCAPI.Connection
{
	/// <summary>
	/// Connection interface
	/// </summary>
	public interface IConnection
	{
		/// <summary>
		/// bytes available in the stream...
		/// </summary>
		int AvailableBytes { get; }

		/// <summary>
		/// checks if the connection is active
		/// </summary>
		bool IsConnected { get; }

		/// <summary>
		/// opens a connection.. connection string is specific to the given implementation
		/// </summary>
		/// <param name="connectionstring"></param>
		bool Open(string connectionstring);

		/// <summary>
		/// closes a connection
		/// </summary>
		void Close();

		/// <summary>
		/// send data...
		/// </summary>
		/// <param name="buffer"></param>
		void Send(byte[] buffer);
		/// <summary>
		/// send data..
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		void Send(byte[] buffer, int offset, int count);

		/// <summary>
		/// reads data from connection...
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <returns></returns>
		int Read(ref byte[] buffer, int offset);

		/// <summary>
		/// out of band data... errors and messages that are not associated with a command...
		/// </summary>
		event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;

		/// <summary>
		/// data received event
		/// </summary>
		event DataReceivedEvent DataReceived;

		/// <summary>
		/// Remote disconnected us..
		/// </summary>
		event EventHandler Disconnected;
	}
}

namespace Quavedex.APCAPI
{
	#region MessageFlags

	/// <summary>
	/// Message flags used in the header field of each package..
	/// </summary>
	[Flags]
	public enum MessageFlags
	{
		/// <summary>
		/// not used, but implemented to indicate that the payload is compressed..
		/// </summary>
		Compressed = 0x00,
		/// <summary>
		/// CRC16 checksum given at the end of the message content for packet error checking..
		/// </summary>
		Checksummed = 0x01,
		/// <summary>
		/// Notification message. No response expected.
		/// </summary>
		Notification = 0x02,
		/// <summary>
		/// Response to a command message.
		/// </summary>
		Response = 0x04,
		/// <summary>
		/// Reserved for future use...
		/// </summary>
		Reserved4 = 8,
		/// <summary>
		/// Reserved for future use...
		/// </summary>
		Reserved5 = 0x10,
		/// <summary>
		/// Sent when we're back printing
		/// </summary>
		FlowControlEscape = 0x20,
		/// <summary>
		/// reserved do not use...
		/// </summary>
		Reserved7 = 0x40
	}
	#endregion
}

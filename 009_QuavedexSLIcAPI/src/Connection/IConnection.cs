/*
 * Declares a byte-stream connection: open from a connection string, send and read bytes, check
 * available data, and raise events for received data, disconnection and out-of-band errors.
 */
using System;

namespace Quavedex.SLIcAPI.Connection
{
    public interface IConnection
    {
        int AvailableBytes { get; }
        bool IsConnected { get; }

        bool Open(String connectionstring);
        void Close();
        void Send(byte[] buffer);
        void Send(byte[] buffer, int offset, int count);
        int Read(ref byte[] buffer, int offset);

        event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;
        event EventHandler DataReceived;
        event EventHandler Disconnected;

    }
}

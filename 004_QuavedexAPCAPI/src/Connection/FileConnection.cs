/*
 * Connection to a file instead of a device: the file holds recorded printer output. Open checks
 * that the file exists; each Send hands the next recorded packet to the reader as if the printer
 * answered (DataReceived with its count; after the last one the first comes again), and Read takes
 * them like TCPConnection.Read.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Quavedex.APCAPI.Connection
{
    public class FileConnection : IConnection
    {
        public FileInfo FileInfo { get; set; }
        public bool IsConnected { get; private set; }

        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;
        public event APCAPI.DataReceivedEvent DataReceived;
        public event EventHandler Disconnected;

        private readonly List<byte> _pendingBytes = new List<byte>();
        private int _next;

        public int AvailableBytes => _pendingBytes.Count;

        public bool Open(string connectionString)
        {
            if (connectionString == null) throw new ArgumentNullException();
            if (!File.Exists(connectionString)) throw new APCException("Error opening file " + connectionString);
            FileInfo = new FileInfo(connectionString);
            IsConnected = true;
            return IsConnected;
        }

        public void Close()
        {
            IsConnected = false;
        }

        public void Send(byte[] buffer)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            Send(buffer, 0, buffer.Length);
        }

        public void Send(byte[] buffer, int offset, int count)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (buffer.Length < 1) throw new ArgumentException("buffer must not be empty.", "buffer");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset", "offset < 0");
            if (offset > buffer.Length - 1) throw new ArgumentOutOfRangeException("offset", "offset > buffer.Length - 1");
            if (count < 1) throw new ArgumentOutOfRangeException("count", "count < 1");
            if (offset + count > buffer.Length) throw new ArgumentException("offset + count > buffer.Length");
            if (!IsConnected || !File.Exists(FileInfo.FullName)) return;

            byte[] recorded = File.ReadAllBytes(FileInfo.FullName);
            if (_next + 4 > recorded.Length) _next = 0;
            // A packet is the magic, flags and two length bytes (high, low), then the payload.
            int length = recorded.Length < 4 ? recorded.Length : Math.Min(4 + recorded[_next + 2] * 0x100 + recorded[_next + 3], recorded.Length - _next);
            _pendingBytes.AddRange(new ArraySegment<byte>(recorded, _next, length));
            _next += length;
            if (DataReceived != null && _pendingBytes.Count > 0)
                DataReceived(this, _pendingBytes.Count);
        }

        public int Read(ref byte[] buffer, int offset)
        {
            if (buffer == null) throw new ArgumentNullException("buffer must not be null.");
            if (buffer.Length < 1) throw new ArgumentException("buffer must not be empty.");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset < 0");
            if (offset > buffer.Length - 1) throw new ArgumentOutOfRangeException("offset > buffer.Length - 1");

            int count = Math.Min(_pendingBytes.Count, buffer.Length - offset);
            _pendingBytes.CopyTo(0, buffer, offset, count);
            _pendingBytes.RemoveRange(0, count);
            return count;
        }
    }
}

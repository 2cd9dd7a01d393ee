/*
 * Implements IConnection over a file instead of a device. Open checks that the file exists and
 * remembers it. Send ignores the data it is given, reloads the whole file into the pending buffer
 * and raises DataReceived, so the file is replayed as the device's answer. Read hands the file's
 * bytes to the caller and keeps the part from offset onward as pending data; AvailableBytes reports
 * the size of that pending buffer.
 */
using System;
using System.Globalization;
using System.IO;

namespace Quavedex.SLIcAPI.Connection
{
    public class FileConnection : IConnection
    {
        public FileInfo FileInfo { get; set; }

        #region Events
        public event EventHandler<OutOfBandErrorEventArgs> OutOfBandErrorEvent;
        public event EventHandler DataReceived;
        public event EventHandler Disconnected;
        #endregion 
        public bool Open(string connectionString)
        {
            IsConnected = false;
            // A null string throws ArgumentNullException, and a path that does not exist throws
            // SLIcException; IsConnected stays false in both cases.
            if (connectionString == null) { throw new ArgumentNullException(); }
            if (File.Exists(connectionString)) {
                // A path starting with "rs232", in any letter case, is marked connected without
                // setting FileInfo, so Read has no file to use later.
                if (!connectionString.ToLower(CultureInfo.InvariantCulture).StartsWith("rs232"))
                {
                    FileInfo = new FileInfo(connectionString);
                }
                IsConnected = true;
            }
            else
            {
                throw new SLIcException("Error opening file " + connectionString);
            }
            return IsConnected; 
        }
        public bool IsConnected { get; private set; }


        public void Close()
        {
            // Only the flag is cleared; FileInfo and the pending bytes remain.
            IsConnected = false;
        }

        public void Send(byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            Send(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The arguments are checked, but the bytes are never written anywhere.
        /// </summary>
        public void Send(byte[] buffer, int offset, int count)
        {
            // check fbuffer
            if (buffer == null)
                throw new ArgumentNullException("buffer");
            if (buffer.Length < 1)
                throw new ArgumentException("buffer must not be empty.", "buffer");
            // check offset
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset", "offset < 0");
            if (offset > buffer.Length - 1)
                throw new ArgumentOutOfRangeException("offset", "offset > buffer.Length - 1");
            // check count
            if (count < 1)
                throw new ArgumentOutOfRangeException("count", "count < 1");
            if (offset + count > buffer.Length)
                throw new ArgumentException("offset + count > buffer.Length");


            // Pending data is reset to empty, then replaced by the whole file when FileInfo names
            // a file that exists, and announced to the reader.
            _buffer = new byte[0];
            if (FileInfo != null && File.Exists(FileInfo.FullName))
            {
                _buffer = File.ReadAllBytes(FileInfo.FullName);
            }
            if (DataReceived != null)
                DataReceived(this, null);
        }

        byte[] _buffer;

        /// <summary>
        /// The incoming buffer only needs at least one byte, with offset inside it. It is then
        /// replaced by the whole file, or by an empty array if the file is gone. For example, a
        /// 100-byte file with offset 10 leaves all 100 bytes in buffer, keeps 90 bytes pending and
        /// returns 90.
        /// </summary>
        public int Read(ref byte[] buffer, int offset)
        {
            // check buffer
            if (buffer == null)
                throw new ArgumentNullException("buffer must not be null.");
            if (buffer.Length < 1)
                throw new ArgumentException("buffer must not be empty.");
            // check offset
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset < 0");
            if (offset > buffer.Length - 1)
                throw new ArgumentOutOfRangeException("offset > buffer.Length - 1");

            buffer = new byte[0];

            // Throws NullReferenceException when FileInfo was never set.
            if (File.Exists(FileInfo.FullName))
            {
                buffer = File.ReadAllBytes(FileInfo.FullName);
            }

            // count bytes
            var count = Math.Max(0, buffer.Length - offset);
            // An offset beyond the file's length leaves nothing pending.
            _buffer = new byte[count];
            
            // copy bytes
            if (count > 0)
                Buffer.BlockCopy(buffer, offset, _buffer, 0, count);

            var bytesRead = buffer.Length;
            // check bytes read
            if (bytesRead < 0) return 0;

            return _buffer.Length;
        }

        public int AvailableBytes
        {
            get {
                // Zero until Send or Read has filled the pending buffer.
                if (_buffer == null)
                {
                    return 0;
                }
                return _buffer.Length;
            }
        }
        

    }

}

/*
 * Runs a demo TCP server that cuts the incoming byte stream into packets and answers each one. For
 * an accepted connection, OnConnected polls the socket about every millisecond and appends the
 * received bytes to a staging queue. It then parses a 4-byte header (magic byte, flags, big-endian
 * length) and the payload that follows. Each complete packet goes to SendAnswer, which gets reply
 * messages from Responses and sends each one wrapped in a packet. Between reads the loop also
 * sends queued stream messages. The socket, the staging queue and the parser state are instance
 * fields, and Close ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Quavedex.APCAPI.DemoServer.TCPLib;
using Quavedex.APCAPI.Messages;
using System.Threading;

namespace Quavedex.APCAPI.DemoServer
{
    public class PacketServer : TcpServer
    {
        /// <summary>
        /// The address must be a literal IP address, since IPAddress.Parse throws on a host name.
        /// </summary>
        public PacketServer(string address, int port)
        {
            endPoint = new IPEndPoint(IPAddress.Parse(address), port);
            pendingConnectionQueueSize = 100;

            Connected += OnConnected;
        }

        public void Close()
        {
            StopListening();
            _doClose = true;
        }

        private void OnConnected(object sender, TcpServerEventArgs args)
        {
            PacketData packetData = new PacketData();

            // The socket is kept in a field so that SendAnswer can send replies on it.
            _socket = args.ConnectionState.Connection;
            if (_socket == null)
                return;

            // Any exception ends the connection: the catch closes the socket and does not rethrow.
            try
            {
                // Continuously read all available data
                while (_socket != null &&
                       _socket.Connected &&
                       listener != null &&
                       !_doClose)
                {
                    Thread.Sleep(1);

                    if (_socket == null)
                        continue;

                    if (_socket.Available <= 0)
                        continue;

                    byte[] data = new byte[_socket.Available];

                    int nBytes = _socket.Receive(data);
                    if (nBytes <= 0)
                        continue;

                    foreach (byte octet in data)
                        _staging.Enqueue(octet);

                    // The header search starts once four bytes are staged. Bytes before the first
                    // magic byte that has three more bytes after it are dequeued and dropped. If
                    // no such byte is found, everything stays staged for the next pass.
                    if (_waitMagic && _staging.Count >= 4)
                    {
                        packetData = new PacketData();
                        int offset = 0;
                        List<byte> buffer = _staging.ToList();
                        foreach (byte b in buffer)
                        {
                            if ((b == (128 + Packet.ProtocolNumber)) && _waitMagic && !_readPayload)
                                if (buffer.Count >= (offset + 4))
                                {
                                    for (int i = 0; i < offset; i++)
                                        _staging.Dequeue();
                                    packetData.Magic = (byte)(128 + Packet.ProtocolNumber);
                                    packetData.Flags = buffer[offset + 1];
                                    packetData.LengthHigh = buffer[offset + 2];
                                    packetData.LengthLow = buffer[offset + 3];
                                    // The length is big-endian. For example, LengthHigh 1 and
                                    // LengthLow 44 give 256 + 44 = 300, so 304 staged bytes are
                                    // needed.
                                    _payloadLength = packetData.LengthHigh * 256 + packetData.LengthLow;
                                    _waitMagic = false;
                                    _readPayload = true;
                                    break;
                                }

                            offset++;
                        }

                    }

                    if (_waitMagic == false && _readPayload)
                    {
                        List<byte> buffer = _staging.ToList();
                        // The header is still at the front of the queue, so the payload is read
                        // after skipping 4 bytes. Header and payload are then dequeued together.
                        if (buffer.Count >= (4 + _payloadLength))
                        {
                            packetData.Payload = _staging.ToArray().Skip(4).Take(_payloadLength)
                                .ToArray();
                            for (int i = 0; i < (4 + _payloadLength); i++)
                                _staging.Dequeue();

                            SendAnswer(packetData);
                            _readPayload = false;
                            // Resetting both flags makes the next pass look for a new header.
                            _waitMagic = true;
                        }
                    }


                    // At most one stream message is sent per loop pass, always flagged as a
                    // response. The lock guards the shared queue against other writers.
                    lock (Responses.StreamMessages)
                        if (Responses.StreamMessages.Count > 0)
                        {
                            StreamMessage message = Responses.StreamMessages.Dequeue();
                            var output = message.GetBytes();
                            var resultPacket = new Packet(output, MessageFlags.Response);
                            var resultData = resultPacket.GetBytes();
                            _socket.Send(resultData);
                        }
                }

                _socket?.Close();
            }
            catch (Exception)
            {
                _socket?.Close();
            }
        }

        private void SendAnswer(PacketData packetData)
        {
            var packet = new Packet(packetData);
            IMessage input = packet.Message;
            // A packet that does not decode into a message gets no reply and no log line.
            if (input == null)
                return;

            List<IMessage> output = Responses.CollectOutputMessages(_socket, packet);
            if (output == null)
                return;

            Console.WriteLine($@"{_socket.RemoteEndPoint} <- ({input.Messagetype} {RemoveSpecialCharacters(input.Plain())}) {RemoveSpecialCharacters(input.PlainText)}");
            foreach (IMessage message in output)
            {
                if (message is null)
                    continue;

                Console.WriteLine($@"{_socket.RemoteEndPoint} -> ({message.Messagetype} {RemoveSpecialCharacters(message.Plain())}) {RemoveSpecialCharacters(message.PlainText)}");

                var messageData = message.GetBytes();
                // Each reply packet reuses the flags of the request it answers.
                var resultPacket = new Packet(messageData, (MessageFlags) packet.PACKET.Flags);
                var resultData = resultPacket.GetBytes();

                _socket.Send(resultData);

                // Zeit geben, damit Paket an die Gegenstelle gesendet werden kann, bevor das nächste kommt.
                if (output.Any())
                    Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Removes every character except ASCII letters, digits, underscore and dot, so "Set-Value
        /// 5!" becomes "SetValue5".
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            return Regex.Replace(str, "[^a-zA-Z0-9_.]+", "", RegexOptions.Compiled);
        }

        private bool _doClose = false;
        private int _payloadLength;
        /// <summary>
        /// _waitMagic and _readPayload switch the parser between header search and waiting for the
        /// payload.
        /// </summary>
        private bool _readPayload;
        private Socket _socket;
        private volatile ConcurrentQueue<byte> _staging = new ConcurrentQueue<byte>();
        private bool _waitMagic = true;
        public static List<string> UsedResponses = new List<string>();
    }
}

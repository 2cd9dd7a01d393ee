/*
 * Checks the APC wire format without the DemoServer: packet framing, big-endian message fields,
 * stream parts joined into one message, the CRC class and the decoding of configuration values.
 * ResponsePacket builds a framed response. WithReplayedReplies writes such packets into a temp
 * file and opens it by path, so the client reads them through a FileConnection as the answers to
 * its next commands. Two tests run a small TcpListener thread as the printer to see how the client
 * splits several packets out of one read and how it resynchronises after a stray byte.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Quavedex.APCAPI;
using Quavedex.APCAPI.Connection;
using Quavedex.APCAPI.Messages;
using Xunit;

namespace Tests.QuavedexAPCAPI
{
    // Packet and message encoding, the CRC class, and replies replayed from a file (FileConnection)
    // for the paths the DemoServer never takes: a bad value-type range and an error response.
    [Collection("APCAPI")]
    public class ProtocolTests
    {
        static byte[] ResponsePacket(ushort commandId, ushort error, byte[] data)
        {
            // Response messages use type 0x30; the sequence id is fixed at 7 because replayed
            // replies are only taken in order.
            var response = new ResponseMessage(new RESPONSE { MESSAGE_TYPE = 0x30, COMMAND_ID = commandId, COMMAND_SEQUENCE_ID = 7, COMMAND_ERROR = error, DATA = data });
            return new Packet(response.GetBytes(), MessageFlags.Response).GetBytes();
        }

        // The file holds recorded replies; the client takes the next one for each command.
        static T WithReplayedReplies<T>(Func<APCAPI, T> job, params byte[][] packets)
        {
            string file = Path.GetTempFileName();
            // The packets are joined in the order given, which is the order of the commands the
            // job will send.
            File.WriteAllBytes(file, packets.SelectMany(p => p).ToArray());
            var api = new APCAPI();
            try
            {
                // A plain file path with no scheme opens a FileConnection.
                Assert.IsType<FileConnection>(api.Open(file));
                return job(api);
            }
            finally
            {
                api.CloseDevice();
                File.Delete(file);
            }
        }

        [Fact]
        public void PacketsAndMessagesEncodeBigEndian()
        {
            var command = new CommandMessage(new COMMAND { MESSAGE_TYPE = 0x10, COMMAND_ID = 0xB1, COMMAND_SEQUENCE_ID = 0x0102, DATA = new byte[300] });
            byte[] bytes = new Packet(command.GetBytes(), MessageFlags.Response).GetBytes();
            // Traced: 0x80 is the magic, 0x04 the Response flag, 0x01 0x31 the length 305 (1 type
            // byte + 2 id bytes + 2 sequence bytes + 300 data bytes), then type 0x10, id 0x00B1
            // and sequence 0x0102, all high byte first.
            Assert.Equal(new byte[] { 0x80, 0x04, 0x01, 0x31, 0x10, 0x00, 0xB1, 0x01, 0x02 }, bytes.Take(9));

            var packet = new Packet(new PacketData { Magic = bytes[0], Flags = bytes[1], LengthHigh = bytes[2], LengthLow = bytes[3], Payload = bytes.Skip(4).ToArray() });
            var decoded = Assert.IsType<CommandMessage>(packet.Message);
            // Plain() names command id 0xB1 as CONFIG_GET.
            Assert.Equal("CONFIG_GET", decoded.Plain());
            Assert.Equal(0x0102, decoded.SequenceID);
            Assert.Equal(300, decoded.GetData().Length);

            byte[] reply = ResponsePacket(0x74, 0x1601, new byte[] { 9 });
            // Skip(4) drops the packet header, so the ResponseMessage constructor gets only the
            // message bytes.
            var response = new ResponseMessage(reply.Skip(4).ToArray());
            Assert.Equal(0x1601, response.ErrorID);
            Assert.True(response.HasMultipleResponse());
            Assert.Equal(new byte[] { 9 }, response.GetData());
        }

        [Fact]
        public void StreamMessagesAreJoined()
        {
            // Header: message type, command id, command sequence id, stream sequence id, stream length, offset.
            byte[] Part(uint offset, params byte[] data) => new byte[] { 0x50, 0x75, 7, 0, 0x21, 0x80 }.Concat(BitConverter.GetBytes(5u)).Concat(BitConverter.GetBytes(offset)).Concat(data).ToArray();
            // Both parts share one header prefix, so they belong to one stream; the first must be
            // processed before the last so that the last can return the joined data 1 to 5.
            var first = new StreamMessage(Part(0, 1, 2, 3));
            first.ProcessMessage();
            var last = new StreamMessage(Part(3, 4, 5));
            last.ProcessMessage();

            Assert.True(last.IsLastPackage);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, last.GetData());
        }

        [Fact]
        public void CrcOfTheStandardCheckString()
        {
            // 0xCBF43926 is the well-known CRC-32 check value for the ASCII digits 1 to 9, so Get
            // computes that CRC-32 variant.
            Assert.Equal(0xCBF43926u, new CRC().Get(Encoding.ASCII.GetBytes("123456789")));
        }

        [Fact]
        public void PicChecksumFailsWithoutTheCrcTool()
        {
            // The PIC checksum depends on an external CRC tool; where none is found,
            // CalculateChecksum throws APCException.
            Assert.Throws<APCException>(() => new CRC().CalculateChecksum(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void ValueTypeWithBadRangeGivesNoLimits()
        {
            // GetColumnInfo sends three commands here, so three replies are queued in that order;
            // the last gives the unit mm/s and the range uint16[fast,75], whose maximum is not a
            // number.
            Configuration.strucColumnInfo info = WithReplayedReplies(api => api.Configuration.GetColumnInfo(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED),
                ResponsePacket(0x33, 0, Encoding.ASCII.GetBytes("TEMPERATURE\0")),
                ResponsePacket(0xB2, 0, Encoding.ASCII.GetBytes("IM_FORWARD_HEAD_SPEED\0")),
                ResponsePacket(0xB3, 0, Encoding.ASCII.GetBytes("\0\0\0mm/s\0uint16[fast,75]\0")));

            Assert.Equal("uint16", info.Type);
            // An unparsable range leaves Max at 0, marks the column as not numeric and leaves Name
            // null, while the type is still read.
            Assert.Equal(0u, info.Max);
            Assert.False(info.IsNumeric);
            Assert.Null(info.Name);
        }

        [Fact]
        public void PacketsThatArriveInOneReadAreEachParsed()
        {
            // A printer that answers each command with a notification and the response in one write.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The thread expects one whole command per Receive and answers with an idle
            // notification and the response in a single Send, so the client must split two packets
            // out of one read.
            new Thread(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    var buffer = new byte[4096];
                    for (int n; (n = socket.Receive(buffer)) > 0;)
                    {
                        var command = (CommandMessage)new Packet(new PacketData { Magic = buffer[0], Flags = buffer[1], LengthHigh = buffer[2], LengthLow = buffer[3], Payload = buffer.Skip(4).Take(n - 4).ToArray() }).Message;
                        var notification = new NotificationMessage(new NOTIFICATION { MESSAGE_TYPE = 0x40, NOTIFICATION_ID = (ushort)APCAPI.NOTIFICATIONID.NOTIFY_IDLE, DATA = new byte[0] });
                        socket.Send(new Packet(notification.GetBytes(), MessageFlags.Response).GetBytes().Concat(ResponsePacket(command.Command.COMMAND_ID, 0, command.GetData())).ToArray());
                    }
                }
            }) { IsBackground = true }.Start();
            var api = new APCAPI();
            try
            {
                api.Open("tcpip://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                Stopwatch watch = Stopwatch.StartNew();
                Assert.Equal("a", api.Commands.ECHO("a").PlainText);
                Assert.Equal("b", api.Commands.ECHO("b").PlainText);
                // The time limit catches a response that was only processed after a read timeout
                // instead of straight after the notification that came with it.
                Assert.InRange(watch.ElapsedMilliseconds, 0, 3000);
            }
            finally
            {
                api.CloseDevice();
                listener.Stop();
            }
        }

        [Fact]
        public void PacketAfterStrayBytesIsParsed()
        {
            // A printer whose answer comes after a stray byte on the line.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    var buffer = new byte[4096];
                    for (int n; (n = socket.Receive(buffer)) > 0;)
                    {
                        var command = (CommandMessage)new Packet(new PacketData { Magic = buffer[0], Flags = buffer[1], LengthHigh = buffer[2], LengthLow = buffer[3], Payload = buffer.Skip(4).Take(n - 4).ToArray() }).Message;
                        // A single zero byte goes before each response, so the client has to skip
                        // it to find the packet.
                        socket.Send(new byte[] { 0 }.Concat(ResponsePacket(command.Command.COMMAND_ID, 0, command.GetData())).ToArray());
                    }
                }
            }) { IsBackground = true }.Start();
            var api = new APCAPI();
            try
            {
                api.Open("tcpip://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                Assert.Equal("a", api.Commands.ECHO("a").PlainText);
            }
            finally
            {
                api.CloseDevice();
                listener.Stop();
            }
        }

        [Fact]
        public void Int32VectorAndInt8ConfigurationValues()
        {
            Configuration configuration = new APCAPI().Configuration;
            // Each int32 is read high byte first: 00 00 00 01 is 1 and FF FF FF FE is -2, joined
            // as "1,-2".
            Assert.Equal("1,-2", configuration.GetStringFromBytes(new Configuration.strucColumnInfo { Type = "int32", IsVector = true }, new byte[] { 0, 0, 0, 1, 0xFF, 0xFF, 0xFF, 0xFE }));
            bool invalidCast = false;
            // "-5" as int8 is two's complement 0xFB (251); invalidCast is the out flag for text
            // that does not convert.
            Assert.Equal(new byte[] { 0xFB }, configuration.GetBytesFromString(new Configuration.strucColumnInfo { Type = "int8" }, "-5", ref invalidCast));
        }

        [Fact]
        public void ErrorResponseIsNamedAndExplained()
        {
            // The reply for command 0x80 carries error 0x1305, which the client turns into the
            // error fields of the trigger result.
            APCAPI.PRINTTRIGGER trigger = WithReplayedReplies(api => api.Methods.PRINT_TRIGGER(), ResponsePacket(0x80, 0x1305, new byte[0]));

            // The error id is shown as four hex digits of text.
            Assert.Equal("1305", trigger.ERROR.ErrorId);
            Assert.Equal("ERROR_MACHINE_RIBBON_SENSOR", trigger.ERROR.ErrorText);
            // APCRes_ErrorDetail looks up the detail text by error number and culture.
            Assert.Equal("Ribbon sensor reports a wrong status", Errors.APCRes_ErrorDetail(0x1305, CultureInfo.InvariantCulture));
        }
    }
}

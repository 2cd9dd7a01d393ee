/*
 * Runs the SLIc client against an SLIcPrinterServer that each test instance creates on a loopback
 * port. Open connects with the server's connection string and an optional protocol, and the tests
 * then call the returned Methods. Dispose closes the client, disposes the server and deletes the
 * label folder it created. The server's LastFraming tells how the last command was framed (JSON,
 * XML, XMLRSA, RAW or RAW+0x80), so tests can check which protocol the client chose. Other tests
 * open a temp file instead, and the client reads its replies from it through a FileConnection;
 * rewriting the file between commands feeds recorded, broken or split answers.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Quavedex.SLIcAPI;
using Quavedex.SLIcAPI.Connection;
using Quavedex.SLIcAPI.Messages;
using Quavedex.SLIcAPI.Variables;
using SLIcPrinter;
using Xunit;
using static Quavedex.SLIcAPI.SLIcAPI;

namespace Tests.QuavedexSLIcAPI
{
    // Crypt keeps its keys in static state: these tests run one at a time
    // (one class), each against its own stand-in printer on 127.0.0.1 and a free port.
    public class SLIcApiTests : IDisposable
    {
        readonly SLIcPrinterServer _printer = new SLIcPrinterServer();
        readonly SLIcAPI _api = new SLIcAPI();

        public void Dispose()
        {
            _api.CloseDevice();
            _printer.Dispose();
            // The label folder is removed only after the server is disposed.
            Directory.Delete(_printer.LabelFolder, true);
        }

        Methods Open(CommunicationProtocol protocol = CommunicationProtocol.NotDefined)
        {
            // Open returns null when it cannot connect, so this assert fails the test at the
            // connection step rather than later.
            Assert.NotNull(_api.Open(_printer.ConnectionString, protocol));
            return _api.Methods;
        }

        static string Text(byte[] bytes) => Encoding.UTF8.GetString(bytes);

        [Fact]
        public void OpensEchoesAndClosesATcpConnection()
        {
            var methods = Open();

            Assert.IsType<TCPConnection>(_api.Connection);
            Assert.True(_api.IsConnected);
            Assert.Equal("hello", Text(methods.Echo(Encoding.UTF8.GetBytes("hello"))));
            // With NotDefined as the protocol, the client frames its commands as JSON.
            Assert.Equal("JSON", _printer.LastFraming);

            _api.CloseDevice();
            Assert.False(_api.IsConnected);
            // CloseDevice also drops the Connection object.
            Assert.Null(_api.Connection);
        }

        [Fact]
        public void GetsSetsAndListsConfigurationAndReadsDeviceInfo()
        {
            var methods = Open();

            Assert.Contains(ConfigurationKey.LanguageSet, methods.Config_List());
            Assert.Equal("EN", methods.Config_GetString(ConfigurationKey.LanguageSet));
            methods.Config_Set(ConfigurationKey.LanguageSet, "DE");
            Assert.Equal("DE", methods.Config_GetString(ConfigurationKey.LanguageSet));
            Assert.Equal("5", methods.Config_GetString(ConfigurationKey.Density));
            // Config_Get with no key returns every value keyed by name; ordering the keys makes
            // the comparison independent of dictionary order.
            Assert.Equal(new[] { "Density", "LanguageSet", "Locale", "PrintLength" }, methods.Config_Get().Keys.OrderBy(k => k));
            Assert.Equal("100", methods.Config_GetString(ConfigurationKey.PrintLength));

            Assert.Contains(DeviceInfoKey.MessageName, methods.DeviceInfo_List());
            Assert.Equal("SLIc stand-in printer", methods.DeviceInfo_GetString(DeviceInfoKey.Name));
            Assert.Equal("utf8[64]", methods.DeviceInfo_Type(DeviceInfoKey.Name).TypeRange);
            // The print count is 0 because each test has a new server.
            Assert.Equal("0", methods.DeviceInfo_GetString(DeviceInfoKey.Count));
        }

        [Fact]
        public void WritesAUint16ValueThatReadsBackTheSame()
        {
            var methods = Open();
            var invalid = false;
            // The column info for PrintLength decides how "300" is turned into bytes; invalid is
            // set when the text does not convert.
            var bytes = Configuration.GetBytesFromString(_api.Configuration.GetColumnInfo(ConfigurationKey.PrintLength), "300", ref invalid);

            methods.Config_Set(ConfigurationKey.PrintLength, bytes);
            Assert.Equal("300", methods.Config_GetString(ConfigurationKey.PrintLength));
        }

        [Fact]
        public void TwoConnectionsInOneProcessEachGetTheirOwnAnswers()
        {
            // Two servers and two clients in one process: each echo must come back to the client
            // that sent it, so the replies of one connection do not reach the other.
            using (var second = new SLIcPrinterServer())
            {
                var other = new SLIcAPI();
                try
                {
                    var methods = Open();
                    Assert.NotNull(other.Open(second.ConnectionString));

                    Assert.Equal("first", Text(methods.Echo(Encoding.UTF8.GetBytes("first"))));
                    Assert.Equal("second", Text(other.Methods.Echo(Encoding.UTF8.GetBytes("second"))));
                }
                finally
                {
                    other.CloseDevice();
                    // The second server's label folder is removed here, since Dispose only cleans
                    // up _printer.
                    Directory.Delete(second.LabelFolder, true);
                }
            }
        }

        [Fact]
        public void FindsADeviceByItsDiscoveryReply()
        {
            // The UDP socket takes the port that discovery broadcasts to; its loop ends when the
            // using block disposes the client and Receive throws.
            using (var device = new UdpClient(30721)) // answers each discovery broadcast with a short name
            {
                Task.Run(() =>
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    // Each reply is the four-byte name, sent back to the address the broadcast
                    // came from.
                    while (true) { device.Receive(ref from); device.Send(Encoding.UTF8.GetBytes("SLIc"), 4, from); }
                });
                // Find_Devices collects the replies in a dictionary whose values are the device
                // names.
                Assert.Contains("SLIc", _api.Methods.Find_Devices().Values);
            }
        }

        [Fact]
        public void SetsListsGetsAndDeletesLabels()
        {
            var methods = Open();
            var content = new byte[] { 1, 0, 2, 0, 3 };

            // Label_Set reports its result as an error object whose ID is NoError on success.
            Assert.Equal(Error.NoError, methods.Label_Set(new LabelInfo { LabelName = "First.sla", PrintsToPerform = 3, Content = content }).ID);
            methods.Label_Set(new LabelInfo { LabelName = "Second.sla", PrintsToPerform = 7, Content = content.Reverse().ToArray() });
            // a name alone selects a label the printer holds, as the XL7000 dialog does
            methods.Label_Set(new LabelInfo { LabelName = "First.sla", PrintsToPerform = 4 });

            Assert.Equal(new[] { "First.sla", "Second.sla" }, methods.Label_List());
            // The name-only set above did not clear the stored content, and File_Get returns the
            // same stored bytes as Label_Get.
            Assert.Equal(content, methods.Label_Get("First.sla"));
            Assert.Equal(content.Reverse(), methods.File_Get("Second.sla"));
            // The selected label is the one named last, with the prints to perform from that call.
            Assert.Equal("First.sla", methods.DeviceInfo_GetString(DeviceInfoKey.MessageName));
            Assert.Equal("4", methods.DeviceInfo_GetString(DeviceInfoKey.MessagePrintsToPerform));

            Assert.True(methods.Label_Delete("First.sla"));
            Assert.Equal(new[] { "Second.sla" }, methods.Label_List());
            // Deleting the selected label clears the label name reported by device info.
            Assert.Equal("", methods.DeviceInfo_GetString(DeviceInfoKey.LabelName));
        }

        [Fact]
        public void ListsGetsAndSetsVariables()
        {
            var methods = Open();
            methods.Variable_Set(new VariableInfo { VariableType = VariableType.Text, Name = "Lot", Value = Encoding.UTF8.GetBytes("AB12") });
            methods.Variable_Set(new VariableInfo { VariableType = VariableType.Counter, Name = "Serial", Value = Encoding.UTF8.GetBytes("7") });

            // In Format mode the list maps each variable name to its type.
            var list = methods.Variable_List(VariableListMode.Format);
            Assert.Equal(VariableType.Text, list["Lot"]);
            Assert.Equal(VariableType.Counter, list["Serial"]);

            // Variable_Get returns a VariableObject for text and a CounterObject for a counter,
            // whose Value is numeric (parsed from "7").
            var lot = Assert.IsType<VariableObject>(methods.Variable_Get("Lot"));
            Assert.Equal("AB12", lot.Value);
            var serial = Assert.IsType<CounterObject>(methods.Variable_Get("Serial"));
            Assert.Equal(7, serial.Value);

            serial.Value = 8;
            // Update sends the changed value back to the printer through the given client, which
            // the reads below confirm.
            serial.Update(_api);
            lot.Value = "CD34";
            lot.Update(_api);
            Assert.Equal(8, ((CounterObject)methods.Variable_Get("Serial")).Value);
            Assert.Equal("CD34", ((VariableObject)methods.Variable_Get("Lot")).Value);

            // LabelObjects enumerates the printer's variables as label objects, and the counter
            // comes back typed as CounterObject.
            var objects = _api.Label.LabelObjects().ToList();
            Assert.Equal(2, objects.OfType<VariableObject>().Count());
            Assert.Equal("Serial", objects.OfType<CounterObject>().Single().VariableInfo.Name);
        }

        [Fact]
        public void VariableTextOutsideAsciiReadsBackUnchanged()
        {
            var methods = Open();
            // The non-ASCII text must survive the UTF-8 round trip through the printer.
            methods.Variable_Set(new VariableInfo { VariableType = VariableType.Text, Name = "Lot", Value = Encoding.UTF8.GetBytes("Größe") });

            Assert.Equal("Größe", Assert.IsType<VariableObject>(methods.Variable_Get("Lot")).Value);
        }

        [Fact]
        public void GetsAndResetsPendingErrors()
        {
            var methods = Open();
            Assert.Empty(methods.Errors_Get());

            methods.TriggerPrint(); // no label loaded: the printer keeps a NoFormat error

            // Filtering by Errors returns the single NoFormat entry, and filtering by Warnings
            // returns none.
            var error = Assert.Single(methods.Errors_Get(ErrorTypes.Errors));
            Assert.Equal(NotificationType.Error, error.NorificationType);
            Assert.Equal(Module.Machine, error.Module);
            Assert.Equal("NoFormat", error.ErrorCode);
            // The error number is two-digit text, not an integer.
            Assert.Equal("04", error.ErrorNumber);
            Assert.Equal("No label loaded", error.Text);
            Assert.Empty(methods.Errors_Get(ErrorTypes.Warnings));

            Assert.True(methods.Errors_Reset());
            Assert.Empty(methods.Errors_Get());
        }

        // A refused command (error response: module, error, text, detail) returns the printer's error.
        [Theory]
        [InlineData(CommunicationProtocol.JSON)]
        [InlineData(CommunicationProtocol.XML)]
        [InlineData(CommunicationProtocol.RAW)]
        public void RefusedCommandReturnsThePrintersError(CommunicationProtocol protocol)
        {
            // The same refusal must be decoded alike in the JSON, XML and RAW framings.
            var methods = Open(protocol);

            var error = methods.TriggerPrint().Error;
            Assert.Equal(Error.NoFormat, error.ID);
            Assert.Equal("No label loaded", error.Text);
        }

        [Fact]
        public void TriggersPrintsAndStops()
        {
            var methods = Open();
            methods.Label_Set(new LabelInfo { LabelName = "Job.sla", PrintsToPerform = 5, Content = new byte[] { 9 } });

            methods.TriggerPrint();
            var print = methods.TriggerPrint();

            Assert.Equal(Error.NoError, print.Error.ID);
            // Two triggers on a label with 5 prints to perform leave 2 performed out of 5.
            Assert.Equal(2, print.PrintsPerformed);
            Assert.Equal(5, print.PrintsToPerform);
            // Stop reports the same 2, so stopping adds no print.
            Assert.Equal(2, methods.Stop().PrintsPerformed);
        }

        [Fact]
        public void ReplaysARecordedAnswerFromAFile()
        {
            var file = Path.GetTempFileName();
            try
            {
                // The file holds one JSON response with base64 DATA; FileConnection hands it back
                // as the answer to whatever is sent, so the echo returns the recorded data rather
                // than its own input.
                File.WriteAllText(file, "{\"$id\":\"1\",\"RESPONSE_ID\":16,\"DATA\":\"cmVjb3JkZWQ=\",\"MESSAGE_TYPE\":48}");
                Assert.IsType<FileConnection>(_api.Open(file));

                Assert.Equal("recorded", Text(_api.Methods.Echo(Encoding.UTF8.GetBytes("anything"))));

                // a notification whose text holds braces, then the answer
                File.WriteAllText(file, "{\"$id\":\"1\",\"NotificationType\":1,\"Module\":2,\"Code\":\"NoFormat\",\"Text\":\"Label {A} missing\"}"
                    + "{\"$id\":\"1\",\"RESPONSE_ID\":16,\"DATA\":\"b2s=\",\"MESSAGE_TYPE\":48}");
                // The notification object ahead of the response is split off even though its text
                // contains braces, and the response after it is still parsed.
                Assert.Equal("ok", Text(_api.Methods.Echo(Encoding.UTF8.GetBytes("anything"))));
                // The split-off notification is kept in Commands.Notifications.
                Assert.Equal("Label {A} missing", Assert.IsType<NotificationMessage>(Assert.Single(_api.Commands.Notifications)).Notification.Text);
            }
            finally
            {
                _api.CloseDevice();
                File.Delete(file);
            }
        }

        [Fact]
        public void ParsesTheNextAnswerAfterAnUndecryptableOne()
        {
            var file = Path.GetTempFileName();
            try
            {
                // A RAW packet: 0x81, flags 0x80 for encrypted, the length as ASCII digits ("5"),
                // a NUL, then five bytes that cannot be decrypted.
                File.WriteAllBytes(file, new byte[] { 0x81, 0x80, (byte)'5', 0, 1, 2, 3, 4, 5 });
                _api.Open(file, CommunicationProtocol.RAW);
                // The 500 ms timeout keeps the failing read short, and the exception must be
                // exactly Exception.
                Assert.Throws<Exception>(() => _api.Commands.Echo("anything", 500));

                // A plain packet: no flags, length "8", NUL, then 0x30, "Echo", NUL and "ok", 8
                // bytes in all. It parses even though the previous answer failed.
                File.WriteAllBytes(file, new byte[] { 0x81, 0, (byte)'8', 0, 0x30, (byte)'E', (byte)'c', (byte)'h', (byte)'o', 0, (byte)'o', (byte)'k' });
                Assert.Equal("ok", Text(_api.Commands.Echo("anything", 500).GetData()));
            }
            finally
            {
                _api.CloseDevice();
                File.Delete(file);
            }
        }

        [Fact]
        public void ParsesARawAnswerThatArrivesInTwoChunks()
        {
            var file = Path.GetTempFileName();
            try
            {
                var answer = new byte[] { 0x81, 0, (byte)'8', 0, 0x30, (byte)'E', (byte)'c', (byte)'h', (byte)'o', 0, (byte)'o', (byte)'k' };
                // Only the first 11 of the 12 bytes are written, so the parser has one byte too
                // few for the packet.
                File.WriteAllBytes(file, answer.Take(11).ToArray());
                _api.Open(file, CommunicationProtocol.RAW);
                // Sending a byte makes the FileConnection pass the file's current content to the
                // parser as the first chunk, which has to be kept until the last byte arrives.
                _api.Connection.Send(new byte[1]); // the first chunk, one byte short
                File.WriteAllBytes(file, answer.Skip(11).ToArray());
                Assert.Equal("ok", Text(_api.Commands.Echo("anything", 500).GetData()));

                // With a passphrase set, the same answer is sent encrypted and cut after 10 bytes,
                // so the encrypted payload arrives in the second chunk.
                _api.Passphrase = "test key"; // an encrypted answer whose payload comes in the second chunk
                var encrypted = new Packet(answer.Skip(4).ToArray(), new[] { MessageFlags.RijndaelEncrypted }).GetBytes();
                File.WriteAllBytes(file, encrypted.Take(10).ToArray());
                _api.Connection.Send(new byte[1]);
                File.WriteAllBytes(file, encrypted.Skip(10).ToArray());
                Assert.Equal("ok", Text(_api.Commands.Echo("anything", 500).GetData()));

                // The length is "10000": 1 type byte + "Echo" (4) + NUL + 9994 x's = 10000 bytes
                // of payload.
                var large = new byte[] { 0x81, 0 }.Concat(Encoding.ASCII.GetBytes("10000\0\u0030Echo\0" + new string('x', 9994))).ToArray();
                // The first six bytes are 0x81, 0, "1", "0", "0", "0", so the cut falls inside the
                // length digits before the NUL that ends them.
                File.WriteAllBytes(file, large.Take(6).ToArray()); // the first chunk ends inside the length digits
                _api.Connection.Send(new byte[1]);
                File.WriteAllBytes(file, large.Skip(6).ToArray());
                Assert.Equal(9994, _api.Commands.Echo("anything", 500).GetData().Length);
            }
            finally
            {
                _api.CloseDevice();
                File.Delete(file);
            }
        }

        [Fact]
        public void RefusedDeletesReturnFalse()
        {
            var methods = Open();
            // The server refuses these three deletes, and each method reports the refusal as false
            // rather than throwing.
            Assert.False(methods.Logfile_Delete("print.log"));
            Assert.False(methods.Font_Delete("Arial.ttf"));
            Assert.False(methods.File_Delete("logo.png"));
        }

        [Fact]
        public void FramesCommandsAsXml()
        {
            var methods = Open(CommunicationProtocol.XML);

            Assert.Equal("hello", Text(methods.Echo(Encoding.UTF8.GetBytes("hello"))));
            Assert.Equal("XML", _printer.LastFraming);
        }

        [Fact]
        public void FramesCommandsAsRsaEncryptedXmlWithAnImportedKeyPair()
        {
            var keyFile = Path.GetTempFileName();
            try
            {
                // The 1024-bit pair is written to the file with its private part, and the same RSA
                // object is given to the server, so both sides hold the key the client imports.
                using (var rsa = new RSACryptoServiceProvider(1024))
                {
                    File.WriteAllText(keyFile, rsa.ToXmlString(true));
                    _printer.Rsa = rsa;
                    Assert.True(_api.ImportRSAKeyPair(keyFile));
                    var methods = Open(CommunicationProtocol.XMLRSA);

                    Assert.Equal("secret", Text(methods.Echo(Encoding.UTF8.GetBytes("secret"))));
                    Assert.Equal("XMLRSA", _printer.LastFraming);
                    // A configuration read also goes through the RSA-framed channel.
                    Assert.Equal("EN", methods.Config_GetString(ConfigurationKey.LanguageSet));
                }
            }
            finally
            {
                File.Delete(keyFile);
            }
        }

        [Fact]
        public void FramesRawPacketsWithoutTheEncryptionFlag()
        {
            // With no flags, the header is 0x81, flag byte 0, the length "5" as ASCII digits and a
            // NUL, followed by the 5 payload bytes unchanged.
            var packet = new Packet(new byte[] { 0x10, (byte)'E', 0, (byte)'h', (byte)'i' }, new[] { MessageFlags.None }).GetBytes();
            Assert.Equal(new byte[] { 0x81, 0, (byte)'5', 0, 0x10, (byte)'E', 0, (byte)'h', (byte)'i' }, packet);

            var methods = Open(CommunicationProtocol.RAW);
            Assert.Equal("hello", Text(methods.Echo(Encoding.UTF8.GetBytes("hello"))));
            Assert.Equal("RAW", _printer.LastFraming);
        }

        [Fact]
        public void FramesRawPacketsWithTheEncryptionFlag()
        {
            // Client and server need the same passphrase for the encrypted RAW framing.
            _api.Passphrase = _printer.Passphrase = "test key";
            var payload = Encoding.UTF8.GetBytes("\u0010Echo\0hello");
            var packet = new Packet(payload, new[] { MessageFlags.RijndaelEncrypted }).GetBytes();
            // The encrypted payload is 32 bytes, so the header reads "32" and the packet is 5 + 32
            // = 37 bytes.
            Assert.Equal(new byte[] { 0x81, 0x80, (byte)'3', (byte)'2', 0 }, packet.Take(5));
            Assert.Equal(37, packet.Length);
            Assert.DoesNotContain("hello", Encoding.ASCII.GetString(packet));

            // Encryption is chosen before Open; the server then reports RAW+0x80, the RAW framing
            // with the encrypted flag.
            _api.CurrentEncryption = Encryption.RijndaelManaged;
            var methods = Open(CommunicationProtocol.RAW);
            Assert.Equal("hello", Text(methods.Echo(Encoding.UTF8.GetBytes("hello"))));
            Assert.Equal("RAW+0x80", _printer.LastFraming);
        }

        [Fact]
        public void RefusesToEncryptWithoutAKey()
        {
            // the API's key comes from the resource EncryptionKey, which ships empty
            var packet = new Packet(new byte[] { 0x10, 1, 2 }, new[] { MessageFlags.RijndaelEncrypted });

            // Building the packet does not throw; GetBytes does, with SLIcException, when it has
            // to encrypt without a key.
            Assert.Throws<SLIcException>(() => packet.GetBytes());
        }
    }
}

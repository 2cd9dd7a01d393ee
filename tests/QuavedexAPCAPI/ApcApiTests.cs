using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ionic.Zip;
using Quavedex.APCAPI;
using Quavedex.APCAPI.Connection;
using Quavedex.APCAPI.DemoServer;
using Quavedex.APCAPI.Messages;
using Xunit;

namespace Tests.QuavedexAPCAPI
{
    // The jobs of the APC client, each through APCAPI against the DemoServer (PacketServer) on a
    // free loopback port. One test at a time: the DemoServer's printer state is static.
    [Collection("APCAPI")]
    public class ApcApiTests : IDisposable
    {
        /// <summary>
        /// Runs as a field initializer, so each test instance has its port before the constructor
        /// starts the server on it.
        /// </summary>
        readonly int _port = FreePort();
        readonly PacketServer _server;
        readonly APCAPI _api = new APCAPI();

        public ApcApiTests()
        {
            _server = new PacketServer("127.0.0.1", _port);
            // The server must be listening before any test calls Open, or the connection attempt
            // has nothing to reach.
            _server.StartListening();
        }

        public void Dispose()
        {
            _api.CloseDevice();
            _server.Close();
        }

        /// <summary>
        /// Binding to port 0 makes the operating system pick an unused port; stopping the listener
        /// releases it so a PacketServer can bind it next.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The web service URL defaults to empty; only the SOAP test passes one.
        /// </summary>
        IConnection Open(string webserviceUrl = "") => _api.Open("tcpip://127.0.0.1:" + _port, webserviceUrl);

        /// <summary>
        /// Keeps empty entries so the line positions of the multi-line version text stay as sent.
        /// </summary>
        static string[] Lines(string text) => text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

        [Fact]
        public void OpenAndCloseTcpConnection()
        {
            bool closed = false;
            // Attached before Open so that the close at the end of the test is recorded.
            _api.OnConnectionClosed += (sender, message) => closed = true;

            Assert.IsType<TCPConnection>(Open());
            Assert.True(_api.IsConnected);

            // A second server and client open and close on another port while _api stays
            // connected; the echo afterwards shows that closing the other client left this
            // connection working.
            int port = FreePort();
            var server = new PacketServer("127.0.0.1", port);
            server.StartListening();
            var second = new APCAPI();
            second.Open("tcpip://127.0.0.1:" + port);
            second.CloseDevice();
            server.Close();
            Assert.Equal("x", Encoding.ASCII.GetString(_api.Methods.ECHO(Encoding.ASCII.GetBytes("x"))));

            _api.CloseDevice();
            Assert.False(_api.IsConnected);
            Assert.True(closed);
            // After CloseDevice a command throws APCException instead of being sent.
            Assert.Throws<APCException>(() => _api.Commands.ECHO("x"));
        }

        [Fact]
        public void PortBelow1024IsRefused()
        {
            // Open refuses a port under 1024 with APCException; 1023 is the highest such port.
            Assert.Throws<APCException>(() => _api.Open("tcpip://127.0.0.1:1023"));
        }

        [Fact]
        public void EchoAndVersionInformation()
        {
            Open();
            // The data holds 0, 0x80 and 255, so the echo must pass raw bytes through without text
            // decoding.
            var data = new byte[] { 1, 2, 0, 0x80, 255 };
            Assert.Equal(data, _api.Methods.ECHO(data));

            // Without an argument the version information is multi-line text, and one of its lines
            // names the client assembly.
            Assert.Contains("Quavedex.APCAPI", Lines(_api.Methods.GET_VERSION_INFORMATION()));
            // With true only the client assembly's version number comes back.
            Assert.Equal(typeof(APCAPI).Assembly.GetName().Version.ToString(), _api.Methods.GET_VERSION_INFORMATION(true));
        }

        [Fact]
        public void DeviceStatusPendingErrorsAndReset()
        {
            Open();
            Assert.Equal(APCAPI.DEVICE_STATUS.IDLE, _api.Methods.GET_DEVICE_STATUS());

            APCAPI.PENDING_ERRORS[] errors = _api.Methods.GET_PENDING_ERRORS();
            // The server reports three pending errors in the order 0x60, 0x62, 0x61, so errors[2]
            // is 0x61.
            Assert.Equal(new ushort[] { 0x60, 0x62, 0x61 }, errors.Select(e => e.ERROR_CODE));
            Assert.Equal(APCAPI.MODULE_ID.FreescaleUserApplication, errors[0].MODULE);
            Assert.Equal("Please insert a new ribbon", errors[2].ERROR_DETAILS);
            // The list names codes as four hex digits; passing "0062" leaves 2 of the 3 errors, so
            // listed codes are left out of the result.
            Assert.Equal(2, _api.Methods.GET_PENDING_ERRORS(new List<string> { "0062" }).Length);

            Assert.True(_api.Methods.RESET_ERRORS());
            // The reset clears the server's static error list, which the other tests see too.
            Assert.Empty(_api.Methods.GET_PENDING_ERRORS());
        }

        [Fact]
        public void DemoServerSkipsStrayBytesBeforeAPacket()
        {
            // A hand-built echo command: message type 0x10, command id 1, sequence id 5, data 7
            // and 8.
            var echo = new CommandMessage(new Quavedex.APCAPI.Messages.COMMAND { MESSAGE_TYPE = 0x10, COMMAND_ID = 0x1, COMMAND_SEQUENCE_ID = 5, DATA = new byte[] { 7, 8 } });
            using (var client = new TcpClient("127.0.0.1", _port))
            {
                client.Client.ReceiveTimeout = 3000;
                // Two stray bytes go in front of a compressed packet, so the server has to skip
                // them to find where the packet starts.
                client.Client.Send(new byte[] { 0, 1 }.Concat(new Packet(echo.GetBytes(), MessageFlags.Compressed).GetBytes()).ToArray());
                var buffer = new byte[4096];
                // The 3-second timeout turns a missing reply into a failure instead of a hang; one
                // Receive is expected to hold the whole reply.
                int n = client.Client.Receive(buffer);
                // The header is four bytes: magic, flags and the payload length as high byte then
                // low byte; the payload is the remaining n - 4 bytes.
                var response = Assert.IsType<ResponseMessage>(new Packet(new PacketData { Magic = buffer[0], Flags = buffer[1], LengthHigh = buffer[2], LengthLow = buffer[3], Payload = buffer.Skip(4).Take(n - 4).ToArray() }).Message);
                Assert.Equal(new byte[] { 7, 8 }, response.GetData());
            }
        }

        [Fact]
        public void ConfigurationKeysValuesAndValueTypes()
        {
            Open();
            Assert.Contains(APCAPI.CONFIGKEY.TPH_CONTRAST, _api.Methods.CONFIG_LISTKEYS());

            _api.Methods.CONFIG_SET(APCAPI.CONFIGKEY.TPH_CONTRAST, new byte[] { 40 });
            Assert.Equal(new byte[] { 40 }, _api.Methods.CONFIG_GET(APCAPI.CONFIGKEY.TPH_CONTRAST));
            // The same one-byte value reads back as raw bytes and as decimal text.
            Assert.Equal("40", _api.Methods.CONFIG_GET_STRING(APCAPI.CONFIGKEY.TPH_CONTRAST));

            APCAPI.CONFIG_TYPE type = _api.Methods.CONFIG_VALUETYPE(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED);
            Assert.Equal("mm/s", type.UNIT);
            // The range lists the maximum first: for "uint16[400,75]" GetColumnInfo below yields
            // Min 75 and Max 400.
            Assert.Equal("uint16[400,75]", type.TYPE_RANGE);

            Configuration.strucColumnInfo info = _api.Configuration.GetColumnInfo(APCAPI.CONFIGKEY.IM_FORWARD_HEAD_SPEED);
            Assert.Equal("uint16", info.Type);
            Assert.Equal(75, info.Min);
            Assert.Equal(400u, info.Max);
            Assert.Equal("000", info.Mask);
            // The description is the key name with underscores turned into spaces.
            Assert.Equal("IM FORWARD HEAD SPEED", info.Description);

            Configuration.strucColumnInfo vector = _api.Configuration.GetColumnInfo(APCAPI.CONFIGKEY.TPH_RESISTANCE);
            Assert.True(vector.IsVector);
            // The vector key holds twelve entries, each 1265, joined with commas.
            Assert.Equal(string.Join(",", Enumerable.Repeat("1265", 12)), _api.Methods.CONFIG_GET_STRING(APCAPI.CONFIGKEY.TPH_RESISTANCE));
        }

        [Fact]
        public void VariablesAreListedByNameAndReadBack()
        {
            Open();
            _api.Methods.VARIABLE_SET(new APCAPI.VARIABLEINFO { VARIABLE_TYPE = APCAPI.VARIABLE_TYPE.VARIABLE_TEXT, VARIABLE_NAME = "LOTNR", VARIABLE_VALUEBYTES = Encoding.UTF8.GetBytes("L42") });
            _api.Methods.VARIABLE_SET(new APCAPI.VARIABLEINFO { VARIABLE_TYPE = APCAPI.VARIABLE_TYPE.VARIABLE_TEXT, VARIABLE_NAME = "SHIFTNAME", VARIABLE_VALUEBYTES = Encoding.UTF8.GetBytes("Night") });

            // The list names both variables set above.
            Assert.Equal(new[] { "LOTNR", "SHIFTNAME" }, _api.Methods.VARIABLE_LISTKEYS(APCAPI.VARIABLELISTMODE.ALLVARIABLES));
            APCAPI.VARIABLEINFO lot = _api.Methods.VARIABLE_GET("LOTNR").VariableInfo;
            Assert.Equal("LOTNR", lot.VARIABLE_NAME);
            Assert.Equal("L42", Encoding.UTF8.GetString(lot.VARIABLE_VALUEBYTES));
        }

        [Fact]
        public void DeviceInformation()
        {
            Open();
            APCAPI.DEVICEINFOKEY[] keys = _api.Methods.DEVICE_INFO_LISTKEYS();
            Assert.Contains(APCAPI.DEVICEINFOKEY.TEMPERATURE, keys);
            // TPH_TYPE is absent on this server, which is why the firmware test below stops when
            // it asks for that key.
            Assert.DoesNotContain(APCAPI.DEVICEINFOKEY.TPH_TYPE, keys);

            byte[] temperatures = _api.Methods.DEVICE_INFO_GET(APCAPI.DEVICEINFOKEY.TEMPERATURE);
            Assert.Equal(24, temperatures.Length);
            Assert.Equal(new byte[] { 0, 37 }, temperatures.Take(2));
        }

        [Fact]
        public void FileStoragePutListGetDelete()
        {
            Open();
            // Making the file DefaultPacketSize + 1000 bytes means it cannot travel in one packet,
            // so the transfer takes two parts.
            var bytes = new byte[APCAPI.DefaultPacketSize + 1000];
            // The fixed seed gives the same content on every run.
            new Random(4).NextBytes(bytes);

            Assert.True(_api.Methods.FILE_STORAGE_PUT("apctest.mli", bytes));
            Assert.Contains("apctest.mli", _api.Methods.FILE_STORAGE_LIST().FILE_NAMES);
            var offsets = new List<uint>();
            // Attached after the PUT, so only the GET's stream parts are recorded; bytes 6 to 9 of
            // each part hold its offset, high byte first, and Reverse turns them into the order
            // BitConverter reads on a little-endian machine.
            _api.OnStreamRecieved += (sender, part) => offsets.Add(BitConverter.ToUInt32(part.GetData().Skip(6).Take(4).Reverse().ToArray(), 0));
            Assert.Equal(bytes, _api.Methods.FILE_STORAGE_GET("apctest.mli"));
            // Offsets 0 and DefaultPacketSize show that the file came back as two parts, starting
            // at byte 0 and at DefaultPacketSize.
            Assert.Equal(new[] { 0u, (uint)APCAPI.DefaultPacketSize }, offsets);

            Assert.True(_api.Methods.FILE_STORAGE_DELETE("apctest.mli"));
            Assert.False(_api.Methods.FILE_STORAGE_EXISTS("apctest.mli"));
        }

        [Fact]
        public void FileOutsideTheStorageIsRefused()
        {
            Open();
            // A name that climbs out of the storage folder with ../ is refused with APCException.
            Assert.Throws<APCException>(() => _api.Methods.FILE_STORAGE_PUT("../apc.mli", new byte[] { 1 }));
        }

        [Fact]
        public void FolderDeleteRemovesEachFileAndAnswersForAnEmptyFolder()
        {
            // The server keeps its storage under the application-data APCAPI folder, so files
            // placed there are what the delete command sees.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "APCAPI", "apcdeltest");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.mli"), "a");
            File.WriteAllText(Path.Combine(folder, "b.mli"), "b");
            // The data names the folder between NUL bytes.
            var delete = new CommandMessage(new Quavedex.APCAPI.Messages.COMMAND { MESSAGE_TYPE = 0x10, COMMAND_ID = (ushort)APCAPI.COMMANDENUM.COMMAND_STREAM_DEL, DATA = Encoding.UTF8.GetBytes("\0apcdeltest\0") });
            try
            {
                using (var client = new TcpClient("127.0.0.1", _port))
                {
                    client.Client.ReceiveTimeout = 3000;
                    // The reader reads exact byte counts, so a packet's payload is read whole even
                    // if it arrives over several reads.
                    var reader = new BinaryReader(client.GetStream());
                    // The second time the folder is empty.
                    for (int i = 0; i < 2; i++)
                    {
                        client.Client.Send(new Packet(delete.GetBytes(), MessageFlags.Compressed).GetBytes());
                        IMessage answer;
                        do
                        {
                            // Notifications can come before the response, so packets are read one
                            // by one until something else arrives.
                            byte[] head = reader.ReadBytes(4);
                            // The payload length is head[2] * 256 + head[3]; for example bytes
                            // 0x01 and 0x31 give 305.
                            answer = new Packet(new PacketData { Magic = head[0], Flags = head[1], LengthHigh = head[2], LengthLow = head[3], Payload = reader.ReadBytes(head[2] << 8 | head[3]) }).Message;
                        } while (answer is NotificationMessage);
                        // ErrorID 0 on both rounds means that deleting an already empty folder is
                        // also answered as a success.
                        Assert.Equal(0, ((ResponseMessage)answer).ErrorID);
                        Assert.Empty(Directory.GetFiles(folder));
                    }
                }
            }
            finally
            {
                // Removes the folder even if an assertion failed.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PrintTriggerPrintInfoAndStop()
        {
            Open();
            // The print count starts from the server's current value, since its state is static
            // and other tests may already have printed.
            ushort before = _api.Methods.GET_PRINT_INFO(0).LABELINFO.PRINTS_PERFORMED;

            APCAPI.PRINTTRIGGER trigger = _api.Methods.PRINT_TRIGGER();
            // One trigger raises the count by exactly one.
            Assert.Equal(before + 1, trigger.PRINTS_PERFORMED);

            APCAPI.PRINT_INFO info = _api.Methods.GET_PRINT_INFO(0);
            Assert.Equal(trigger.PRINTS_PERFORMED, info.LABELINFO.PRINTS_PERFORMED);
            // With no label loaded the server reports "No Format!" as the label name.
            Assert.Equal("No Format!", info.LABELINFO.LABEL_NAME);

            // STOP reports the same count, so stopping does not add a print.
            Assert.Equal(trigger.PRINTS_PERFORMED, _api.Methods.STOP().PRINTS_PERFORMED);
            Assert.Equal(APCAPI.DEVICE_STATUS.IDLE, _api.Methods.GET_DEVICE_STATUS());
        }

        [Fact]
        public void LabelLoadNotifiesTheReadyState()
        {
            var notified = new ManualResetEventSlim();
            // The event is attached before Open, and a ManualResetEventSlim is used because the
            // notification can be raised on another thread.
            _api.OnNotification += (sender, id, data, previousState) => notified.Set();
            Open();
            _api.Methods.LABEL_LOAD(new APCAPI.LABELINFO { LABEL_NAME = "ready.mli", PRINTS_TO_PERFORM = 1 }, APCAPI.LABELCONTENTTYPE.MLI01, new byte[] { 1 });

            // State reads Ready as soon as LABEL_LOAD returns, while the notification may come
            // later, so the wait allows up to 5 seconds.
            Assert.Equal(APCAPI.PrinterState.Ready, _api.State);
            Assert.True(notified.Wait(5000));
        }

        [Fact]
        public void SoapWebServiceAnswersThroughTheDemoServer()
        {
            // Open given this URL makes a SOAP endpoint answer on it, and its calls are served
            // through the server connection.
            string url = "http://127.0.0.1:" + FreePort() + "/MLI";
            Open(url);

            const string envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                + "<GET_VERSION_INFORMATION xmlns=\"http://tempuri.org/\"><packageVersion>false</packageVersion></GET_VERSION_INFORMATION>"
                + "</s:Body></s:Envelope>";
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                // The SOAPAction header selects the operation, and it must match the element in
                // the envelope body.
                client.Headers["SOAPAction"] = "\"http://tempuri.org/ICommands/GET_VERSION_INFORMATION\"";
                string answer = client.UploadString(url, envelope);
                Assert.Contains("GET_VERSION_INFORMATIONResult", answer);
                Assert.Contains("Quavedex.APCAPI", answer);
            }
        }

        [Fact]
        public void FirmwarePackageUpdatesTheVersionAsFarAsTheDemoServerAnswers()
        {
            Open();
            // The port in the file name gives each test instance a different zip.
            string zip = Path.Combine(Path.GetTempPath(), "apc-firmware-" + _port + ".zip");
            using (var file = new ZipFile())
            {
                // The package holds only version.txt.
                file.AddEntry("version.txt", Encoding.ASCII.GetBytes("MLI-2.0"));
                file.Save(zip);
            }
            var captions = new List<string>();
            _api.OnProgress += (sender, caption, total, progress) => captions.Add(caption);
            try
            {
                // The DemoServer answers the version step; the print head type that the PIC step
                // asks for next is known to a real printer only.
                var stop = Assert.Throws<APCException>(() => _api.UpdatePrinterFirmware(zip));
                // The error names TPH_TYPE, the key this server does not list.
                Assert.Contains("TPH_TYPE", stop.Message);
                // The FPGA step alone asks nothing further (the package has no FPGA part).
                Assert.True(_api.UpdatePrinterFirmware(zip, true, APCAPI.Action.FPGA));
            }
            finally
            {
                // Deleted even when an assertion above fails.
                File.Delete(zip);
            }

            // The progress caption joins the heading and the version read from version.txt with a
            // line break.
            Assert.Contains("Firmware update" + Environment.NewLine + "Version: MLI-2.0", captions);
            // The first line of the version text now shows the package version, so the version
            // step reached the server.
            Assert.Equal("MLI-2.0", Lines(_api.Methods.GET_VERSION_INFORMATION())[0]);
        }

        [Fact]
        public void FirmwareFileThatIsNoZipIsRefused()
        {
            string file = Path.GetTempFileName();
            // A temp file holding plain text is passed as a firmware package, and the call must
            // fail with APCException rather than any other exception.
            File.WriteAllText(file, "no zip");
            try
            {
                Assert.Throws<APCException>(() => _api.UpdatePrinterFirmware(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

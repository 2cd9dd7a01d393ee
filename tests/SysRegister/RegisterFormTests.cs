/*
 * Drives Form1, the registration window of the SysRegister executable, by invoking its private
 * click handlers through reflection and reading its private controls. Each test checks what the
 * window shows, copies, writes or refuses. Boxes answers and records message boxes using a UI
 * timer. Handlers that would start outside programs run with an emptied PATH, so they throw
 * Win32Exception instead. Some tests seed encrypted key files with the executable's own cryptor
 * before opening the form, to check how the window reads them.
 */
extern alias SysRegisterExe;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using SysRegisterExe::SysRegister;
using SysRegisterExe::SysRegister.Info;
using Xunit;
using LicenseInfo = aDesign2.Classes.SecurityClasses.Info.License;

namespace Tests.SysRegister
{
    /// <summary>
    /// The registration window (016) driven through its handlers. The key files live in
    /// &lt;Personal&gt;/adesign2 (Mono: $HOME/adesign2); files already there are put back after each test.
    /// </summary>
    public class RegisterFormTests : IDisposable
    {
        static readonly string KeyDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "adesign2");
        static readonly string LicenseKey = Path.Combine(KeyDir, "License.key");
        static readonly string SeatKey = Path.Combine(KeyDir, "PrinterLicenses.key");
        /// <summary>
        /// Holds the original bytes of each key file that existed before the test, keyed by path,
        /// so Dispose can write them back.
        /// </summary>
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
        /// <summary>
        /// Read when the test instance is created, before the test can create the folder. Dispose
        /// removes the folder only if it was absent then and is empty now.
        /// </summary>
        readonly bool keyDirWasThere = Directory.Exists(KeyDir);

        public RegisterFormTests()
        {
            // xUnit creates a new instance per test, so this runs before every test and leaves no
            // key file for the form to find.
            foreach (string file in new[] { LicenseKey, SeatKey })
                if (File.Exists(file))
                {
                    saved[file] = File.ReadAllBytes(file);
                    File.Delete(file);
                }
        }

        public void Dispose()
        {
            // The test's own file is deleted first and the saved one is then restored; without the
            // delete, a file written by the test would remain where none existed before.
            foreach (string file in new[] { LicenseKey, SeatKey })
            {
                if (File.Exists(file)) File.Delete(file);
                if (saved.ContainsKey(file)) File.WriteAllBytes(file, saved[file]);
            }
            // Checking for entries avoids deleting a folder that still holds other files.
            if (!keyDirWasThere && Directory.Exists(KeyDir) && !Directory.EnumerateFileSystemEntries(KeyDir).Any())
                Directory.Delete(KeyDir);
        }

        /// <summary>
        /// GetString uses the current UI culture, so expectations match the language the form
        /// itself displays.
        /// </summary>
        static string Res(string key) =>
            new ResourceManager("SysRegister.Resources.ResMessages", typeof(Form1).Assembly).GetString(key);

        /// <summary>
        /// Reads a private instance field of the form. A misspelt name makes GetField return null,
        /// and the call then fails with NullReferenceException.
        /// </summary>
        static T Get<T>(Form1 form, string field) =>
            (T)typeof(Form1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        static void Click(Form1 form, string handler)
        {
            try
            {
                // The form is passed as sender, as with a real click.
                typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets Assert.Throws see the handler's own
                // exception rather than the reflection wrapper.
                throw e.InnerException;
            }
        }

        /// <summary>Runs the action, answering each message box it shows; returns the boxes' texts.</summary>
        static List<string> Boxes(Action action)
        {
            var texts = new List<string>();
            // A Windows Forms timer ticks on the UI thread. A modal message box pumps messages, so
            // the ticks still fire while action is blocked inside it. Disposing the timer when
            // action returns stops it.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because closing a box changes OpenForms during the
                    // loop. Boxes are found by type name and their text is read from a private
                    // field.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>Runs the action with an empty PATH, so that no mail handler or editor of this machine is started.</summary>
        static void WithoutPrograms(Action action)
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // PATH points to a folder under temp that is never created, so process starts find no
            // program.
            Environment.SetEnvironmentVariable("PATH", Path.GetTempPath() + "no-programs");
            // The finally block restores PATH even when the action throws, which the
            // Win32Exception tests rely on.
            try { action(); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
        }

        static Form1 Open(List<string> boxes = null)
        {
            var form = new Form1();
            // DoEvents handles the messages queued by Show while Boxes is still watching, so any
            // box raised on opening is recorded and closed rather than left open.
            List<string> shown = Boxes(() => { form.Show(); Application.DoEvents(); });
            boxes?.AddRange(shown);
            return form;
        }

        /// <summary>
        /// Builds the expected request text for a given seat count with the same license singleton
        /// the form reads.
        /// </summary>
        static string Request(string seats) =>
            LicenseInfo.GetInstance.CreateLicenseRequest("aDesign", new List<string> { seats });

        static void WriteEncrypted(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The StreamWriter owns the encrypting stream, so disposing it flushes and closes the
            // file.
            using (var writer = new StreamWriter(new SysRegisterExe::Encryption.SecStreamCryptor().EncryptStream(path)))
                writer.Write(text);
        }

        /// <summary>
        /// Fills name and serial, the fields the send buttons check. An empty name is how
        /// SendButtonsRefuseMissingFields triggers the missing-info box.
        /// </summary>
        static string Fill(Form1 form, string name)
        {
            Get<TextBox>(form, "txtName").Text = name;
            Get<TextBox>(form, "txtSerial").Text = "SN-4711";
            return name;
        }

        [Fact]
        public void WindowOpensWithTheHardwareKeyAndNotRegistered()
        {
            var boxes = new List<string>();
            using (Form1 form = Open(boxes))
            {
                Assert.Empty(boxes);
                // The hardware key is five dash-joined groups of four upper-case hex digits, and
                // it equals what HWKLoader computes for the same application name.
                Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){4}$", Get<TextBox>(form, "txtHardware").Text);
                Assert.Equal(new HWKLoader(Form1.APP_NAME).HW_ID, Get<TextBox>(form, "txtHardware").Text);
                Assert.Equal(Res("message_NotRegistered"), Get<Label>(form, "labelInfo").Text);
                // With no seat file, the request is built for one seat.
                Assert.Equal(Request("1"), Get<TextBox>(form, "txtCalRequest").Text);
                Assert.True(Get<NumericUpDown>(form, "numCals").Visible);
            }
        }

        [Fact]
        public void SeatSpinnerRebuildsTheRequest()
        {
            using (Form1 form = Open())
            {
                // Setting Value raises ValueChanged at once, and the form rebuilds the request
                // from the new count.
                Get<NumericUpDown>(form, "numCals").Value = 3;

                Assert.Equal(Request("3"), Get<TextBox>(form, "txtCalRequest").Text);
                // Guards the test: requests for 1 and 3 seats differ, so the check above could
                // fail.
                Assert.NotEqual(Request("1"), Request("3"));
            }
        }

        [Fact]
        public void CopiesKeyAndRequestAndPastesTrimmedText()
        {
            using (Form1 form = Open())
            {
                // Copy puts the hardware key and the request on the clipboard as two lines.
                Click(form, "cmdCopy_Click");
                Assert.Equal(Get<TextBox>(form, "txtHardware").Text + Environment.NewLine + Request("1"), Clipboard.GetText());

                Click(form, "CmdCopyCalRequest_Click");
                Assert.Equal(Request("1"), Clipboard.GetText());

                // The paste handler must trim the surrounding spaces and the line break.
                Clipboard.SetText("  KEY-1234 " + Environment.NewLine);
                Click(form, "button3_Click");
                Assert.Equal("KEY-1234", Get<TextBox>(form, "txtUnlockKey").Text);
            }
        }

        [Fact]
        public void OpensALicFileIntoTheUnlockBox()
        {
            // A unique name in temp so runs don't collide; the finally block removes the file.
            string lic = Path.Combine(Path.GetTempPath(), "p016-" + Guid.NewGuid().ToString("N") + ".lic");
            // The content is wrapped in line breaks, which the unlock box must not keep.
            File.WriteAllText(lic, Environment.NewLine + "PD94bWwgdmVyc2lvbj0iMS4wIj8+" + Environment.NewLine);
            try
            {
                using (Form1 form = Open())
                using (var timer = new Timer { Interval = 100 })
                {
                    // The open-file dialog blocks inside btnOpen_Click. This timer polls every 100
                    // ms until the visible dialog, its editable file-name combo box and its accept
                    // button all exist.
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                        ComboBox name = dialog?.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
                        if (name == null || !(dialog.AcceptButton is Button accept)) return;
                        // Stopped before acting, so the path is entered and accepted only once.
                        timer.Stop();
                        name.Text = lic;
                        // Accepting returns control to btnOpen_Click, which then reads the chosen
                        // file into the unlock box.
                        accept.PerformClick();
                    };
                    timer.Start();
                    // The dialog starts on the desktop folder, as on a desktop machine.
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                    Click(form, "btnOpen_Click");

                    Assert.Equal("PD94bWwgdmVyc2lvbj0iMS4wIj8+", Get<TextBox>(form, "txtUnlockKey").Text);
                }
            }
            finally
            {
                File.Delete(lic);
            }
        }

        [Fact]
        public void RegisterRefusesAShortUnlockKey()
        {
            using (Form1 form = Open())
            {
                TextBox unlock = Get<TextBox>(form, "txtUnlockKey");
                // Nineteen characters in four groups, which the handler refuses as invalid.
                unlock.Text = "ABCD-EFGH-IJKL-MNOP";

                // Exactly one box, the invalid-key message. The text turns red, no License.key is
                // written and the status stays not registered.
                Assert.Equal(new[] { Res("message_InvalidKey") }, Boxes(() => Click(form, "cmdRegister_Click")));
                Assert.Equal(Color.Red, unlock.ForeColor);
                Assert.False(File.Exists(LicenseKey));
                Assert.Equal(Res("message_NotRegistered"), Get<Label>(form, "labelInfo").Text);
            }
        }

        [Fact]
        public void RegisterRefusesALongLicenceText()
        {
            using (Form1 form = Open())
            {
                TextBox unlock = Get<TextBox>(form, "txtUnlockKey");
                unlock.Text = "<License><UID>" + Request("5") + "</UID><Type>Universal</Type><PrinterLicenses>5</PrinterLicenses></License>";
                // Guards the input: the licence text really is longer than 100 characters.
                Assert.True(unlock.Text.Length > 100);

                // Refused like the short key: no seat file is written and the library still counts
                // zero registered printer licenses.
                Assert.Equal(new[] { Res("message_InvalidKey") }, Boxes(() => Click(form, "cmdRegister_Click")));
                Assert.Equal(Color.Red, unlock.ForeColor);
                Assert.False(File.Exists(SeatKey));
                Assert.Equal(0, LicenseInfo.RegisteredPrinterLicenses());
            }
        }

        [Fact]
        public void PhoneShowsTheRegistrationTextWithAllFields()
        {
            using (Form1 form = Open())
            {
                Fill(form, "Erika Mustermann");
                // Two seats, so the text must carry the request for 2 rather than the default.
                Get<NumericUpDown>(form, "numCals").Value = 2;

                // The phone handler shows the whole registration text in exactly one message box.
                string text = Assert.Single(Boxes(() => Click(form, "cmdPhone_Click")));

                Assert.StartsWith(Form1.APP_NAME + Res("a_design_2_Registrierung"), text);
                Assert.Contains("Name: Erika Mustermann" + Environment.NewLine + "Serial: SN-4711", text);
                Assert.Contains("Printer Licenses: " + Request("2"), text);
                Assert.Contains("Hardware Key: " + Get<TextBox>(form, "txtHardware").Text, text);
                Assert.Contains(Res("field_support"), text);
                Assert.Contains(Res("field_email"), text);
            }
        }

        [Fact]
        public void EMailAndFaxHandTheTextToProgramsLinuxLacks()
        {
            using (Form1 form = Open())
            {
                Fill(form, "Erika Mustermann");
                // Text files already in temp, so the one written by the fax handler can be told
                // apart.
                string[] before = Directory.GetFiles(Path.GetTempPath(), "*.txt");

                // No mail handler: the mailto: link can't be started.
                WithoutPrograms(() => Assert.Throws<Win32Exception>(() => Click(form, "cmdEMail_Click")));
                // No notepad.exe: the text file was written, the editor can't be started.
                WithoutPrograms(() => Assert.Throws<Win32Exception>(() => Click(form, "cmdFax_Click")));

                // Exactly one new .txt file. It and the same path without .txt are deleted before
                // the asserts run.
                string fax = Assert.Single(Directory.GetFiles(Path.GetTempPath(), "*.txt").Except(before));
                string text = File.ReadAllText(fax);
                File.Delete(fax);
                File.Delete(fax.Substring(0, fax.Length - 4));
                Assert.StartsWith(Form1.APP_NAME + Res("a_design_2_Registrierung"), text);
                Assert.Contains("Name: Erika Mustermann", text);
                Assert.Contains("Hardware Key: " + Get<TextBox>(form, "txtHardware").Text, text);
            }
        }

        [Fact]
        public void SendButtonsRefuseMissingFields()
        {
            using (Form1 form = Open())
            {
                Fill(form, "");
                // With the name empty, each send button shows only the missing-info box. PATH is
                // emptied in case a handler goes on to start a program.
                foreach (string handler in new[] { "cmdEMail_Click", "cmdPhone_Click", "cmdFax_Click" })
                    Assert.Equal(new[] { Res("message_MissingInfo") }, Boxes(() => WithoutPrograms(() => Click(form, handler))));
            }
        }

        [Fact]
        public void CloseClosesTheWindow()
        {
            // Not in a using block: the handler closes the shown form, and closing a non-modal
            // form disposes it.
            Form1 form = Open();
            Click(form, "cmdClose_Click");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void KeyFileInTheWritersFormIsReadBackButNotAcceptedWithoutAValidKey()
        {
            // Fields are separated by the char with code 2.
            string sep = Convert.ToChar(2).ToString();
            string hw = new HWKLoader(Form1.APP_NAME).HW_ID;
            // The fields as Register_aDesign writes them.
            WriteEncrypted(LicenseKey, "HWKey = " + hw + sep + "SWKey = 1234-5678" + sep + "Serial = SN-4711" + sep +
                "User = Erika Mustermann" + sep + "Unlocked = true");

            // KeyLoader decrypts the file and reads each field back by its name.
            var key = new KeyLoader(LicenseKey);
            Assert.Equal("1234-5678", key.SWKey);
            Assert.Equal("Erika Mustermann", key.RegisteredName);
            Assert.Equal("SN-4711", key.ProductSerial);
            // The name must not appear as plain text in the stored file.
            Assert.DoesNotContain("Erika", File.ReadAllText(LicenseKey));

            using (Form1 form = Open())
            {
                // The window stays not registered and leaves the name empty, because this key file
                // carries no valid key.
                Assert.Equal(Res("message_NotRegistered"), Get<Label>(form, "labelInfo").Text);
                Assert.Equal("", Get<TextBox>(form, "txtName").Text);
            }
        }

        [Fact]
        public void SeatFileIsShownButCountsNoUnverifiedSeats()
        {
            // Encrypted seat text that contains no verified license.
            WriteEncrypted(SeatKey, "PD94bWwgdmVyc2lvbj0iMS4wIj8+PExpY2Vuc2U+");

            var boxes = new List<string>();
            using (Form1 form = Open(boxes))
            {
                Assert.Empty(boxes);
                // Zero seats are counted, so the spinner and the request both show 0, while the
                // raw file text still ends up in the unlock box.
                Assert.Equal("0 Druckerlizenzen registriert", Get<Label>(form, "lblAvailableLicenses").Text);
                Assert.Equal(0, Get<NumericUpDown>(form, "numCals").Value);
                Assert.Equal(Request("0"), Get<TextBox>(form, "txtCalRequest").Text);
                Assert.EndsWith("PD94bWwgdmVyc2lvbj0iMS4wIj8+PExpY2Vuc2U+", Get<TextBox>(form, "txtUnlockKey").Text);
            }
        }

        [Fact]
        public void UnreadableSeatFileShowsTheErrorMessage()
        {
            Directory.CreateDirectory(KeyDir);
            // Plain text where an encrypted file is expected. Opening the form shows the error box
            // instead of throwing.
            File.WriteAllText(SeatKey, "not encrypted");

            var boxes = new List<string>();
            using (Form1 form = Open(boxes))
            {
                Assert.Equal(new[] { Res("message_error") }, boxes);
                // The form keeps loading after the error, as the filled hardware key shows.
                Assert.False(string.IsNullOrEmpty(Get<TextBox>(form, "txtHardware").Text));
            }
        }

        [Fact]
        public void BothCryptorNamesReadTheSameFiles()
        {
            // GetTempFileName creates an empty file, which WriteEncrypted then overwrites.
            string file = Path.GetTempFileName();
            try
            {
                WriteEncrypted(file, "<?xml version=\"1.0\"?><Format />");
                // Decrypting with the library's cryptor must return exactly the text written by
                // the executable's cryptor.
                using (var reader = new StreamReader(new aDesign2.Classes.SecurityClasses.SecStreamCryptor().DecryptStream(file)))
                    Assert.Equal("<?xml version=\"1.0\"?><Format />", reader.ReadToEnd());
            }
            finally
            {
                File.Delete(file);
            }
            // Runs after the file is deleted: the executable's DecryptStream returns null for a
            // missing file.
            Assert.Null(new SysRegisterExe::Encryption.SecStreamCryptor().DecryptStream(file));
        }
    }
}

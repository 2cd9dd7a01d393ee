/*
 * Exercises the driver library's Windows Forms and GDI+ font pieces: the password dialog, the
 * settings proxy's save and reload, the embedded printer fonts and the variable input control.
 * Enter runs a modal dialog without a user by hooking Shown, typing into the dialog and clicking
 * its buttons from inside the modal loop. The settings test writes into the process-wide
 * SettingsProxy instance. First it touches AppData so that settings land in a temporary folder.
 * Afterwards it restores the shared fields and saves again, because other tests in the process
 * read the same instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;
using PrinterDriverDLL.Components.Forms;
using PrinterDriverDLL.Components.Settings;
using Xunit;

namespace Tests.PrinterDriverDLL
{
    /// <summary>
    /// Windows Forms and fonts (libgdiplus): kept in one class so they run one after another.
    /// </summary>
    public class FormsTests
    {
        static DialogResult Enter(DriverPasswordDialog dialog, params string[] typed)
        {
            dialog.Shown += (s, e) =>
            {
                // Single() throws unless the dialog holds exactly one top-level TextBox, so the
                // helper depends on that layout.
                TextBox box = dialog.Controls.OfType<TextBox>().Single();
                foreach (string text in typed)
                {
                    box.Text = text;
                    // The accept click is where the dialog judges the typed text; setting a
                    // DialogResult on a modal form ends its loop, so once it is not None the
                    // remaining strings are never typed.
                    dialog.AcceptButton.PerformClick();
                    if (dialog.DialogResult != DialogResult.None) return;
                }

                // Reached only when no string was accepted; without this click ShowDialog would
                // wait for a user and the test would hang.
                dialog.CancelButton.PerformClick();
            };
            // Shown fires inside the modal loop after the form first appears, so the handler above
            // runs while ShowDialog is blocking.
            return dialog.ShowDialog();
        }

        [Fact]
        public void PasswordDialogAcceptsOnlyAnAddedPassword()
        {
            var dialog = new DriverPasswordDialog();
            dialog.AddPW("31771");
            // An empty password is added too, yet the refusing case below shows that typing an
            // empty string still does not accept.
            dialog.AddPW("");
            dialog.PasswordType = "Service";

            // "wrong" is refused and the dialog stays open, so the second string is typed and
            // accepted, giving OK.
            Assert.Equal(DialogResult.OK, Enter(dialog, "wrong", "31771"));

            var refusing = new DriverPasswordDialog();
            refusing.AddPW("31771");
            refusing.AddPW("");
            // Neither string is accepted, so Enter falls through to its Cancel click and
            // ShowDialog returns Cancel.
            Assert.Equal(DialogResult.Cancel, Enter(refusing, "35251", ""));
        }

        [Fact]
        public void SettingsProxyIsSavedAndReadBackOnTheNextStart()
        {
            // Reading Root runs AppData's static constructor, which points XDG_DATA_HOME at a
            // fresh temp folder; this must happen before SettingsProxy first touches its settings
            // file.
            _ = AppData.Root;
            SettingsProxy settings = SettingsProxy.GetInst();
            settings.PrinterName = "Line 3";
            settings.Speed_InDoc = "150";
            settings.SaveInPrinterMemory = "true";
            settings.AdvancedLabelProperties_InDoc = new List<PrinterDriver.strucAdvancedLabelProperties>
            {
                new PrinterDriver.strucAdvancedLabelProperties { Key = "XOffset", Value = "12" }
            };
            try
            {
                // Save persists the fields, so a proxy built afterwards can load them back.
                settings.Save(true);

                // The nonPublic flag lets Activator call the hidden parameterless constructor,
                // bypassing GetInst to imitate a fresh start that loads from the saved file.
                var nextStart = (SettingsProxy)Activator.CreateInstance(typeof(SettingsProxy), true);

                // Building a second instance does not replace the singleton returned by GetInst.
                Assert.Same(settings, SettingsProxy.GetInst());
                Assert.Equal("Line 3", nextStart.PrinterName);
                Assert.Equal("150", nextStart.Speed_InDoc);
                // Density_InDoc was never set, so it reads back as an empty string rather than
                // null.
                Assert.Equal("", nextStart.Density_InDoc);
                Assert.Equal("true", nextStart.SaveInPrinterMemory);
                Assert.True(nextStart.SavePrinterSettings);
                Assert.Equal("12", Assert.Single(nextStart.AdvancedLabelProperties_InDoc).Value);
            }
            finally
            {
                // The drivers' tests in this process share the instance.
                settings.Speed_InDoc = settings.SaveInPrinterMemory = "";
                settings.AdvancedLabelProperties_InDoc = new List<PrinterDriver.strucAdvancedLabelProperties>();
                // Saving the restored values keeps the file on disk in line with the shared
                // instance for the tests that run later.
                settings.Save(true);
            }
        }

        [Fact]
        public void PrivateFontLoadsTheEmbeddedPrinterFonts()
        {
            // PrivateFont maps a requested family to the family actually loaded from the embedded
            // fonts, here OCR-A to OCRA and Century Gothic to URW Gothic.
            Assert.Equal("OCRA", new PrivateFont("OCR-A", 12f, FontStyle.Regular).Font.FontFamily.Name);
            Assert.Equal("URW Gothic", new PrivateFont("Century Gothic", 12f, FontStyle.Regular).Font.FontFamily.Name);
            // A requested size of 0 comes back as 10 points, and Gill Sans loads as a bold face
            // even though Regular is asked for.
            Font gill = new PrivateFont("Gill Sans", 0f, FontStyle.Regular).Font;
            Assert.True(gill.Bold);
            Assert.Equal(10f, gill.Size);

            // Uses the first installed family so that GetFont is checked against a font that
            // exists on this machine; Families[0] throws if none is installed.
            string installed = new InstalledFontCollection().Families[0].Name;
            Assert.Equal(installed, PrivateFont.FontChecker.GetFont(installed, 10f, FontStyle.Regular).Name);
        }

        [Fact]
        public void VariableControlCountsTheFreeCharacters()
        {
            // With MaxLength 20 and a five-character value, the free-character label shows 20 - 5
            // = 15.
            var variable = new PrinterVariable { FullName = "VILOT", Prompt = "Batch", MaxLength = 20, Value = "ABCDE" };
            using (var control = new VariableControl(variable))
            {
                Label free = (Label)control.Controls.Find("labLength", true).Single();
                Assert.Equal("15", free.Text);
                Assert.Equal("Batch (LOT)", control.Prompt);

                // Twenty-five characters against a maximum of 20 leave -5, so the counter goes
                // negative rather than the value being cut.
                control.Value = "ABCDEFGHIJKLMNOPQRSTUVWXY";
                Assert.Equal("-5", free.Text);
                // Assigning Value from code does not mark the control as edited.
                Assert.False(control.Edited);
            }
        }
    }
}

/*
 * A modal yes/no question dialog. The text constructor builds the form on the UI thread, shows the
 * text, logs the question and applies the translated button captions. ShowMessage plays a sound
 * and shows the dialog modally. Each button sets DialogResult and closes the form.
 */
using System;
using System.Windows.Forms;
using ac.Controls;

namespace Quavedex.APCAPI
{
    public partial class YesNoMessage : Form
    {
        public YesNoMessage()
        {
            
        }

        public YesNoMessage(string sText)
        {
            _YesNoMessage(sText);
            
        }

        public delegate void delYesNoMessage(string sText);
        public void _YesNoMessage(string sText)
        {
            if (this.InvokeRequired)
            {
                // When called off the UI thread, it queues itself there asynchronously, so the
                // form is built later instead of before the constructor returns.
                this.BeginInvoke(new delYesNoMessage(_YesNoMessage), new[] { sText });
            }
            else
            {
                InitializeComponent();
                this.labMessage.Text = sText;
                LogManager.GetInstance().AppendLogEntry("Question: " + sText, "AppLog", "Program", true);
                SetTranslation();
            }
        }

        public void SetTranslation()
        {
            this.cmdYes.ControlText = APCResources.APCRes.StrYes;
            this.cmdNo.ControlText = APCResources.APCRes.StrNo;
        }

        /// <summary>
        /// The dialog result is not returned. The form is disposed when the dialog closes.
        /// </summary>
        public static void ShowMessage(string Text)
        {
            System.Media.SystemSounds.Asterisk.Play();
            using (var y = new YesNoMessage(Text) { TopMost = true })
            {
                y.BringToFront();
                y.ShowDialog();
            }
        }

        private void cmdYes_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void cmdNo_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            this.Close();
        }

    }
}

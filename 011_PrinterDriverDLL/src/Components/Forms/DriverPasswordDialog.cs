/*
 * Asks for a password before a driver dialog opens a protected page (PasswordType "Service" or
 * the management settings). Only a password added with AddPW is accepted: OK then closes with
 * DialogResult.OK. A wrong entry is cleared and the dialog stays open; Cancel closes it with
 * DialogResult.Cancel. Empty passwords are never added, so an unset password opens nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PrinterDriverDLL.Components.Forms
{
    public class DriverPasswordDialog : Form
    {
        private readonly List<string> _passwords = new List<string>();
        private readonly Label _lblPrompt = new Label();
        private readonly TextBox _txtPassword = new TextBox();
        private readonly Button _cmdOk = new Button();
        private readonly Button _cmdCancel = new Button();
        private string _passwordType = "";

        public DriverPasswordDialog()
        {
            Text = "Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(280, 100);

            _lblPrompt.SetBounds(12, 12, 256, 18);
            _lblPrompt.Text = "Please enter the password:";
            _txtPassword.SetBounds(12, 34, 256, 20);
            _txtPassword.UseSystemPasswordChar = true;
            _cmdOk.SetBounds(112, 66, 75, 23);
            _cmdOk.Text = "OK";
            _cmdOk.Click += cmdOk_Click;
            _cmdCancel.SetBounds(193, 66, 75, 23);
            _cmdCancel.Text = "Cancel";
            _cmdCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { _lblPrompt, _txtPassword, _cmdOk, _cmdCancel });
            AcceptButton = _cmdOk;
            CancelButton = _cmdCancel;
        }

        /// <summary>
        /// Shown in the title, e.g. "Service password".
        /// </summary>
        public string PasswordType
        {
            get { return _passwordType; }
            set
            {
                _passwordType = value ?? "";
                Text = (_passwordType + " password").Trim();
            }
        }

        public void AddPW(string password)
        {
            if (!string.IsNullOrEmpty(password))
                _passwords.Add(password);
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            if (_passwords.Contains(_txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
                return;
            }

            _lblPrompt.Text = "Wrong password, please try again:";
            _txtPassword.Clear();
            _txtPassword.Focus();
        }
    }
}

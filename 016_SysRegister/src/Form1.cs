/*
 * Runs the registration window. On load it reads the machine's hardware key and decrypts any saved
 * license from a fixed folder under My Documents. When printer licensing is on, it also shows the
 * registered printer seat count. The seat spinner drives a license request string that is rebuilt
 * on every change and embedded in the e-mail, on-screen and text-file registration texts, all
 * built by GetRegisterInfo after CheckFields passes. Register sends long unlock text to the
 * printer license installer and short text to the hardware-key check, which writes an encrypted
 * key file; either way LoadLicenses then runs again to refresh the display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.Reflection;
using System.Text;
using System.Resources;
using SysRegister.Info;
using ac.Licensing;

namespace SysRegister
{
    public class Form1 : Form
    {
        private const string ENCRYPT_KEY = "ABCDEFGHIJKLMNTS";
        /// <summary>
        /// Looks up localized message and field texts by key; it is assigned in the constructor
        /// before any handler can run.
        /// </summary>
        readonly ResourceManager oResManObj;
        /// <summary>
        /// Hardware key source and unlock key checker. It is recreated on every LoadLicenses call,
        /// so Register_aDesign relies on Load having run first.
        /// </summary>
        HWKLoader oLoader;
        private PictureBox pictureBox1;
        private Label lbAppName;
        private Label labelInfo;
        private Label label3;
        private TextBox txtHardware;
        private Button cmdCopy;
        private Button cmdRegister;
        private Button cmdClose;
        private TextBox txtUnlockKey;
        private Label label4;
        private GroupBox groupBox1;
        private Button cmdPaste;
        private GroupBox groupBox2;
        private Label label5;
        private TextBox txtName;
        private Button cmdFax;
        private Button cmdPhone;
        private Button cmdEMail;
        private Label lblCals;
        private NumericUpDown numCals;
        private GroupBox groupBox3;
        private Label lblAvailableLicenses;
        private Button cmdCopyCalRequest;
        private TextBox txtCalRequest;
        private Button btnOpen;
        public static string APP_NAME = "PDF-Konverter";

        /// <summary>
        /// Designer text of lblAvailableLicenses, kept so each reload puts the seat count into the
        /// original template and not into text that was already replaced.
        /// </summary>
        private String availableLicenses = "";

        private System.ComponentModel.IContainer components = null;

        private TextBox txtSerial;
        private Label label6;

        public Form1()
        {
            // Must run first, because the next line reads the label text created here.
            InitializeComponent();

            availableLicenses = lblAvailableLicenses.Text;

            oResManObj = new ResourceManager("SysRegister.Resources.ResMessages", Assembly.GetExecutingAssembly());

            // Set application info
            SetInfo();
        }

        private void SetInfo()
        {
            // numCals starts at 1 from the designer, so the first request asks for one seat.
            String cals = aDesign2.Classes.SecurityClasses.Info.License.GetInstance.CreateLicenseRequest("aDesign", new List<String> { numCals.Text.ToString() });

            // Prefixes the resource-provided caption with the application name, which Program may
            // have replaced from the command line.
            Text = APP_NAME + " " + Text;

            lbAppName.Text = APP_NAME;

            txtCalRequest.Text = cals;
            
        }

        #region Events
        private void cmdCopy_Click(object sender, EventArgs e)
        {
            // Copies the hardware key and the printer request as two lines; nothing is copied
            // while the hardware key is empty.
            if (!string.IsNullOrEmpty(txtHardware.Text))
                Clipboard.SetText(txtHardware.Text + Environment.NewLine + txtCalRequest.Text);
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            LoadLicenses();
        }

        /// <summary>
        /// Called on Load and again after every Register click, so it must rebuild the displayed
        /// license state from the files on disk each time.
        /// </summary>
        private void LoadLicenses()
        {
            // Get Hardware key from PC 
            oLoader = new HWKLoader(APP_NAME);
            // The hardware key is shown even when the key files are missing or fail to load,
            // because it is set before the try block.
            txtHardware.Text = oLoader.HW_ID;

            try
            {
                // Load license from key file 
                KeyLoader kl = LoadKeyFile();

                // Set info label 
                labelInfo.Text = oResManObj.GetString("message_NotRegistered");

                // License info found 
                if (kl != null)
                {
                    // A stored software key is checked against the current hardware key, so a key
                    // file from another machine fails here and the form keeps its not-registered
                    // state.
                    if (oLoader.checkLicenseKey(kl.SWKey, oLoader.HW_ID))
                    {
                        txtName.Text = kl.RegisteredName;                        
                        txtSerial.Text = kl.ProductSerial;
                        txtUnlockKey.Text = kl.SWKey;
                        // Final
                        labelInfo.Text = oResManObj.GetString("message_IsRegistered");
                    }
                }

                // Get the count of the additional printer licenses
                String pathLicensesKeyFile = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                    Path.DirectorySeparatorChar + "adesign2" + Path.DirectorySeparatorChar + "PrinterLicenses.key";

                // The printer seat controls are hidden entirely when licensing is off, and the
                // seat file below is then never read.
                numCals.Visible = QLicense.License.UseLicensing;
                lblCals.Visible = QLicense.License.UseLicensing;
                txtCalRequest.Visible = QLicense.License.UseLicensing;
                cmdCopyCalRequest.Visible = QLicense.License.UseLicensing;
                lblAvailableLicenses.Visible = QLicense.License.UseLicensing;

                if (QLicense.License.UseLicensing)
                {
                    if (File.Exists(pathLicensesKeyFile))
                    {
                        Encryption.SecStreamCryptor cryptor = new Encryption.SecStreamCryptor();
                        // The seat file is stored encrypted; its decrypted text is read whole and
                        // appended to the unlock box further down.
                        StreamReader sr = new StreamReader(cryptor.DecryptStream(pathLicensesKeyFile));
                        String txt = sr.ReadToEnd();
                        sr.Close();

                        int printerLicenses = aDesign2.Classes.SecurityClasses.Info.License.RegisteredPrinterLicenses();

                        // Replaces the 0 in the saved label template with the count; for example,
                        // a template "0 available" with 3 registered seats shows "3 available".
                        lblAvailableLicenses.Text = availableLicenses.Replace("0", printerLicenses.ToString());
                        // Setting Value raises ValueChanged, which rebuilds the request text; a
                        // count outside the spinner's range throws and ends up in the catch below.
                        numCals.Value = printerLicenses;

                        // Append licenses and license keys to aDesign license key container

                        txtUnlockKey.Text += Environment.NewLine + txt;
                    }
                }
            }
            catch
            {
                // Any failure while reading or decrypting the key files ends in this one generic
                // message, with no detail of which step failed.
                MessageBox.Show(oResManObj.GetString("message_error"), APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns null when no license file exists, which LoadLicenses treats as not registered;
        /// an existing file is handed to KeyLoader with no further checks here.
        /// </summary>
        private KeyLoader LoadKeyFile(bool licenses = false)
        {
            String licensePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                Path.DirectorySeparatorChar + "adesign2" + Path.DirectorySeparatorChar + "License.key";

            KeyLoader result = null;

            if (File.Exists(licensePath))
                result = new KeyLoader(licensePath);

            return result;
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Enables or disables the registration inputs as a group; it is only called with true,
        /// from the seat spinner handler.
        /// </summary>
        private void SetFieldState(bool IsEnabled)
        {
            txtSerial.Enabled = IsEnabled;
            txtName.Enabled = IsEnabled;
            txtUnlockKey.Enabled = IsEnabled;
            cmdEMail.Enabled = IsEnabled;
            cmdFax.Enabled = IsEnabled;
            cmdPhone.Enabled = IsEnabled;
            cmdRegister.Enabled = IsEnabled;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Pasting replaces the whole unlock box; the TextChanged handler then trims it and
            // resets its colour.
            if (Clipboard.ContainsText(TextDataFormat.Text))
                txtUnlockKey.Text = Clipboard.GetText();
        }

        private void txtUnlockKey_TextChanged(object sender, EventArgs e)
        {
            // Clears the red error colour set after a rejected key as soon as the text is edited.
            txtUnlockKey.ForeColor = System.Drawing.Color.Black;
            // Trimming here means pasted or file-loaded keys reach the checks without leading or
            // trailing whitespace or line breaks.
            txtUnlockKey.Text = txtUnlockKey.Text.Trim();
        }

        private void cmdRegister_Click(object sender, EventArgs e)
        {
            // Unlock text longer than 100 characters is treated as a printer license and shorter
            // text as the hardware-bound unlock key; a 120-character paste therefore goes to the
            // printer installer.
            if (txtUnlockKey.Text.Length > 100)
                Register_Printers(txtUnlockKey.Text);
            else
                Register_aDesign();

            // Reloads from disk after either path, so the status label and seat count show what
            // was just saved.
            LoadLicenses();
        }

        private void Register_Printers(String txt)
        {
            // The whole unlock box text is passed as the license; on failure the text turns red
            // until it is edited.
            bool result = aDesign2.Classes.SecurityClasses.Info.License.InstallLicense(txt);

            // Check keyfile
            if (result)
            {
                MessageBox.Show(APP_NAME + oResManObj.GetString("message_GoodKey"), APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(oResManObj.GetString("message_InvalidKey"), APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUnlockKey.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Checks the short unlock key against the displayed hardware key and, on success, saves it
        /// encrypted and closes the form.
        /// </summary>
        private void Register_aDesign()
        {
            // Check keyfile
            if (oLoader.checkLicenseKey(txtUnlockKey.Text, txtHardware.Text))
            {
                // Save licensekey                
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                    Path.DirectorySeparatorChar + "adesign2";
                string strSave = strPath + Path.DirectorySeparatorChar + "License.key";

                string strSaveIt = "";
                // Fields are separated by the control character with code 2, not by line breaks;
                // the file written here is the same path LoadKeyFile opens.
                string sep = Convert.ToChar(2).ToString();
                strSaveIt += "HWKey = " + txtHardware.Text + sep;
                strSaveIt += "SWKey = " + txtUnlockKey.Text + sep;
                strSaveIt += "Serial = " + txtSerial.Text + sep;
                strSaveIt += "User = " + txtName.Text + sep;
                // The last field has no trailing separator.
                strSaveIt += "Unlocked = true";

                var s = new Encryption.SecStreamCryptor();

                // An existing key file is deleted first so the new encrypted content replaces it
                // completely.
                if (File.Exists(strSave))
                    File.Delete(strSave);

                // Creates the folder on first registration, before the key file is written into
                // it.
                if (!Directory.Exists(strPath))
                    Directory.CreateDirectory(strPath);


                // Closing the writer flushes the buffered text through the encrypting stream;
                // without Close the file could be left incomplete.
                StreamWriter sw = new StreamWriter(s.EncryptStream(strSave));
                sw.Write(strSaveIt);
                sw.Close();


                MessageBox.Show(APP_NAME + oResManObj.GetString("message_GoodKey"), APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Closes the form after a successful registration; null is passed because
                // cmdClose_Click ignores its arguments.
                cmdClose_Click(this, null);
            }
            else
            {
                MessageBox.Show(oResManObj.GetString("message_InvalidKey"), APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtUnlockKey.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// All three send options require CheckFields to pass first.
        /// </summary>
        private void cmdEMail_Click(object sender, EventArgs e)
        {
            if (CheckFields())
                RegisterByMail();
        }

        /// <summary>
        /// Recipient of the registration mail built in RegisterByMail.
        /// </summary>
        string email = "support@vendor.example";

        private void RegisterByMail()
        {
            string strSubject = APP_NAME + " Registration";
            string strBody = APP_NAME + " Registration" + Environment.NewLine;
            strBody += "========================================" + Environment.NewLine + Environment.NewLine;
            strBody += GetRegisterInfo();

            // Subject and body are inserted raw and the whole link is escaped afterwards, so the
            // body's line breaks arrive percent-encoded in the mail client.
            string lnk = String.Format("mailto:{0}?Subject={1}&Body={2}", email, strSubject, strBody);

            // Starting a mailto link hands it to the system's default mail handler; nothing is
            // sent automatically.
            System.Diagnostics.Process.Start(Uri.EscapeUriString(lnk));
        }

        /// <summary>
        /// Builds the shared text used by all three send options. The printer request is
        /// regenerated from the spinner's current text, not taken from txtCalRequest.
        /// </summary>
        private string GetRegisterInfo()
        {
            string calRequest = aDesign2.Classes.SecurityClasses.Info.License.GetInstance.CreateLicenseRequest("aDesign", new List<String> { numCals.Text.ToString() });

            String sRet = "Name: " + txtName.Text + Environment.NewLine;
            sRet += "Serial: " + txtSerial.Text + Environment.NewLine + Environment.NewLine;
            // The printer section appears only when licensing is on, matching the visibility of
            // the seat controls.
            if (QLicense.License.UseLicensing)
                sRet += "Printer Licenses: " + calRequest + Environment.NewLine + Environment.NewLine;

            sRet += "Hardware Key: " + txtHardware.Text + Environment.NewLine;
            sRet += "----------------------------------------" + Environment.NewLine + Environment.NewLine;
            sRet += "Address: " + Environment.NewLine;
            sRet += GetACInfo();

            return sRet;
        }
        private string GetACInfo()
        {
            // Six blank lines leave room for the user to type an address above the support
            // details.
            string strACInfo = Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine;
            strACInfo += oResManObj.GetString("field_support") + Environment.NewLine + "========" + Environment.NewLine + Environment.NewLine +
                            oResManObj.GetString("field_Address") + Environment.NewLine + Environment.NewLine +
                            oResManObj.GetString("field_telephone") + Environment.NewLine +
                            oResManObj.GetString("field_fax") + Environment.NewLine +
                            oResManObj.GetString("field_email") + Environment.NewLine;
            return strACInfo;
        }
        private void cmdPhone_Click(object sender, EventArgs e)
        {
            if (CheckFields())
            {
                string calRequest = aDesign2.Classes.SecurityClasses.Info.License.GetInstance.CreateLicenseRequest("aDesign", new List<String> { numCals.Text.ToString() });

                string msg = "";
                msg += APP_NAME + oResManObj.GetString("a_design_2_Registrierung") + Environment.NewLine;
                msg += "-------------------------" + Environment.NewLine;

                msg += GetRegisterInfo();
                // Displays the registration text in a message box instead of sending it anywhere.
                MessageBox.Show(msg, APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void cmdFax_Click(object sender, EventArgs e)
        {
            if (CheckFields())
            {
                string calRequest = aDesign2.Classes.SecurityClasses.Info.License.GetInstance.CreateLicenseRequest("aDesign", new List<String> { numCals.Text.ToString() });

                System.Diagnostics.Process prc = new System.Diagnostics.Process();
                string msg = "";
                // GetTempFileName returns a unique path, and appending .txt gives Notepad a text
                // file name.
                string path = System.IO.Path.GetTempFileName() + ".txt";
                msg += APP_NAME + oResManObj.GetString("a_design_2_Registrierung") + Environment.NewLine;
                msg += "-------------------------" + Environment.NewLine + Environment.NewLine;
                msg += GetRegisterInfo();
                System.IO.File.WriteAllText(path, msg);
                prc.StartInfo.FileName = "notepad.exe";
                prc.StartInfo.Arguments = path;
                prc.Start();
                // Waits until Notepad is idle, by which time it has opened the file, so the file
                // can be deleted without Notepad losing its text.
                prc.WaitForInputIdle();
                System.IO.File.Delete(path);
                // The form is TopMost, so it is minimized to let the Notepad window be seen.
                WindowState = FormWindowState.Minimized;

            }
        }
        private bool CheckFields()
        {
            // Name, hardware key and serial each need at least two characters, and the seat count
            // must be positive; a one-letter name, for example, fails and shows the missing-info
            // warning.
            bool bRet = (txtName.Text.Length > 1 && txtHardware.Text.Length > 1 && numCals.Value > 0 && txtSerial.Text.Length > 1);
            if (!bRet)
                MessageBox.Show(oResManObj.GetString("message_MissingInfo"), APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return bRet;
        }
        #endregion

        /// <summary>
        /// Any change of the seat count re-enables the registration inputs and replaces the request
        /// text, using Value instead of Text.
        /// </summary>
        private void NumCals_ValueChanged(object sender, EventArgs e)
        {
            SetFieldState(true);

            String cals = aDesign2.Classes.SecurityClasses.Info.License.GetInstance.CreateLicenseRequest("aDesign", new List<String> { numCals.Value.ToString() });


            txtCalRequest.Text = cals;
        }

        private void CmdCopyCalRequest_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCalRequest.Text))
                Clipboard.SetText(txtCalRequest.Text);
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one .lic file can be chosen. Its whole contents replace the unlock box, so
                // a long license text is then routed to Register_Printers by the length check.
                using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
                {
                    Dictionary<string, System.IO.FileInfo> resultFiles = new Dictionary<string, System.IO.FileInfo>();
                    openFileDialog1.Filter = "License File|*.lic";
                    openFileDialog1.Multiselect = false;
                    openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                    {
                        System.IO.FileInfo file = new System.IO.FileInfo(openFileDialog1.FileName);
                        if (File.Exists(file.FullName))
                        {
                            string source = file.FullName;
                            // The extension check repeats the dialog filter, because the user can
                            // type another file name.
                            bool fileOK = file.Extension.ToLower(System.Globalization.CultureInfo.InvariantCulture).EndsWith(".lic");
                            if (fileOK)
                            {
                                string txt = File.ReadAllText(file.FullName);
                                txtUnlockKey.Text = txt;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while choosing or reading the file are logged, not shown.
                PrinterDriverDLL.Logger.Log(ex, "AddProgramFromFile", this);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when called from Dispose, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbAppName = new System.Windows.Forms.Label();
            this.labelInfo = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtHardware = new System.Windows.Forms.TextBox();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdRegister = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.txtUnlockKey = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmdCopyCalRequest = new System.Windows.Forms.Button();
            this.txtCalRequest = new System.Windows.Forms.TextBox();
            this.lblCals = new System.Windows.Forms.Label();
            this.numCals = new System.Windows.Forms.NumericUpDown();
            this.lblAvailableLicenses = new System.Windows.Forms.Label();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.cmdFax = new System.Windows.Forms.Button();
            this.cmdPhone = new System.Windows.Forms.Button();
            this.cmdEMail = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnOpen = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCals)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbAppName
            // 
            resources.ApplyResources(this.lbAppName, "lbAppName");
            this.lbAppName.BackColor = System.Drawing.Color.White;
            this.lbAppName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lbAppName.Name = "lbAppName";
            // 
            // labelInfo
            // 
            resources.ApplyResources(this.labelInfo, "labelInfo");
            this.labelInfo.BackColor = System.Drawing.Color.White;
            this.labelInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.labelInfo.Name = "labelInfo";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txtHardware
            // 
            resources.ApplyResources(this.txtHardware, "txtHardware");
            this.txtHardware.BackColor = System.Drawing.Color.White;
            this.txtHardware.Name = "txtHardware";
            this.txtHardware.ReadOnly = true;
            // 
            // cmdCopy
            // 
            resources.ApplyResources(this.cmdCopy, "cmdCopy");
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdRegister
            // 
            resources.ApplyResources(this.cmdRegister, "cmdRegister");
            this.cmdRegister.Name = "cmdRegister";
            this.cmdRegister.UseVisualStyleBackColor = true;
            this.cmdRegister.Click += new System.EventHandler(this.cmdRegister_Click);
            // 
            // cmdClose
            // 
            resources.ApplyResources(this.cmdClose, "cmdClose");
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // txtUnlockKey
            // 
            resources.ApplyResources(this.txtUnlockKey, "txtUnlockKey");
            this.txtUnlockKey.BackColor = System.Drawing.Color.White;
            this.txtUnlockKey.Name = "txtUnlockKey";
            this.txtUnlockKey.TextChanged += new System.EventHandler(this.txtUnlockKey_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cmdCopyCalRequest);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtHardware);
            this.groupBox1.Controls.Add(this.txtCalRequest);
            this.groupBox1.Controls.Add(this.lblCals);
            this.groupBox1.Controls.Add(this.cmdCopy);
            this.groupBox1.Controls.Add(this.numCals);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cmdCopyCalRequest
            // 
            resources.ApplyResources(this.cmdCopyCalRequest, "cmdCopyCalRequest");
            this.cmdCopyCalRequest.Name = "cmdCopyCalRequest";
            this.cmdCopyCalRequest.UseVisualStyleBackColor = true;
            this.cmdCopyCalRequest.Click += new System.EventHandler(this.CmdCopyCalRequest_Click);
            // 
            // txtCalRequest
            // 
            resources.ApplyResources(this.txtCalRequest, "txtCalRequest");
            this.txtCalRequest.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtCalRequest.Name = "txtCalRequest";
            // 
            // lblCals
            // 
            resources.ApplyResources(this.lblCals, "lblCals");
            this.lblCals.Name = "lblCals";
            // 
            // numCals
            // 
            resources.ApplyResources(this.numCals, "numCals");
            this.numCals.Name = "numCals";
            this.numCals.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCals.ValueChanged += new System.EventHandler(this.NumCals_ValueChanged);
            // 
            // lblAvailableLicenses
            // 
            resources.ApplyResources(this.lblAvailableLicenses, "lblAvailableLicenses");
            this.lblAvailableLicenses.Name = "lblAvailableLicenses";
            // 
            // cmdPaste
            // 
            resources.ApplyResources(this.cmdPaste, "cmdPaste");
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.button3_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.txtSerial);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.txtName);
            this.groupBox2.Controls.Add(this.cmdFax);
            this.groupBox2.Controls.Add(this.cmdPhone);
            this.groupBox2.Controls.Add(this.cmdEMail);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // txtSerial
            // 
            resources.ApplyResources(this.txtSerial, "txtSerial");
            this.txtSerial.Name = "txtSerial";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // cmdFax
            // 
            resources.ApplyResources(this.cmdFax, "cmdFax");
            this.cmdFax.Name = "cmdFax";
            this.cmdFax.UseVisualStyleBackColor = true;
            this.cmdFax.Click += new System.EventHandler(this.cmdFax_Click);
            // 
            // cmdPhone
            // 
            resources.ApplyResources(this.cmdPhone, "cmdPhone");
            this.cmdPhone.Name = "cmdPhone";
            this.cmdPhone.UseVisualStyleBackColor = true;
            this.cmdPhone.Click += new System.EventHandler(this.cmdPhone_Click);
            // 
            // cmdEMail
            // 
            resources.ApplyResources(this.cmdEMail, "cmdEMail");
            this.cmdEMail.Name = "cmdEMail";
            this.cmdEMail.UseVisualStyleBackColor = true;
            this.cmdEMail.Click += new System.EventHandler(this.cmdEMail_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.lblAvailableLicenses);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.cmdRegister);
            this.groupBox3.Controls.Add(this.txtUnlockKey);
            this.groupBox3.Controls.Add(this.btnOpen);
            this.groupBox3.Controls.Add(this.cmdPaste);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.lbAppName);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCals)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}

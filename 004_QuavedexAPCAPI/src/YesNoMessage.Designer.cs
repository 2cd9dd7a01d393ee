namespace Quavedex.APCAPI
{
    partial class YesNoMessage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoMessage));
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmdNo = new NG_ControlLib.Buttons.FlexButton();
            this.cmdYes = new NG_ControlLib.Buttons.FlexButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labMessage = new System.Windows.Forms.Label();
            this.gradientTitleBar1 = new NG_ControlLib.Bars.GradientTitleBar();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.cmdNo);
            this.panel1.Controls.Add(this.cmdYes);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.labMessage);
            this.panel1.Location = new System.Drawing.Point(6, 36);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(481, 181);
            this.panel1.TabIndex = 6;
            // 
            // cmdNo
            // 
            this.cmdNo.BackColor = System.Drawing.Color.Transparent;
            this.cmdNo.ButtonImage = null;
            this.cmdNo.ControlText = "Nein";
            this.cmdNo.CanGetFocus = true;
            this.cmdNo.CenterText = true;
            this.cmdNo.Color = System.Drawing.SystemColors.ActiveCaption;
            this.cmdNo.Color_Border = System.Drawing.Color.FromArgb(160, 160, 160);
            this.cmdNo.Color_Disabled = System.Drawing.SystemColors.InactiveCaption;
            this.cmdNo.Color_Glow = System.Drawing.SystemColors.InactiveCaption;
            this.cmdNo.Color_Hover = System.Drawing.SystemColors.Highlight;
            this.cmdNo.Color_Selected = System.Drawing.Color.FromArgb(255, 171, 63);
            this.cmdNo.Color_Selected_Border = System.Drawing.Color.Yellow;
            this.cmdNo.Color_Selected_Glow = System.Drawing.Color.Yellow;
            this.cmdNo.Color_Selected_Hover = System.Drawing.Color.FromArgb(255, 215, 103);
            this.cmdNo.ControlText = "Nein";
            this.cmdNo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdNo.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdNo.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.cmdNo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.cmdNo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.cmdNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdNo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.cmdNo.GradientPosition = 0.4F;
            this.cmdNo.ImageAboveText = false;
            this.cmdNo.IsAutoSizing = false;
            this.cmdNo.IsSelectable = true;
            this.cmdNo.IsSelected = false;
            this.cmdNo.Location = new System.Drawing.Point(263, 127);
            this.cmdNo.LoggingEnabled = true;
            this.cmdNo.MirrorImage = false;
            this.cmdNo.Name = "cmdNo";
            this.cmdNo.Password_Category = null;
            this.cmdNo.Password_ID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.cmdNo.Password_Name = null;
            this.cmdNo.PrinterGroup_Category = null;
            this.cmdNo.PrinterGroup_ID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.cmdNo.PrinterGroup_Name = null;
            this.cmdNo.Size = new System.Drawing.Size(145, 41);
            this.cmdNo.SupportedPrinter = null;
            this.cmdNo.TabIndex = 0;
            this.cmdNo.Text = "Nein";
            this.cmdNo.TextColor = System.Drawing.Color.FromArgb(32, 77, 137);
            this.cmdNo.TextCorrection = 0;
            this.cmdNo.UpdateEnabled = true;
            this.cmdNo.UseMouseOver = false;
            this.cmdNo.UseVisualStyleBackColor = false;
            this.cmdNo.Click += new System.EventHandler(this.cmdNo_Click);
            // 
            // cmdYes
            // 
            this.cmdYes.BackColor = System.Drawing.Color.Transparent;
            this.cmdYes.ButtonImage = null;
            this.cmdYes.ControlText = "Ja";
            this.cmdYes.CanGetFocus = true;
            this.cmdYes.CenterText = true;
            this.cmdYes.Color = System.Drawing.SystemColors.ActiveCaption;
            this.cmdYes.Color_Border = System.Drawing.Color.FromArgb(160, 160, 160);
            this.cmdYes.Color_Disabled = System.Drawing.SystemColors.InactiveCaption;
            this.cmdYes.Color_Glow = System.Drawing.SystemColors.InactiveCaption;
            this.cmdYes.Color_Hover = System.Drawing.SystemColors.Highlight;
            this.cmdYes.Color_Selected = System.Drawing.Color.FromArgb(255, 171, 63);
            this.cmdYes.Color_Selected_Border = System.Drawing.Color.Yellow;
            this.cmdYes.Color_Selected_Glow = System.Drawing.Color.Yellow;
            this.cmdYes.Color_Selected_Hover = System.Drawing.Color.FromArgb(255, 215, 103);
            this.cmdYes.ControlText = "Ja";
            this.cmdYes.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdYes.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.cmdYes.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.cmdYes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.cmdYes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.cmdYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdYes.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.cmdYes.GradientPosition = 0.4F;
            this.cmdYes.ImageAboveText = false;
            this.cmdYes.IsAutoSizing = false;
            this.cmdYes.IsSelectable = true;
            this.cmdYes.IsSelected = false;
            this.cmdYes.Location = new System.Drawing.Point(100, 127);
            this.cmdYes.LoggingEnabled = true;
            this.cmdYes.MirrorImage = false;
            this.cmdYes.Name = "cmdYes";
            this.cmdYes.Password_Category = null;
            this.cmdYes.Password_ID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.cmdYes.Password_Name = null;
            this.cmdYes.PrinterGroup_Category = null;
            this.cmdYes.PrinterGroup_ID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.cmdYes.PrinterGroup_Name = null;
            this.cmdYes.Size = new System.Drawing.Size(147, 41);
            this.cmdYes.SupportedPrinter = null;
            this.cmdYes.TabIndex = 1;
            this.cmdYes.Text = "Ja";
            this.cmdYes.TextColor = System.Drawing.Color.FromArgb(32, 77, 137);
            this.cmdYes.TextCorrection = 0;
            this.cmdYes.UpdateEnabled = true;
            this.cmdYes.UseMouseOver = false;
            this.cmdYes.UseVisualStyleBackColor = false;
            this.cmdYes.Click += new System.EventHandler(this.cmdYes_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(5, 44);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(46, 46);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // labMessage
            // 
            this.labMessage.BackColor = System.Drawing.Color.WhiteSmoke;
            this.labMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labMessage.Location = new System.Drawing.Point(57, 3);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new System.Drawing.Size(401, 121);
            this.labMessage.TabIndex = 2;
            this.labMessage.Text = "label1";
            this.labMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gradientTitleBar1
            // 
            this.gradientTitleBar1.ColorDark = System.Drawing.SystemColors.ActiveCaption;
            this.gradientTitleBar1.ColorLight = System.Drawing.SystemColors.InactiveCaption;
            this.gradientTitleBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientTitleBar1.GradientPosition = 0.8F;
            this.gradientTitleBar1.Location = new System.Drawing.Point(0, 0);
            this.gradientTitleBar1.Name = "gradientTitleBar1";
            this.gradientTitleBar1.Size = new System.Drawing.Size(493, 30);
            this.gradientTitleBar1.TabIndex = 5;
            // 
            // YesNoMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(493, 223);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.gradientTitleBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "YesNoMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "a:control";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private NG_ControlLib.Buttons.FlexButton cmdYes;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labMessage;
        private NG_ControlLib.Bars.GradientTitleBar gradientTitleBar1;
        private NG_ControlLib.Buttons.FlexButton cmdNo;
    }
}

/*
 * Windows Forms control for editing one PrinterVariable: a bold description label, a text field
 * capped at the variable's MaxLength and a counter of the characters still free. The constructor
 * that takes a variable copies its prompt, limit and value into the controls, keeps the variable
 * in Variable and wires the text field's events. Any key press sets Edited. Nothing here writes
 * the typed text back into the variable, so callers read Value.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MaterialSkinPlus.Controls;

namespace PrinterDriverDLL
{
    //benutzersteuerlemente zur bearbeitung von PrinterVariable
    public class VariableControl : UserControl
    {
        /// <summary>
        /// Copy of the variable's MaxLength, used by the remaining-characters counter; it stays 0
        /// with the parameterless constructor.
        /// </summary>
        readonly int _maxLen;
        private IContainer components;
        private PictureBox pictureBox1;
        private MaterialLabel labDescription;
        private SplitContainer splitContainer1;
        private MaterialLabel labLength;
        //benutzersteuerlemente zur bearbeitung von PrinterVariable
        public VariableControl()
        {
            InitializeComponent();
        }
        //benutzersteuerlemente zur bearbeitung von PrinterVariable
        public VariableControl(PrinterVariable printerVariable)
        {
            InitializeComponent();
            // The name is added in parentheses only when it differs from the prompt, e.g. prompt
            // "Batch" and name "LOT" show "Batch (LOT)".
            if (printerVariable.Name != printerVariable.Prompt)
                labDescription.Text = printerVariable.Prompt + @" (" + printerVariable.Name + @")";
            else
                labDescription.Text = printerVariable.Prompt;
            txtInput.MaxLength = _maxLen = printerVariable.MaxLength;
            txtInput.Text = printerVariable.Value;
            txtInput.KeyDown += txtInput_KeyDown;
            OnResize(null);
            Variable = printerVariable;
            txtInput.GotFocus += txtInput_GotFocus;
            txtInput.MouseDown += txtInput_MouseDown;
            txtInput.TextChanged += txtInput_TextChanged;
            txtInput.KeyDown += txtInput_KeyDown;
            // Sets the counter now, because TextChanged already fired for the initial text before
            // its handler was wired.
            RefreshMaxLen();
        }
        public bool Edited { get; set; }
        public MaterialSingleLineTextField txtInput;
        public string Prompt { set { labDescription.Text = value; } get { return labDescription.Text; } }
        public string Value { set { txtInput.Text = value; } get { return txtInput.Text; } }
        public PrinterVariable Variable { get; set; }

        private void txtInput_TextChanged(object sender, System.EventArgs e)
        {
            RefreshMaxLen();
        }
        public void RefreshMaxLen()
        {
            // With MaxLength 20 and "ABCDE" typed the label shows 15; the "0" format prints a
            // minus sign if the text is longer than the limit.
            labLength.Text = (_maxLen - txtInput.Text.Length).ToString(@"0");
        }

        private void txtInput_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
        }

        private void txtInput_GotFocus(object sender, System.EventArgs e) {
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            // Passes focus on from the user control to the text field, so focusing the control
            // puts the caret in the input.
            txtInput.Select();
            txtInput.Focus();
        }

        public void SelectFirstField()
        {
            txtInput.Select();
            txtInput.Focus();
        }

        private void  txtInput_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // Any key, including arrow or Tab keys, marks the control as edited even when the text
            // does not change.
            Edited = true;
        }

        private void VariableControl_Load(object sender, System.EventArgs e)
        {
            OnResize(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The description and the counter sit in the left panel of the split container and the
        /// text field in the right one, with the icon at the far left.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VariableControl));
            pictureBox1 = new PictureBox();
            labDescription = new MaterialLabel();
            txtInput = new MaterialSingleLineTextField();
            splitContainer1 = new SplitContainer();
            labLength = new MaterialLabel();
            ((ISupportInitialize)pictureBox1).BeginInit();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(3, 18);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(16, 16);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 6;
            pictureBox1.TabStop = false;
            // 
            // labDescription
            // 
            labDescription.AutoSize = true;
            labDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labDescription.Location = new Point(4, 6);
            labDescription.Name = "labDescription";
            labDescription.Size = new Size(88, 13);
            labDescription.TabIndex = 5;
            labDescription.Text = "labDescription";
            // 
            // txtInput
            // 
            txtInput.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtInput.Location = new Point(3, 3);
            txtInput.Name = "txtInput";
            txtInput.Size = new Size(304, 20);
            txtInput.TabIndex = 8;
            // 
            // splitContainer1
            // 
            splitContainer1.Location = new Point(33, 8);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Panel1.Controls.Add(labLength);
            splitContainer1.Panel1.Controls.Add(labDescription);
            splitContainer1.Panel2.Controls.Add(txtInput);
            splitContainer1.Size = new Size(518, 41);
            splitContainer1.SplitterDistance = 204;
            splitContainer1.TabIndex = 9;
            // 
            // labLength
            // 
            labLength.AutoSize = true;
            labLength.Location = new Point(4, 25);
            labLength.Name = "labLength";
            labLength.Size = new Size(35, 13);
            labLength.TabIndex = 6;
            labLength.Text = "label1";
            // 
            // VariableControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(splitContainer1);
            Controls.Add(pictureBox1);
            Name = "VariableControl";
            Size = new Size(554, 49);
            Load += VariableControl_Load;
            ((ISupportInitialize)pictureBox1).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

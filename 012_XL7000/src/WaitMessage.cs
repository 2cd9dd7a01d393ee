/*
 * Shows a borderless, centered, non-taskbar form with a bold message and a progress bar that stays
 * hidden until a maximum is set. ShowMessage builds the form, shows it non-modally and returns it,
 * so the caller can update it and close it later. SetCaption and SetValue can be called from any
 * thread: calls made off the UI thread are re-posted with BeginInvoke, and exceptions are logged
 * instead of thrown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrinterDriverDLL;

namespace XL7000;

public class WaitMessage : Form
{
    public delegate void delSetValue(int value);

    public delegate void delWaitMessage(string sText);

    private readonly bool _closeable;

    private readonly PrinterDriver _driver;

    private static System.ComponentModel.IContainer components;

    internal ProgressBar progressBar;

    private Panel panel1;

    private MaterialSkinPlus.Controls.MaterialLabel labMessage;

    public WaitMessage()
    {
    }

    public WaitMessage(string sText, bool closeable = false, PrinterDriver driver = null)
    {
        _closeable = closeable;
        // Builds the controls and sets the message text; the form is not shown here.
        _WaitMessage(sText);
    }

    public int Maximum
    {
        get => progressBar.Maximum;
        set
        {
            progressBar.Maximum = value;
            // The bar is created hidden, so setting Maximum is what makes it appear.
            progressBar.Visible = true;
        }
    }

    public int Value
    {
        get => progressBar.Value;
        // Goes through SetValue so the range check and thread marshalling also apply here.
        set => SetValue(value);
    }

    public void _WaitMessage(string sText)
    {
        // BeginInvoke queues the call and returns at once, so the calling thread does not wait for
        // the UI update.
        if (InvokeRequired)
            BeginInvoke(new delWaitMessage(_WaitMessage), sText);
        else
        {
            InitializeComponent();
            labMessage.Text = sText;
        }
    }

    public static WaitMessage ShowMessage(string text)
    {
        var waitMessage = new WaitMessage(text);
        waitMessage.Show();
        return waitMessage;
    }

    public void SetCaption(string caption)
    {
        try
        {
            if (InvokeRequired)
                BeginInvoke(new delWaitMessage(SetCaption), caption);
            else
            {
                labMessage.Text = caption;
                // Refresh repaints right away rather than waiting for the message loop to handle
                // the invalidation.
                labMessage.Invalidate();
                labMessage.Refresh();
            }
        }
        catch (Exception ex)
        {
            Tortalin.Common.Logging.Logger.Log(ex, "", this);
        }
    }

    public void SetValue(int value)
    {
        try
        {
            if (InvokeRequired)
                BeginInvoke(new delSetValue(SetValue), value);
            else
            {
                // Out-of-range values are silently ignored; for example, with Maximum 100,
                // SetValue(150) leaves the bar unchanged.
                if (value < progressBar.Minimum)
                    return;
                if (value > progressBar.Maximum)
                    return;
                progressBar.Value = value;
                progressBar.Refresh();
                Refresh();
                progressBar.Refresh();
            }
        }
        catch (Exception ex)
        {
            Tortalin.Common.Logging.Logger.Log(ex, "", this);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The progress bar sits at y 109, over the bottom of the label, which fills the whole 397 by
    /// 132 panel.
    /// </summary>
    private void InitializeComponent()
    {
        progressBar = new ProgressBar();
        panel1 = new Panel();
        labMessage = new MaterialSkinPlus.Controls.MaterialLabel();
        panel1.SuspendLayout();
        SuspendLayout();
        progressBar.Location = new Point(3, 109);
        progressBar.Name = "progressBar";
        progressBar.Size = new Size(392, 21);
        progressBar.TabIndex = 2;
        progressBar.Visible = false;
        panel1.BackColor = Color.WhiteSmoke;
        panel1.Controls.Add(progressBar);
        panel1.Controls.Add(labMessage);
        panel1.Dock = DockStyle.Fill;
        panel1.Location = new Point(0, 0);
        panel1.Name = "panel1";
        panel1.Size = new Size(397, 132);
        panel1.TabIndex = 5;
        labMessage.BackColor = Color.White;
        labMessage.BorderStyle = BorderStyle.FixedSingle;
        labMessage.Dock = DockStyle.Fill;
        labMessage.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        labMessage.Location = new Point(0, 0);
        labMessage.Name = "labMessage";
        labMessage.Size = new Size(397, 132);
        labMessage.TabIndex = 1;
        labMessage.Text = "label1";
        labMessage.TextAlign = ContentAlignment.MiddleCenter;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(397, 132);
        Controls.Add(panel1);
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "WaitMessage";
        ShowInTaskbar = false;
        SizeGripStyle = SizeGripStyle.Hide;
        StartPosition = FormStartPosition.CenterScreen;
        panel1.ResumeLayout(false);
        ResumeLayout(false);
    }
}

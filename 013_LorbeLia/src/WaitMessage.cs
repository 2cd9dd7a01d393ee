/*
 * Shows a borderless, centered wait window with a large message and an optional progress bar. A
 * caller creates it through ShowMessage or the text constructor, then updates it through
 * SetCaption, Value or Maximum. Calls from another thread are posted to the form's thread with
 * BeginInvoke. Exceptions raised during those updates are logged rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using PrinterDriverDLL;
using Logger =Tortalin.Common.Logging.Logger;

namespace LorbeLia
{
	public class WaitMessage : Form
	{
		public delegate void delWaitMessage(string sText);
		public delegate void delSetValue(int value);
		private readonly bool _closeable=false;
		private readonly PrinterDriver _driver;
		private static IContainer components;
		internal ProgressBar progressBar;
		private Panel panel1;
		private Label labMessage;
		
		/// <summary>
		/// Builds no controls, so progressBar and labMessage stay null until _WaitMessage runs.
		/// </summary>
		public WaitMessage()
		{ }

		public WaitMessage(string sText, bool closeable = false, PrinterDriver driver = null)
		{
			_closeable = closeable;
			_WaitMessage(sText);
		}

		new public int Maximum
		{
			get
			{
				return progressBar.Maximum;
			}
			set
			{
				// The bar starts hidden and appears only once a maximum is set.
				progressBar.Maximum = value;
				progressBar.Visible = true;
			}
		}

		public int Value
		{
			get
			{
				return progressBar.Value;
			}
			set
			{
				SetValue(value);
			}
		}

		public void _WaitMessage(string sText)
		{
			if (InvokeRequired)
			{
				// When posted, this returns before InitializeComponent has run, so the controls do
				// not yet exist for the caller.
				BeginInvoke(new delWaitMessage(_WaitMessage), new object[] { sText });
				return;
			}
			InitializeComponent();
			labMessage.Text = sText;
		}

		public static WaitMessage ShowMessage(string text)
		{
			WaitMessage f=new WaitMessage(text);
			f.Show();
			return f;
		}

		public void SetCaption(string caption)
		{
			try
			{
				if (InvokeRequired)
				{
					// BeginInvoke is asynchronous, so the caller continues before the text
					// changes.
					BeginInvoke(new delWaitMessage(SetCaption),caption);
				}
                                else 
				{
                                        labMessage.Text = caption;
					labMessage.Invalidate();
               				labMessage.Refresh();
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex,"",this);
			}
		}

		public void SetValue(int value)
		{
			try
			{
				if (InvokeRequired)
				{
					BeginInvoke(new delSetValue(SetValue), value);
				}
				else
				{
					// Out-of-range values are dropped instead of reaching ProgressBar.Value, which
					// would throw. For example, with Minimum 0 and Maximum 10, a value of 11
					// leaves the bar unchanged.
					if (value >= progressBar.Minimum && value <= progressBar.Maximum)
					{
						progressBar.Value=value;
						progressBar.Refresh();
						Refresh();
						progressBar.Refresh();
					}                               
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex,"",this);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The label fills the panel. The bar sits at y 109 along the bottom edge and stays hidden
		/// until Maximum is set.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar = new ProgressBar();
			this.panel1 = new Panel();
			this.labMessage = new Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new Point(3, 109);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(392, 21);
			this.progressBar.TabIndex = 2;
			this.progressBar.Visible = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = Color.WhiteSmoke;
			this.panel1.Controls.Add(this.progressBar);
			this.panel1.Controls.Add(this.labMessage);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(397, 132);
			this.panel1.TabIndex = 5;
			// 
			// labMessage
			// 
			this.labMessage.BackColor = Color.White;
			this.labMessage.BorderStyle = BorderStyle.FixedSingle;
			this.labMessage.Dock = DockStyle.Fill;
			this.labMessage.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.labMessage.Location = new Point(0, 0);
			this.labMessage.Name = "labMessage";
			this.labMessage.Size = new Size(397, 132);
			this.labMessage.TabIndex = 1;
			this.labMessage.Text = "label1";
			this.labMessage.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// WaitMessage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(397, 132);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WaitMessage";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}

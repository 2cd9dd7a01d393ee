using System.Drawing;
using System.Windows.Forms;

namespace PrinterDriverDLL.Components
{
    /// <summary>
    /// Small modeless busy window of a driver: the caller shows it, writes the printer state to
    /// lblStatus and the progress (0-100) to progressBar1, and closes it when done.
    /// </summary>
    public class Progressbar : Form
    {
        public Label lblStatus = new Label();
        public ProgressBar progressBar1 = new ProgressBar();

        public Progressbar()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(300, 60);
            lblStatus.SetBounds(12, 8, 276, 18);
            progressBar1.SetBounds(12, 30, 276, 20);
            Controls.Add(lblStatus);
            Controls.Add(progressBar1);
        }
    }
}

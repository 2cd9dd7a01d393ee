using System.Drawing;
using System.Windows.Forms;

namespace PrinterDriverDLL.Components
{
    /// <summary>
    /// Shows a printer's post-view image scaled to fit the control, keeping its proportions.
    /// </summary>
    public class ScalablePictureBox : PictureBox
    {
        public ScalablePictureBox()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public Image Picture
        {
            get { return Image; }
            set { Image = value; }
        }
    }
}

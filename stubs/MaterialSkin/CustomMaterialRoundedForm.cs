/*
 * Stand-in for the MaterialSkin library's rounded form (the library is not served): a plain
 * Form. Sizable switches between a resizable and a fixed border.
 */
using System.Windows.Forms;

namespace MaterialSkin.Controls
{
    public class CustomMaterialRoundedForm : Form
    {
        public bool Sizable
        {
            get { return FormBorderStyle == FormBorderStyle.Sizable; }
            set { FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }
    }
}

/*
 * Stand-ins for the MaterialSkinPlus library's controls (the library is not served): each is a
 * plain subclass of its WinForms control. Depth and MouseState only hold the designer's values;
 * a flat button's Icon is its Image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MaterialSkinPlus.Controls
{
    public class MaterialLabel : Label
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    public class MaterialFlatButton : Button
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public bool Primary { get; set; }
        public Color BorderColor { get; set; }
        public int BorderRadius { get; set; }
        public int BorderThickness { get; set; }

        public Image Icon
        {
            get { return Image; }
            set { Image = value; }
        }
    }

    public class MaterialSingleLineTextField : TextBox
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public string Hint { get; set; } = "";
    }

    public class MaterialCheckBox : CheckBox
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public Point MouseLocation { get; set; }
        public bool Ripple { get; set; }
        public bool WordWrap { get; set; }
    }

    public class MaterialRadioButton : RadioButton
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public Point MouseLocation { get; set; }
        public bool Ripple { get; set; }
    }

    public class MaterialTabControl : TabControl
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }

    /// <summary>
    /// The tab control shows its own tab headers here, so the selector only keeps its link.
    /// </summary>
    public class MaterialTabSelector : Control
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public MaterialTabControl BaseTabControl { get; set; }
    }
}

/*
 * Stand-in for the maker's control library NG_ControlLib (not available): the button YesNoMessage
 * uses, with the members its designer sets. ControlText is the button's text; the look and
 * rights properties are kept but drawn as a plain flat button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NG_ControlLib.Buttons
{
  public class FlexButton : Button
  {
    public string ControlText
    {
      get { return Text; }
      set { Text = value; }
    }

    public Image ButtonImage { get; set; }
    public bool CanGetFocus { get; set; }
    public bool CenterText { get; set; }
    public Color Color { get; set; }
    public Color Color_Border { get; set; }
    public Color Color_Disabled { get; set; }
    public Color Color_Glow { get; set; }
    public Color Color_Hover { get; set; }
    public Color Color_Selected { get; set; }
    public Color Color_Selected_Border { get; set; }
    public Color Color_Selected_Glow { get; set; }
    public Color Color_Selected_Hover { get; set; }
    public float GradientPosition { get; set; }
    public bool ImageAboveText { get; set; }
    public bool IsAutoSizing { get; set; }
    public bool IsSelectable { get; set; }
    public bool IsSelected { get; set; }
    public bool LoggingEnabled { get; set; }
    public bool MirrorImage { get; set; }
    public string Password_Category { get; set; }
    public Guid Password_ID { get; set; }
    public string Password_Name { get; set; }
    public string PrinterGroup_Category { get; set; }
    public Guid PrinterGroup_ID { get; set; }
    public string PrinterGroup_Name { get; set; }
    public string SupportedPrinter { get; set; }
    public Color TextColor
    {
      get { return ForeColor; }
      set { ForeColor = value; }
    }
    public int TextCorrection { get; set; }
    public bool UpdateEnabled { get; set; }
    public bool UseMouseOver { get; set; }
  }
}

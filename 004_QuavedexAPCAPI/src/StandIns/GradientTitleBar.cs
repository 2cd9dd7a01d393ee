/*
 * Stand-in for the maker's control library NG_ControlLib (not available): the title bar
 * YesNoMessage uses, painted as a gradient from ColorDark to ColorLight (lightest at GradientPosition).
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NG_ControlLib.Bars
{
  public class GradientTitleBar : Control
  {
    public Color ColorDark { get; set; }
    public Color ColorLight { get; set; }
    public float GradientPosition { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
      if (Width < 1 || Height < 1)
        return;
      using (var brush = new LinearGradientBrush(ClientRectangle, ColorDark, ColorLight, LinearGradientMode.Horizontal))
      {
        brush.SetBlendTriangularShape(GradientPosition);
        e.Graphics.FillRectangle(brush, ClientRectangle);
      }
      base.OnPaint(e);
    }
  }
}

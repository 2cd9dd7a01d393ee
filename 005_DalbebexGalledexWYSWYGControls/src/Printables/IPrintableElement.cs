/*
 * A label element the viewer can draw, select and pick; CalculateElement must run before Bounds
 * can be used.
 */
#region

using System.Drawing;

#endregion

namespace Dalbebex.Galledex.WYSWYGControls.Printables
{
	public interface IPrintableElement : IElement
	{
		Rectangle Bounds { get; }

		bool Selected { set; get; }

		/// <summary>
		/// Calculates the element, bounds, content, and contentUtf8.
		/// Called before rendering or when a property changees.
		/// </summary>
		void CalculateElement();

		/// <summary>
		/// Draws a printable element
		/// </summary>
		/// <param name="gx"> Canvas of the control </param>
		void Draw(Graphics gx);

		/// <summary>
		/// Draws the selection rectangle
		/// </summary>
		/// <param name="gx"> Canvas of the control </param>
		void DrawSelected(Graphics gx);

		/// <summary>
		/// Tells whether control point (x, y) lies on the element; a positive
		/// marginToleranceSelector widens the hit zone by that many pixels.
		/// </summary>
		bool HitTest(int x, int y, int marginToleranceSelector);
	}
}

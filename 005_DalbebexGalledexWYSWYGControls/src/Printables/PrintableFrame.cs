/*
 * Shows one label frame or line on screen, read from a printer line command or built from given
 * values. Both constructors store location, size, line width and direction, then compute Bounds at
 * once. CalculateElement scales the element to control pixels and swaps width and height for
 * quarter turns. Draw and DrawSelected stroke it as a rectangle, or as a single line when one side
 * is zero. HitTest picks only the stroked edges, with an optional second pass that widens them.
 */
#region

using System.Drawing;

#endregion

namespace Dalbebex.Galledex.WYSWYGControls.Printables
{
	public class PrintableFrame : PrintableBase
	{
		#region Line/FrameElementProperties enum

		/// <summary>
		/// Positions in the property list. For example "50,300,1,2,200,50,0" gives location (50,
		/// 250) after the height adjustment, Size (200, 50) and line width 2.
		/// </summary>
		private enum FrameElementProperties
		{
			LocationX = 0,
			LocationY = 1,
			PrintDirection = 2,
			Thickness = 3,
			Length = 4,
			Height = 5,
			Attributes = 6
		}

		#endregion

		public PrintableFrame(LabelViewer parent, string properties, string data, string content, byte[] contentArray)
		{
			Content = content;
			ContentArray = contentArray;
			ElementCodeType = Enumerations.ElementCodeTypes.L;

			var lineProperties = properties.Split(',');
			var locationX = int.Parse(lineProperties[(int) FrameElementProperties.LocationX]);
			var locationY = int.Parse(lineProperties[(int) FrameElementProperties.LocationY]);
			// Direction code n becomes (n - 1) * 90, the same mapping the text element uses.
			var printDirection = (Enumerations.PrintDirections) ((int.Parse(lineProperties[(int) FrameElementProperties.PrintDirection]) - 1)*90);
			var thickness = int.Parse(lineProperties[(int) FrameElementProperties.Thickness]);
			var length = int.Parse(lineProperties[(int) FrameElementProperties.Length]);
			var height = int.Parse(lineProperties[(int) FrameElementProperties.Height]);

			// origin from top left corner, printer prints it by (origin(y) + height) => need to adjust by height
			var location = new Point(locationX, (locationY - height));
			var size = new Size(length, height);

			Parent = parent;
			Location = location;
			Size = size;
			LineWidth = thickness;
			PrintDirection = printDirection;

			// Computed here so that Bounds is valid for hit testing before the first Draw.
			CalculateElement();
		}


		public PrintableFrame(LabelViewer parent, Point location, Size size, int lineWidth, Enumerations.PrintDirections printDirection)
		{
			Parent = parent;
			Location = location;
			Size = size;
			LineWidth = lineWidth;
			PrintDirection = printDirection;
			CalculateElement();
		}

		/// <summary>
		///   The line width.
		/// </summary>
		public int LineWidth { private set; get; }

		/// <summary>
		/// Location and Size are scaled by ZoomFactor and ResolutionFactor; 0 and 180 degrees keep
		/// width and height, 90 and 270 swap them, and any other direction leaves Bounds as it was.
		/// </summary>
		public sealed override void CalculateElement()
		{
			var printDirection = PrintDirection;
			if (printDirection > Enumerations.PrintDirections.Degree90)
			{
				if (printDirection == Enumerations.PrintDirections.Degree180)
				{
					Bounds = new Rectangle(
						(int) (Location.X*ZoomFactor*ResolutionFactor),
						(int) (Location.Y*ZoomFactor*ResolutionFactor),
						(int) (Size.Width*ZoomFactor*ResolutionFactor),
						(int) (Size.Height*ZoomFactor*ResolutionFactor));
					return;
				}

				if (printDirection != Enumerations.PrintDirections.Degree270)
				{
					return;
				}
			}
			else
			{
				if (printDirection == Enumerations.PrintDirections.Degree0)
				{
					Bounds = new Rectangle(
						(int) (Location.X*ZoomFactor*ResolutionFactor),
						(int) (Location.Y*ZoomFactor*ResolutionFactor),
						(int) (Size.Width*ZoomFactor*ResolutionFactor),
						(int) (Size.Height*ZoomFactor*ResolutionFactor));
					return;
				}

				if (printDirection != Enumerations.PrintDirections.Degree90)
				{
					return;
				}
			}
			// Example: Size (200, 0) at 90 degrees with both factors at 1 gives Bounds width 0 and
			// height 200, which draws as a vertical line.
			Bounds = new Rectangle(
				(int)(Location.X * ZoomFactor*ResolutionFactor),
				(int)(Location.Y * ZoomFactor*ResolutionFactor),
				(int)(Size.Height * ZoomFactor*ResolutionFactor),
				(int)(Size.Width * ZoomFactor*ResolutionFactor));
		}

		#region drawing

		public override void Draw(Graphics gx)
		{
			CalculateElement();

			DrawFrame(gx, Color.Black);
		}

		/// <summary>
		/// Draws a frame
		/// </summary>
		/// <param name="gx">Graphics object for drawing rectangle</param>
		/// <param name="foreColor">Forecolor of the frame</param>
		private void DrawFrame(Graphics gx, Color foreColor)
		{
			// Line width is scaled by ZoomFactor only and truncated, so a width of 3 at zoom 0.5
			// becomes 1.
			var lineWidth = (int) (LineWidth*ZoomFactor);
			using (var pen = new Pen(foreColor, lineWidth))
			{
				if (Size.Width == 0 || Size.Height == 0)
				{
					// When one side is zero, the line from one corner of Bounds to the other runs
					// straight along the nonzero side.
					gx.DrawLine(pen, Bounds.X, Bounds.Y, Bounds.X + Bounds.Width, Bounds.Y + Bounds.Height);
				}
				else
				{
					gx.DrawRectangle(pen, Bounds);
				}
			}
		}

		public override void DrawSelected(Graphics gx)
		{
			if (!Selected)
			{
				return;
			}

			// The selection is shown by stroking the same frame again in the selection colour.
			DrawFrame(gx, Parent.SelectedColor);
		}
		#endregion

		public override bool HitTest(int x, int y, int marginToleranceSelector)
		{
			var lineWidth = (int) (LineWidth*ZoomFactor);

			// The hit area grows by half the pen width on each side. Example: Bounds (10, 10, 100,
			// 50) with width 4 gives left 8, top 8, width 104 and height 54.
			var left = Bounds.X - lineWidth/2;
			var top = Bounds.Y - lineWidth/2;

			var width = Bounds.Width == 0 ? lineWidth : Bounds.Width + lineWidth;
			var height = Bounds.Height == 0 ? lineWidth : Bounds.Height + lineWidth;

			bool hits;
			// A line is tested as one box, but a frame only on its four edge strips, so a click on
			// the inside, such as (50, 30) above, misses.
			if (Size.Width == 0 || Size.Height == 0)
			{
				hits = new Rectangle(left, top, width, height).Contains(x, y);
			}
			else
			{
				// Top edge
				if (new Rectangle(left, top, width, lineWidth).Contains(x, y))
				{
					hits = true;
				}

					// Left edge
				else if (new Rectangle(left, top, lineWidth, height).Contains(x, y))
				{
					hits = true;
				}

					// Right edge
				else if (new Rectangle(left + width - lineWidth, top, lineWidth, height).Contains(x, y))
				{
					hits = true;
				}
					// Bottom edge
				else
				{
					hits = new Rectangle(left, top + height - lineWidth, width, lineWidth).Contains(x, y);
				}
			}

			// The tolerance pass runs only after a miss and widens the strips by
			// marginToleranceSelector on each side.
			if (!hits && marginToleranceSelector > 0)
			{
				bool hits2;
				if (Size.Width == 0 || Size.Height == 0)
				{
					hits2 = new Rectangle(left - marginToleranceSelector, top - marginToleranceSelector, width + 2*marginToleranceSelector, height + 2*marginToleranceSelector).Contains(x, y);
				}
				else
				{
					// Top edge
					if (new Rectangle(left - marginToleranceSelector, top - marginToleranceSelector, width + 2*marginToleranceSelector, lineWidth + 2*marginToleranceSelector).Contains(x, y))
					{
						hits2 = true;
					}
						// Left edge
					else if (new Rectangle(left - marginToleranceSelector, top - marginToleranceSelector, lineWidth + 2*marginToleranceSelector, height + 2*marginToleranceSelector).Contains(x, y))
					{
						hits2 = true;
					}

						// Right edge
					else if (new Rectangle(left + width - lineWidth - marginToleranceSelector, top - marginToleranceSelector, lineWidth + 2*marginToleranceSelector, height + 2*marginToleranceSelector).Contains(x, y))
					{
						hits2 = true;
					}
						// Bottom edge
					else
					{
						hits2 = new Rectangle(left - marginToleranceSelector, top + height - lineWidth - marginToleranceSelector, width + 2*marginToleranceSelector, lineWidth + 2*marginToleranceSelector).Contains(x, y);
					}
				}

				return hits2;
			}

			return hits;
		}
	}
}

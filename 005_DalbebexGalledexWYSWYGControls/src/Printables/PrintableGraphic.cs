/*
 * Shows one label graphic (G line): the picture payload that follows the line's header, in any
 * format GDI+ reads (BMP, GIF, PNG, JPEG). Its pixels are printer dots, so the picture is scaled by
 * ZoomFactor alone. Like the barcode, the location is the picture's lower left corner at 0 degrees,
 * and the picture turns clockwise around it for the other directions.
 */
#region

using System.Drawing;
using System.IO;

#endregion

namespace Dalbebex.Galledex.WYSWYGControls.Printables
{
	public class PrintableGraphic : PrintableBase
	{
		public PrintableGraphic(LabelViewer parent, Point location, Enumerations.PrintDirections printDirection, byte[] graphicData, string content, byte[] contentArray)
		{
			Parent = parent;
			Location = location;
			PrintDirection = printDirection;
			GraphicData = graphicData;
			Content = content;
			ContentArray = contentArray;
			ElementCodeType = Enumerations.ElementCodeTypes.G;
		}

		public byte[] GraphicData { get; private set; }

		public Bitmap GraphicImage { get; private set; }

		/// <summary>
		/// Decodes the payload (an unreadable one throws, which the viewer reports as its Error),
		/// turns it and places Bounds.
		/// </summary>
		public sealed override void CalculateElement()
		{
			Bitmap picture;
			using (var stream = new MemoryStream(GraphicData))
			using (var decoded = Image.FromStream(stream))
			{
				picture = new Bitmap(decoded);
			}

			var rotated = RotateImage(picture, PrintDirection);
			picture.Dispose();
			if (GraphicImage != null) GraphicImage.Dispose();
			GraphicImage = rotated;

			var width = (int)(rotated.Width * ZoomFactor);
			var height = (int)(rotated.Height * ZoomFactor);
			var x = (int)(Location.X * ZoomFactor * ResolutionFactor);
			var y = (int)(Location.Y * ZoomFactor * ResolutionFactor);
			switch (PrintDirection)
			{
				case Enumerations.PrintDirections.Degree90:
					Bounds = new Rectangle(x, y, width, height);
					break;
				case Enumerations.PrintDirections.Degree180:
					Bounds = new Rectangle(x - width, y, width, height);
					break;
				case Enumerations.PrintDirections.Degree270:
					Bounds = new Rectangle(x - width, y - height, width, height);
					break;
				default:
					Bounds = new Rectangle(x, y - height, width, height);
					break;
			}
			Size = Bounds.Size;
		}

		public override void Draw(Graphics gx)
		{
			CalculateElement();
			gx.DrawImage(GraphicImage, Bounds, 0, 0, GraphicImage.Width, GraphicImage.Height, GraphicsUnit.Pixel);
		}

		public override void DrawSelected(Graphics gx)
		{
			if (!Selected)
			{
				return;
			}

			using (var selectedPen = new Pen(Parent.SelectedColor, 2))
			{
				gx.DrawRectangle(selectedPen, Bounds);
			}
		}
	}
}

/*
 * Base of the drawable label elements (barcode, frame, text, graphic): the element line it came
 * from, its place in label units, its direction and its Bounds in control pixels, and the bitmap
 * helpers the elements share. Label units are tenths of a millimetre; ResolutionFactor turns them
 * into preview pixels, one pixel a printer dot at 12 dots per millimetre (the text's em size,
 * height * 3 points at 96 dpi, is drawn at that same scale).
 */
#region

using System.Drawing;
using System.Drawing.Imaging;
using System.Text;

#endregion

namespace Dalbebex.Galledex.WYSWYGControls.Printables
{
	public abstract class PrintableBase : IPrintableElement
	{
		public static readonly double ResolutionFactor = 1.2;

		public LabelViewer Parent { get; protected set; }

		public Point Location { get; protected set; }

		public Size Size { get; set; }

		public Enumerations.PrintDirections PrintDirection { get; protected set; }

		public Rectangle Bounds { get; protected set; }

		public bool Selected { get; set; }

		public string Content { get; protected set; }

		public byte[] ContentArray { get; protected set; }

		public string ContentUTF8 { get { return Encoding.UTF8.GetString(ContentArray, 0, ContentArray.Length); } }

		public Enumerations.ElementCodeTypes ElementCodeType { get; protected set; }

		public double ZoomFactor { get { return Parent == null ? 1.0 : Parent.ZoomFactor; } }

		public abstract void CalculateElement();

		public abstract void Draw(Graphics gx);

		public abstract void DrawSelected(Graphics gx);

		public virtual bool HitTest(int x, int y, int marginToleranceSelector)
		{
			var bounds = Bounds;
			bounds.Inflate(marginToleranceSelector, marginToleranceSelector);
			return bounds.Contains(x, y);
		}

		/// <summary>
		/// Puts the text (if any) under the barcode, gap pixels apart, on white; Justify spreads the
		/// text over the barcode's width.
		/// </summary>
		public static Bitmap ConcatImages(Bitmap barcode, Bitmap text, int gap, Enumerations.HorizontalAlign align)
		{
			var width = text == null ? barcode.Width : System.Math.Max(barcode.Width, text.Width);
			var result = new Bitmap(width, barcode.Height + (text == null ? 0 : gap + text.Height));
			using (var gx = Graphics.FromImage(result))
			{
				gx.Clear(Color.White);
				gx.DrawImage(barcode, 0, 0, barcode.Width, barcode.Height);
				if (text != null)
				{
					var top = barcode.Height + gap;
					switch (align)
					{
						case Enumerations.HorizontalAlign.Justify:
							gx.DrawImage(text, 0, top, width, text.Height);
							break;
						case Enumerations.HorizontalAlign.Center:
							gx.DrawImage(text, (width - text.Width) / 2, top, text.Width, text.Height);
							break;
						case Enumerations.HorizontalAlign.Right:
							gx.DrawImage(text, width - text.Width, top, text.Width, text.Height);
							break;
						default:
							gx.DrawImage(text, 0, top, text.Width, text.Height);
							break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Turns the image clockwise by the print direction.
		/// </summary>
		public static Bitmap RotateImage(Bitmap image, Enumerations.PrintDirections printDirection)
		{
			var result = (Bitmap)image.Clone();
			switch (printDirection)
			{
				case Enumerations.PrintDirections.Degree90:
					result.RotateFlip(RotateFlipType.Rotate90FlipNone);
					break;
				case Enumerations.PrintDirections.Degree180:
					result.RotateFlip(RotateFlipType.Rotate180FlipNone);
					break;
				case Enumerations.PrintDirections.Degree270:
					result.RotateFlip(RotateFlipType.Rotate270FlipNone);
					break;
			}
			return result;
		}

		/// <summary>
		/// Inverts the colours (black on white becomes white on black).
		/// </summary>
		public static Bitmap ReverseImage(Bitmap image)
		{
			var result = new Bitmap(image.Width, image.Height);
			var invert = new ColorMatrix(new[]
			{
				new float[] { -1, 0, 0, 0, 0 },
				new float[] { 0, -1, 0, 0, 0 },
				new float[] { 0, 0, -1, 0, 0 },
				new float[] { 0, 0, 0, 1, 0 },
				new float[] { 1, 1, 1, 0, 1 }
			});
			using (var attributes = new ImageAttributes())
			using (var gx = Graphics.FromImage(result))
			{
				attributes.SetColorMatrix(invert);
				gx.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
			return result;
		}
	}
}

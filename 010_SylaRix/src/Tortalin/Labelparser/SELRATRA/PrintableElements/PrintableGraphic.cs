/*
 * Holds a monochrome image element of a label as packed bits plus a fixed-width header. The
 * constructor parses position, size and scaling from the first tab field. EvaluateMessage copies
 * Width*Height bytes of image data out of ElementBytes, and AssembleString writes the header
 * followed by those bytes. Width counts bytes per row, each byte holding eight pixels with the
 * highest bit leftmost and a set bit black. The Bitmap property converts between this packed form
 * and a System.Drawing bitmap in both directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

using SylaRix.DefinitionElement;
using SylaRix.MessageSymbols;

namespace SylaRix.PrintableElements
{
    /// <summary>
    ///     The printable graphic
    /// </summary>
    public class PrintableGraphic : BasePrintableElement
    {
        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableGraphic(Label label)
        {
            ElementCode = ElementCodeTypes.G;
            Label = label;
        }

        /// <summary>
        ///     Parameterized constructor
        /// </summary>
        public PrintableGraphic(Label label, string data, byte[] elementBytes)
        {
            ElementBytes = elementBytes;
            ElementCode = ElementCodeTypes.G;
            Label = label;
            MessageContent = data;
            var splitedProperties = data.Split(Label.cTAB);
            ParseSplitedProperties(splitedProperties);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                // Fixed-width layout: five digits each for X, Y, Width and Height, then one digit
                // of scaling. Only format errors are wrapped; a field that is too short throws
                // unwrapped.
                XPosition = int.Parse(splitedProperties[0].Substring(0, 5));
                YPosition = int.Parse(splitedProperties[0].Substring(5, 5));
                Width = int.Parse(splitedProperties[0].Substring(10, 5));
                Height = int.Parse(splitedProperties[0].Substring(15, 5));
                Scaling = int.Parse(splitedProperties[0].Substring(20, 1));
            }
            catch (FormatException exception)
            {
                throw new LabelException("Error in parsing properties of a printable text", exception);
            }
        }

        /// <inheritdoc />
        public override byte[] AssembleString()
        {
            var builder = new StringBuilder();
            builder.Append(Label.cESC + "G").Append(XPosition.ToString("00000")).Append(YPosition.ToString("00000"))
                    .Append(Width.ToString("00000")).Append(Height.ToString("00000")).Append(Scaling.ToString("0"));
            
            byte[] propertiesAndSeparator = Encoding.GetEncoding(1252).GetBytes(builder.ToString());
            // Create a List<byte>
            List<byte> allBytes = new List<byte>();
            allBytes.AddRange(propertiesAndSeparator);
            // The image bytes go after the header unchanged, without any text encoding.
            allBytes.AddRange(PCXData);
            ElementBytes = allBytes.ToArray();
            return ElementBytes;
        }

        /// <inheritdoc />
        public override void EvaluateMessage()
        {
            var bytesCount = Width * Height;
            // Takes the first Width*Height bytes from offset 0 of ElementBytes; for example, Width
            // 13 and Height 50 take 650 bytes, and fewer available bytes give a shorter array.
            // ElementBytes must therefore hold the image data without a header when this runs.
            PCXData = ElementBytes.Take(bytesCount).ToArray();
        }

        /// <summary>
        ///     Gets the bitmap.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        private Bitmap GetBitmap(int width, int height)
        {
            // we base of 1; 8 pixels pro byte; 
            var bitmap = new Bitmap(width * 8, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            for (var newLineNr = 0; newLineNr < height; newLineNr++)
            {
                for (var byteNrInLine = 0; byteNrInLine < width; byteNrInLine++)
                {
                    byte currentByte = PCXData[newLineNr * width + byteNrInLine];
                    for (var bitNrInByte = 0; bitNrInByte < 8; bitNrInByte++)
                    {
                        // Bit 7 maps to the leftmost pixel of the byte and bit 0 to the rightmost.
                        // For example, 0x80 in byte 0 blackens only x = 0, and 0x01 blackens only
                        // x = 7.
                        int bit = 1 << bitNrInByte;
                        if ((currentByte & bit) != 0)
                        {
                            bitmap.SetPixel(byteNrInLine * 8 + 7 - bitNrInByte, newLineNr, Color.Black);
                        }
                        else
                        {
                            bitmap.SetPixel(byteNrInLine * 8 + 7 - bitNrInByte, newLineNr, Color.White);
                        }
                    }
                }
            }
            return bitmap;
        }

        #region HelperThings

        /// <summary>
        /// Mirrors the blue, green, red byte order of one pixel in a 24-bit-per-pixel bitmap, so a
        /// pointer to it reads one pixel.
        /// </summary>
        private struct str_PixelData
        {
            internal byte Blue;
            internal byte Green;
            internal byte Red;
        }
        /// <summary>
        /// Result of convertImageToByteArray; Width is in pixels and is always a multiple of eight.
        /// </summary>
        public class MonoImageInfo
        {
            public byte[] ByteArray { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        /// <summary>
        /// Converts any bitmap to packed one-bit rows. It normalises the image to 24-bit with a
        /// width divisible by eight and averages each pixel's channels to a gray level. Gray 200 or
        /// above becomes a 0 bit and anything darker a 1 bit. Returns null for a null bitmap. The
        /// resolution of the passed bitmap is set to 300 on both axes.
        /// </summary>
        public static unsafe MonoImageInfo convertImageToByteArray(Bitmap osource)
        {
            var bitsSource = "";
            int xByte = 0;
            int yByte = 0;
            int z = 0;
            byte[] bArray = null;

            if (osource == null) { return null; }
            osource.SetResolution(300, 300);
            Graphics graph;
            Bitmap fallbackBitmap = null;
            Bitmap ownedSource = null;
            try
            {
                // Graphics.FromImage throws for some pixel formats, such as indexed ones; the
                // catch uses a one-pixel bitmap instead, and both objects are disposed right away.
                graph = Graphics.FromImage(osource);
            }
            catch (Exception)
            {
                fallbackBitmap = new Bitmap(1, 1);
                graph = Graphics.FromImage(fallbackBitmap);

            }
            graph.PageUnit = GraphicsUnit.Pixel;
            graph.Dispose();
            if (fallbackBitmap != null)
            {
                fallbackBitmap.Dispose();
            }

            // The redraw fills white first, so added columns become 0 bits. The new width is ((w /
            // 8) + 1) * 8: 100 becomes 104, and a non-24-bit image already 96 wide also becomes
            // 104.
            if ((osource.Width % 8 != 0 || osource.PixelFormat != System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                var tmpSource = new Bitmap(((osource.Width / 8) + 1) * 8, osource.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                var tmpGraphic = Graphics.FromImage(tmpSource);
                tmpGraphic.Clear(Color.White);
                tmpGraphic.DrawImage(osource, 0, 0, osource.Width, osource.Height);
                tmpGraphic.Dispose();
                ownedSource = tmpSource;

                osource = tmpSource;
            }
            var width = osource.Width;
            var height = osource.Height;

            var pixelData = new byte[width, height];

            xByte = 0;
            yByte = 0;
            // With a width divisible by eight, one 24-bit row is width*3 bytes, a multiple of
            // four. The row stride therefore has no padding, and the offset (y*width + x)*3
            // addresses each pixel.
            var bmd = osource.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadWrite, osource.PixelFormat);

            var Source = (byte*)bmd.Scan0.ToPointer();
            {
                str_PixelData* pixels;

                /*Boucle sur l'hauteur*/
                while (yByte < height)
                {
                    /*Boucle sur la largeur*/
                    xByte = 0;
                    while (xByte < width)
                    {
                        pixels = (str_PixelData*)(Source + (xByte * 3) + ((yByte * width) * 3));
						// Integer average of the channels; for example, R 250, G 200, B 150 gives
						// 200, which still counts as white.
						pixelData[xByte, yByte] = (byte) ((pixels->Red + pixels->Green + pixels->Blue) / 3);
                        xByte++;
                    }
                    yByte++;
                }
            }
            osource.UnlockBits(bmd);
            if (ownedSource != null)
            {
                ownedSource.Dispose();
            }

            /* ==> Transformation en bitmap noir/blanc*/
            xByte = yByte = 0;
            using (var newBitmap = new Bitmap(width, height))
            {
                while (yByte < height)
                {
                    xByte = 0;
                    while (xByte < width)
                    {
                        if (pixelData[xByte, yByte] >=200)
                        {
                            newBitmap.SetPixel(xByte, yByte, Color.White);
                        }
                        else
                        {
                            newBitmap.SetPixel(xByte, yByte, Color.Black);
                        }
                        xByte++;
                    }
                    yByte++;
                }
                xByte = yByte = 0;

                bitsSource = "";
                // One byte per eight pixels per row. Since width is a multiple of eight, every row
                // ends on a byte boundary and z advances width/8 per row.
                bArray = new byte[(width / 8) * height];
                while (yByte < height)
                {
                    xByte = 0;
                    while (xByte < width)
                    {
                        if (pixelData[xByte, yByte] >= 200)
                        {
                            bitsSource += "0";
                        }
                        else
                        {
                            bitsSource += "1";
                        }
                        /*==> Si on a fait 1 octet, on passe sur l'octet suivant*/
                        if (bitsSource.Length == 8)
                        {
                            // Pixels are appended left to right, so the first pixel becomes the
                            // highest bit, matching GetBitmap. A dark pixel followed by seven
                            // light pixels gives "10000000", which is 128.
                            bArray[z] += Convert.ToByte(bitsSource.ToString(), 2);
                            bitsSource = bitsSource.Remove(0, bitsSource.Length);
                            z++;
                        }
                        xByte++;
                    }

                    yByte++;
                }
            }
            // Width is returned in pixels; the Bitmap setter divides it by eight.
            return new MonoImageInfo
            {
                ByteArray = bArray,
                Width =width,
                Height = height
            };
        }
        #endregion


        /// <summary>
        ///     Gets or sets the width.
        /// </summary>
        /// <value>
        ///     The width.
        /// </value>
        public int Width { get; set; }

        /// <summary>
        ///     Gets or sets the height.
        /// </summary>
        /// <value>
        ///     The height.
        /// </value>
        public int Height { get; set; }

        /// <summary>
        ///     Gets or sets the scaling.
        /// </summary>
        /// <value>
        ///     The scaling.
        /// </value>
        public int Scaling { get; set; }

        /// <summary>
        ///     Gets or sets the bitmap.
        /// </summary>
        /// <value>
        ///     The bitmap.
        /// </value>
        public Bitmap Bitmap
        {
            get
            {
                // PCXData is null until set, for example after the label-only constructor with
                // no EvaluateMessage call; a blank bitmap is returned then.
                if (PCXData != null && PCXData.Length > 0)
                {
                    return GetBitmap(Width, Height);
                }
                return new Bitmap(Width, Height);
            }
            set
            {
                // Width becomes bytes per row; for example, a 100-pixel-wide image padded to 104
                // gives Width 13.
                var monoImage = convertImageToByteArray(value);
                PCXData = monoImage.ByteArray;
                Width = monoImage.Width / 8;
                Height = monoImage.Height;

            }
        }

        /// <summary>
        /// Packed image rows, Width bytes each and Height rows in total; null until EvaluateMessage
        /// or the Bitmap setter assigns it.
        /// </summary>
        private byte[] PCXData { get; set; }

        /// <summary>
        ///     Gets or sets the content.
        /// </summary>
        /// <value>
        ///     The content.
        /// </value>
        public string MessageContent { get; set; }
    }
}

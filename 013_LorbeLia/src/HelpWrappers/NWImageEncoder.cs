using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using PrinterDriverDLL;
using PrinterDriverDLL.Components;

namespace LorbeLia.HelpWrappers
{
    /// <summary>
    /// Turns pictures into the graphic data of the NW formats and scales, crops and packs label
    /// bitmaps into 1-bit data.
    /// </summary>
    public class NWImageEncoder
    {
        /// <summary>
        /// 1 bit per pixel, most significant bit first, 1 = black; each row padded to whole bytes
        /// (Width is the padded width in pixels).
        /// </summary>
        public class MonoImageInfo
        {
            public byte[] ByteArray { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        /// <summary>
        /// The graphic data that follows the driver's "G" record, or null without a bitmap:
        /// LTI: the upload "{GI,name,width bytes,height,hex data" of the picture that the format's
        /// "G,x,y,1,name" record names (the driver appends "}"); the name is the driver's
        /// Make8CharsName of the document name and index.
        /// LTU: "length," and the picture as a 1-bit BMP file.
        /// APC: "length," and "height,width,base64 1-bit data", as the MLi model reads it back.
        /// </summary>
        public byte[] CreateImageSequence(string name, Bitmap bitmap, int index, NWPrinterDriver.PrinterProtocol protocol)
        {
            if (bitmap == null)
            {
                return null;
            }

            MonoImageInfo mono = ConvertImageToByteArray(bitmap);
            switch (protocol)
            {
                case NWPrinterDriver.PrinterProtocol.LTI:
                    NWPrinterDriver driver = PrinterDriver.CurrentDriver as NWPrinterDriver;
                    string imageName = driver != null ? driver.Make8CharsName(DocumentFactory.GetInstance().DocumentName ?? "", index) : name;
                    StringBuilder hex = new StringBuilder(mono.ByteArray.Length * 2);
                    foreach (byte b in mono.ByteArray)
                    {
                        hex.Append(b.ToString("X2"));
                    }

                    return Encoding.ASCII.GetBytes("{GI," + imageName + "," + mono.Width / 8 + "," + mono.Height + "," + hex);
                case NWPrinterDriver.PrinterProtocol.LTU:
                    byte[] bmp = ToBmp(mono);
                    byte[] head = Encoding.ASCII.GetBytes(bmp.Length + ",");
                    byte[] result = new byte[head.Length + bmp.Length];
                    head.CopyTo(result, 0);
                    bmp.CopyTo(result, head.Length);
                    return result;
                default:
                    string data = mono.Height + "," + mono.Width + "," + Convert.ToBase64String(mono.ByteArray);
                    return Encoding.ASCII.GetBytes(data.Length + "," + data);
            }
        }

        /// <summary>
        /// The image scaled to maxW pixels wide, the aspect ratio kept; a taller result than maxH
        /// is left to the caller to cut. Null gives null.
        /// </summary>
        public static Image ScaleImage(Image image, int maxW, int maxH)
        {
            if (image == null)
            {
                return null;
            }

            int height = Math.Max(1, (int)Math.Round((double)image.Height * maxW / image.Width));
            Bitmap scaled = new Bitmap(maxW, height);
            using (Graphics g = Graphics.FromImage(scaled))
            {
                g.Clear(Color.White);
                g.DrawImage(image, 0, 0, maxW, height);
            }

            return scaled;
        }

        /// <summary>
        /// The bitmap without its white rows at the top and bottom; offset is set to the number of
        /// rows cut at the top. A bitmap without a black pixel gives null.
        /// </summary>
        public static Bitmap AutoCrop(Bitmap bitmap, ref int offset)
        {
            MonoImageInfo mono = ConvertImageToByteArray(bitmap);
            int rowBytes = mono.Width / 8;
            int top = -1, bottom = -1;
            for (int row = 0; row < mono.Height; row++)
            {
                for (int col = 0; col < rowBytes; col++)
                {
                    if (mono.ByteArray[row * rowBytes + col] != 0)
                    {
                        if (top < 0) top = row;
                        bottom = row;
                        break;
                    }
                }
            }

            if (top < 0)
            {
                return null;
            }

            offset = top;
            return Copy(bitmap, new Rectangle(0, top, bitmap.Width, bottom - top + 1));
        }

        /// <summary>
        /// The part of the bitmap inside the rectangle; parts outside the bitmap are white.
        /// </summary>
        public static Bitmap Copy(Bitmap bitmap, Rectangle rectangle)
        {
            Bitmap copy = new Bitmap(rectangle.Width, rectangle.Height);
            using (Graphics g = Graphics.FromImage(copy))
            {
                g.Clear(Color.White);
                g.DrawImage(bitmap, new Rectangle(0, 0, rectangle.Width, rectangle.Height), rectangle, GraphicsUnit.Pixel);
            }

            return copy;
        }

        /// <summary>
        /// Packs the bitmap into 1-bit rows: a pixel is black when it is opaque and darker than
        /// mid grey.
        /// </summary>
        public static MonoImageInfo ConvertImageToByteArray(Bitmap bitmap)
        {
            int width = bitmap.Width, height = bitmap.Height, rowBytes = (width + 7) / 8;
            byte[] argb = new byte[width * height * 4];
            using (Bitmap copy = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(copy))
                {
                    g.DrawImage(bitmap, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
                }

                BitmapData data = copy.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                for (int row = 0; row < height; row++)
                {
                    Marshal.Copy(data.Scan0 + row * data.Stride, argb, row * width * 4, width * 4);
                }

                copy.UnlockBits(data);
            }

            byte[] bits = new byte[rowBytes * height];
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    int i = (row * width + col) * 4;
                    if (argb[i + 3] > 127 && argb[i] + argb[i + 1] + argb[i + 2] < 384)
                    {
                        bits[row * rowBytes + col / 8] |= (byte)(0x80 >> (col % 8));
                    }
                }
            }

            return new MonoImageInfo { ByteArray = bits, Width = rowBytes * 8, Height = height };
        }

        /// <summary>
        /// A 1-bit BMP file (palette white, black) of the packed rows.
        /// </summary>
        private static byte[] ToBmp(MonoImageInfo mono)
        {
            int rowBytes = mono.Width / 8, stride = (rowBytes + 3) / 4 * 4;
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(ms))
            {
                w.Write((byte)'B');
                w.Write((byte)'M');
                w.Write(62 + stride * mono.Height);
                w.Write(0);
                w.Write(62);
                w.Write(40);
                w.Write(mono.Width);
                w.Write(mono.Height);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(0);
                w.Write(stride * mono.Height);
                w.Write(11811);
                w.Write(11811);
                w.Write(2);
                w.Write(0);
                w.Write(0x00FFFFFF);
                w.Write(0x00000000);
                // BMP rows run bottom-up.
                for (int row = mono.Height - 1; row >= 0; row--)
                {
                    w.Write(mono.ByteArray, row * rowBytes, rowBytes);
                    w.Write(new byte[stride - rowBytes]);
                }

                w.Flush();
                return ms.ToArray();
            }
        }
    }
}

/*
 * Places a monochrome picture on a label. The header gives position, width in bytes per row,
 * height in rows and a scaling digit, and packed one-bit-per-pixel data follows it.
 * EvaluateMessage takes the first Width × Height bytes of ElementBytes as that data. Reading
 * Bitmap expands the data with GetBitmap; setting it packs an image with SetBitmap and updates
 * Width and Height. AssembleString writes the header followed by the raw data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

namespace SylaRix.PrintableElements
{
    public class PrintableGraphic : BasePrintableElement
    {
        public PrintableGraphic(Label label)
        {
            this.ElementCode = ElementCodeTypes.G;
            this.Label = label;
        }

        public PrintableGraphic(Label label, string data,byte[] elementBytes)
        {
            this.ElementBytes = elementBytes;
            this.ElementCode = ElementCodeTypes.G;
            this.Label = label;
            this.MessageContent = data;

            string[] propertiesArray = data.Split(Label.cTAB);
            ParseSplitedProperties(propertiesArray);
        }

        private void ParseSplitedProperties(string[] splitedProperties)
        {
            try
            {
                 // Offsets are: 0-4 X, 5-9 Y, 10-14 width, 15-19 height, and 20 scaling. Only
                 // FormatException is wrapped.
                 this.XPosition = Int32.Parse(splitedProperties[0].Substring(0, 5));
                 this.YPosition = Int32.Parse(splitedProperties[0].Substring(5, 5));
                 this.Width = Int32.Parse(splitedProperties[0].Substring(10, 5));
                 this.Height = Int32.Parse(splitedProperties[0].Substring(15, 5));
                 this.Scaling = Int32.Parse(splitedProperties[0].Substring(20, 1));
            }
            catch (FormatException ex)
            {
                throw new LabelException("Error in parsing properties of a printable text", ex);
            }
        }

        public int Width
        {
            get;
            set;
        }


        public int Height
        {
            get;
            set;
        }


	    public int Scaling
	    {
            get;
            set;
	    }


        public Bitmap Bitmap { 
            get
            {
                // With data present, GetBitmap makes an image Width × 8 pixels wide. Without data,
                // a new bitmap of Width by Height pixels is returned.
                if (PCXData != null && PCXData.Length != 0)
                    return GetBitmap(this.Width, this.Height);
                else
                    return new Bitmap(this.Width, this.Height);
            }
            set {
                // Width becomes bytes per row, so a 20×10 image gives (20+7)/8 = 3 bytes per row
                // and 30 bytes in all. If SetBitmap returns null, the getter falls back to a blank
                // bitmap.
                PCXData = SetBitmap(value);
                Width = (value.Width + 7) / 8;
                Height = value.Height;
            }
        }

        private byte[] PCXData { get; set; }

        /// <summary>
        /// Mirrors one 24bpp pixel in memory, which GDI+ stores in blue, green, red order.
        /// </summary>
        private struct str_PixelData
        {
            internal byte Blue;
            internal byte Green;
            internal byte Red;
        }

        public string MessageContent { get; set; }


        public override byte[] AssembleString()
        {
            StringBuilder stBuilder = new StringBuilder();
            stBuilder.Append(Label.cESC.ToString() + "G")
                .Append(this.XPosition.ToString("00000"))
                .Append(this.YPosition.ToString("00000"))
                .Append(this.Width.ToString("00000"))
                .Append(this.Height.ToString("00000"))
                .Append(this.Scaling.ToString("0"));
                

            byte[] graphicsHeader =  Encoding.GetEncoding(1252).GetBytes(stBuilder.ToString());
            List<byte> resultList = new List<byte>();
            resultList.AddRange(graphicsHeader);
            // PCXData must already be set, by EvaluateMessage or the Bitmap setter, because
            // AddRange rejects null.
            resultList.AddRange(PCXData);
             ElementBytes = resultList.ToArray();

             return ElementBytes;
        }

        public override void EvaluateMessage()
        { 
            // Width bytes per row times Height rows, for example 3 × 10 = 30 bytes. If
            // ElementBytes is shorter, Take returns only what exists.
            int pcxSize = this.Width * this.Height;
            this.PCXData = ElementBytes.Take(pcxSize).ToArray();
        }


        private System.Drawing.Bitmap GetBitmap(int width, int height)
        {
            Bitmap bmap = new Bitmap(width * 8, height, PixelFormat.Format24bppRgb);


            for (int heightIndex = 0; heightIndex < height; heightIndex ++)
            {
                for (int widthIndex = 0; widthIndex < width; widthIndex ++)
                {
                    // Bit i of each byte goes to pixel column widthIndex*8+7-i, so the most
                    // significant bit is the leftmost pixel and set bits are black. For example,
                    // 0x80 blackens only the first pixel of its group.
                    byte b1 = PCXData[heightIndex * width + widthIndex];
                    
                    //build the converted bitmap
                    for (int i=0; i <8; i++)
                    {
                        int test = 1 << i;
                        bmap.SetPixel(widthIndex * 8  + 7 - i , heightIndex, (b1 & test) != 0 ? Color.Black : Color.White);
                    }
                    
                }
            }
            return bmap;
        }

        /// <summary>
        /// Packs an image row by row into one bit per pixel, most significant bit first. A pixel
        /// whose red value is 255 becomes 0 and any other pixel becomes 1. Each row is padded to
        /// whole bytes. An exception in the packing loop returns null.
        /// </summary>
        public unsafe byte[] SetBitmap(Bitmap bmap)
        {
            int x = 0, y = 0, index=0;
            
            int width = bmap.Width *3;
            int height = bmap.Height;
            byte[,] imgByte = new byte[width, height];
            

            //container for a byte
            StringBuilder rgbByte = new StringBuilder(); 

            // Locking as 24bpp gives three bytes per pixel whatever the source format is. Rows are
            // addressed through Stride because each row may carry padding.
            BitmapData lmImgSrcBits = bmap.LockBits(
                new Rectangle(0, 0, width/3, height)
                , ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            
                byte* pSrcBgr = (byte*)lmImgSrcBits.Scan0.ToPointer();
           
            while (y < height)
            {
                while (x < width)
                {
                    //read pixel data
                    str_PixelData* pd = (str_PixelData*)(pSrcBgr + x + (y * lmImgSrcBits.Stride));

                    // Only the red byte is kept, indexed by the pixel's byte offset x, which
                    // advances by 3 per pixel.
                    imgByte[x, y] = pd->Red;

                    x+=3; // increment by 3 for colour data

                }
                x = 0;
                y++;
            }

            bmap.UnlockBits(lmImgSrcBits);

            width = bmap.Width;
            x = 0; y = 0;  index = 0;
             rgbByte = new StringBuilder();
            byte[] newBytes = new byte[((width + 7) / 8) * height];

            try
            {
                while (y < height)
                {
                    while (x < width * 3)
                    {
                        // For example, red 255 gives "0", while red 254 or lower gives "1".
                        rgbByte.Append(imgByte[x, y] == 255 ? "0" : "1");

                        if (rgbByte.Length == 8)
                        {
                            newBytes[index] += Convert.ToByte(rgbByte.ToString(), 2);
                            rgbByte.Remove(0, rgbByte.Length);
                            index++;
                        }

                        x += 3;

                    }
                    // A 20-pixel row leaves 4 bits, which are padded with zeros on the right, so
                    // the next row starts on a fresh byte.
                    if (rgbByte.Length > 0)
                    {
                        newBytes[index] += Convert.ToByte(rgbByte.ToString().PadRight(8, '0'), 2);
                        rgbByte.Remove(0, rgbByte.Length);
                        index++;
                    }
                    x = 0;
                    y++;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return newBytes;
        }


    }
}

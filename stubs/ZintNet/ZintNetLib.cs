/*
 * Stand-in for the ZintNet barcode library, which no registry serves. Only the members
 * PrintableBarcode calls are here (its enums Symbology and EncodingMode come from ZintEncs.cs in
 * 005's tree); CreateBarcode hands the encoding on to ZXing.Net, for square Data Matrix only, with
 * GS1 (FNC1 first, GS as FNC1 between fields) when EncodingMode is GS1. DrawBarcode draws modules
 * ElementXDimension millimetres (times Multiplier) wide at the Graphics' resolution. The text
 * settings are kept, not drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix.Encoder;

namespace ZintNet
{
    public enum Rotation
    {
        Degree0 = 0
    }

    public class ZintNetDLLException : Exception
    {
        public ZintNetDLLException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class ZintNetLib
    {
        private BitMatrix symbol;

        public float Multiplier { get; set; } = 1;
        public float TextMargin { get; set; }
        public Color BarcodeColor { get; set; } = Color.Black;
        public Color BarcodeTextColor { get; set; } = Color.Black;
        public Font Font { get; set; }
        public Rotation Rotation { get; set; }
        public float BarcodeHeight { get; set; }
        public bool TextVisible { get; set; }
        /// <summary>Module width in millimetres.</summary>
        public float ElementXDimension { get; set; }
        public EncodingMode EncodingMode { get; set; }

        public void CreateBarcode(Symbology symbology, string barcodeData)
        {
            if (symbology != Symbology.DataMatrix)
                throw new ZintNetDLLException(symbology + " is not available in this replacement", null);
            try
            {
                var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 }, { EncodeHintType.DATA_MATRIX_SHAPE, SymbolShapeHint.FORCE_SQUARE } };
                if (EncodingMode == EncodingMode.GS1)
                {
                    // ZXing writes GS1 (a leading FNC1, GS as FNC1 between fields) in its compact encoder only.
                    hints[EncodeHintType.GS1_FORMAT] = true;
                    hints[EncodeHintType.DATA_MATRIX_COMPACT] = true;
                }
                symbol = new MultiFormatWriter().encode(barcodeData, BarcodeFormat.DATA_MATRIX, 0, 0, hints);
            }
            catch (Exception ex)
            {
                throw new ZintNetDLLException(ex.Message, ex);
            }
        }

        public SizeF SymbolSize(Graphics graphics)
        {
            var module = Module(graphics);
            return new SizeF(symbol.Width * module, symbol.Height * module);
        }

        public void DrawBarcode(Graphics graphics, PointF point)
        {
            var module = Module(graphics);
            using (var brush = new SolidBrush(BarcodeColor))
            {
                for (var y = 0; y < symbol.Height; y++)
                    for (var x = 0; x < symbol.Width; x++)
                        if (symbol[x, y])
                            graphics.FillRectangle(brush, point.X + x * module, point.Y + y * module, module, module);
            }
        }

        private float Module(Graphics graphics)
        {
            return ElementXDimension * Multiplier * graphics.DpiX / 25.4f;
        }
    }
}

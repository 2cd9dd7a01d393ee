/*
 * Stand-in for the DLSoft "sbcrss" GS1 DataBar (RSS-14) component, which no registry serves. No
 * served package encodes GS1 DataBar (ZXing.Net only reads it), so Barcode() draws nothing and says
 * so through Status; PrintableBarcode then draws its own "not available" placeholder. Only the
 * members PrintableBarcode calls are here; SerialNo is the caller's licence placeholder, not read.
 */
using System;
using System.Drawing;

namespace sbcrss
{
    public class sbcrss : IDisposable
    {
        public string SerialNo { get; set; }
        public string Caption { get; set; }
        public bool Flag { get; set; }
        public int PairsPerRow { get; set; }
        public int Reduction { get; set; }
        public float Xunit { get; set; }
        public float Ymultiplier { get; set; }
        public int StartMode { get; set; }
        public string String2 { get; private set; }
        public float ImageWidth { get; private set; }
        public float ImageHeight { get; private set; }
        public string Status { get; private set; } = "OK";

        public void Barcode(Graphics g, float x, float y)
        {
            String2 = Caption;
            ImageWidth = 0;
            ImageHeight = 0;
            Status = "GS1 DataBar is not available: no served encoder";
        }

        public void Dispose()
        {
        }
    }
}

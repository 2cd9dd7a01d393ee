/*
 * Renders a Data Matrix barcode into a bitmap through a native library. refreshBarcode swaps the
 * FNC1 token for the library's own, sets the library's layout, and lets draw_dmtx report each
 * module through a callback. drawDataMatrix keeps the dark modules in listDrawRects, and
 * drawRectangleList paints them black on a bitmap sized by get_dmtx_size. That size call takes no
 * layout arguments, so its result follows the last set_dmtx_params call.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace aDesign2.Classes.LabelObjects.Barcodes.BarcodeHelper
{
  class DMLibWrapper
  {
    public delegate void CallBack(uint x, uint y, uint width, uint height, bool doInvert);

    private const string FNC1_ADESIGN = "{FNC1}";
    private const string FNC1_ENGINE = @"\<DMX_FNC1>";

    /// <summary>
    /// Filled during draw_dmtx and cleared at the start of each refreshBarcode, so rectangles never
    /// carry over between renders.
    /// </summary>
    private System.Collections.Generic.List<Rectangle> listDrawRects = null;

    #region DLL-IMPORT

        [DllImport("dtmx_lib.dll")]
    public static extern uint set_dmtx_params(uint rows, uint cols, uint mod_size, uint ecc_level, uint char_set,
                                bool reverse_color);

    [DllImport("dtmx_lib.dll")]
    public static extern uint draw_dmtx(string data, uint dataLength, CallBack callBack);

    [DllImport("dtmx_lib.dll")]
    public static extern uint get_dmtx_size(string data, uint data_length, ref uint width, ref uint height);
    #endregion

    #region PROPERTIES

    public DMLibWrapper(string content)
    {
      initObjects();
      this.BarcodeContent = content;
    }

    public DMLibWrapper()
    {
      initObjects();
    }

    private string _BarcodeContent = String.Empty;

    public string BarcodeContent
    {
      get { return _BarcodeContent; }
      set { _BarcodeContent = value; }
    }

    private int _ModSize = 10;
    public int ModSize { get { return _ModSize; } set { _ModSize = value; } }

    public int Cols { get; set; }

    public int Rows { get; set; }
    #endregion

    private void initObjects()
    {
      this.listDrawRects = new System.Collections.Generic.List<Rectangle>(128);
    }

    /// <summary>
    /// Light modules are skipped because a new Bitmap starts out transparent.
    /// </summary>
    private void drawDataMatrix(uint x, uint y, uint width, uint height, bool isBlack)
    {
      if (isBlack)
      {
        listDrawRects.Add(new Rectangle((int)x, (int)y, (int)width, (int)height));
      }
    }

    private void emptyCallbackMethod(uint x, uint y, uint width, uint height, bool isBlack)
    {

    }

    private Size getDatamatrixSize(string content)
    {
      uint width = 0;
      uint height = 0;
      // The length is taken after the swap, so it matches the string the library receives.
      string ex_content = content.Replace(FNC1_ADESIGN, FNC1_ENGINE);
      get_dmtx_size(ex_content, (uint)ex_content.Length, ref width, ref height);
      return new Size((int)width, (int)height);
    }

    private bool refreshBarcodeParameters()
    {
      //Fix Datamatrix Size
      DMLibWrapper.set_dmtx_params(0, 0, 1, 200, 8, false);
      Size size = getDatamatrixSize(this.BarcodeContent);
        
      // A Rows or Cols of 0 skips the check.
      if(this.Rows > 0 && this.Cols > 0 && this.Rows < size.Width)
      {
          //Rows smaller than datamatrix-content
          return false;
      }

      DMLibWrapper.set_dmtx_params((uint)this.Rows, (uint)this.Cols, (uint)ModSize, 200, 8, false);
      return true;
    }

    public Bitmap refreshBarcode()
    {
      CallBack drawMethod = new CallBack(drawDataMatrix);

      string content = BarcodeContent.Replace(FNC1_ADESIGN, FNC1_ENGINE);

      //remove Datamatrices
      listDrawRects.Clear();

      //Fill rectangle-list
      if (refreshBarcodeParameters())
      {
        draw_dmtx(content, (uint)content.Length, drawMethod);
      }else{
        return null;
      }

      //Fill bitmap
      return drawRectangleList();
    }

    private Bitmap drawRectangleList()
    {
      Bitmap bmp = null;

      // Measured after the real parameters are set, so the bitmap fits the drawn symbol at
      // ModSize; a zero size returns null.
      Size dmSize = getDatamatrixSize(this.BarcodeContent);
      if (dmSize.Width > 0 && dmSize.Height > 0)
      {
        bmp = new Bitmap(dmSize.Width, dmSize.Height);
        using (Graphics graphic = Graphics.FromImage(bmp))

        if (listDrawRects.Count > 0)
        {
          graphic.FillRectangles(Brushes.Black, listDrawRects.ToArray());
        }
      }

      return bmp;
    }
  }
}

// Stand-in for the commercial TallComponents.PDF.Rasterizer (not served): its render settings.
// PDFium carries its own CMaps, so the folder is only held.
namespace TallComponents.PDF.Rasterizer.Configuration
{
    public static class RenderSettings
    {
        public static string CMapFolder { get; set; }
    }
}

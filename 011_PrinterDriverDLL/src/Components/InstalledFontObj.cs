/*
 * Plain record for one installed font entry: its number, font name and file name as strings, all
 * starting empty.
 */
namespace PrinterDriverDLL.Components
{
    public class InstalledFontObj
    {
        public InstalledFontObj()
        {
            Nr = "";
            Fontname = "";
            Fontfile = "";
            Fontfile = "";
        }

        public string Nr { get; set; }

        public string Fontname { get; set; }

        public string Fontfile { get; set; }
    }
}

/*
 * Base for barcode definitions. By default AssembleString encodes BarcodeContent as code page 1252
 * bytes and stores them in ElementBytes. The subclasses shown rebuild BarcodeContent from their
 * fields before encoding it.
 */
using System.Text;

namespace SylaRix.DefinitionElement
{
    public class Barcode : BaseDefinitionElement
    {

        public string BarcodeContent { get; set; }

        public int LineModuleWidth { get; set; }

        public bool HasReadableLine { get; set; }

        public override byte[] AssembleString()
        {
            byte[] resultBytes = Encoding.GetEncoding(1252).GetBytes(this.BarcodeContent);
            ElementBytes = resultBytes;
            return resultBytes;
        }    

        internal override void EvaluateDefinitions()
        {
            return;
        }

        internal override string GetValue()
        {
            return "";
        }
    }
}

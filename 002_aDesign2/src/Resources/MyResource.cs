/*
 * Stand-in: the designer's message texts that Document.LoadDocument shows (MyResource.resx; the designer's
 * own texts are not in the code, so these are short plain ones).
 */
using System.Resources;

namespace aDesign2.Resources {
    internal class MyResource {
        private static readonly ResourceManager resourceManager = new ResourceManager("aDesign2.Resources.MyResource", typeof(MyResource).Assembly);

        internal static string MsgErrorOpenDocument => resourceManager.GetString("MsgErrorOpenDocument");
        internal static string MsgInfoLabelForPrinterModel1 => resourceManager.GetString("MsgInfoLabelForPrinterModel1");
        internal static string MsgInfoLabelForPrinterModel2 => resourceManager.GetString("MsgInfoLabelForPrinterModel2");
        internal static string StrApply => resourceManager.GetString("StrApply");
    }
}

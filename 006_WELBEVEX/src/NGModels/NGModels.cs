/*
 * The NG printer models that WELBEVEXDriver.Create names. Each is an NGPrinterDriver; what sets
 * the models apart is not in the code.
 */
namespace WELBEVEX.NGModels
{
    public class NG2PrinterDriver : NGPrinterDriver {}

    public class NG2CMPrinterDriver : NGPrinterDriver {}

    public class NG4PrinterDriver : NGPrinterDriver {}

    public class NG4CMPrinterDriver : NGPrinterDriver {}

    public class NG6PrinterDriver : NGPrinterDriver {}

    public class NG6CMPrinterDriver : NGPrinterDriver {}

    public class NG6EPrinterDriver : NGPrinterDriver {}

    public class NG8PrinterDriver : NGPrinterDriver {}

    public class NG8CMPrinterDriver : NGPrinterDriver {}

    public class NG8EPrinterDriver : NGPrinterDriver {}

    public class NG2XXL_PD : NGPrinterDriver {}

    public class NG4XXL_PD : NGPrinterDriver {}

    public class NG6XXL_PD : NGPrinterDriver {}

    public class NG8XXL_PD : NGPrinterDriver {}
}

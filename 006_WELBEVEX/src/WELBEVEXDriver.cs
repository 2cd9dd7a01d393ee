/*
 * Picks a concrete printer driver from a model code and prepares it before handing it back. Create
 * switches on the code, then stores the printer name in the shared settings singleton and has the
 * new driver build its printer config from that name, the model code and the stored save-settings
 * value.
 */
using PrinterDriverDLL;
using WELBEVEX.NGModels;
using PrinterDriverDLL.Components.Settings;

namespace WELBEVEX
{
    public class WELBEVEXDriver: PrinterDriver
    {
        public static PrinterDriver Create(string sModel, string printerName)
        {
            PrinterDriver pd = null;

            switch (sModel)
            {
                case "NG2IM":
                    pd = new NG2PrinterDriver();
                    break;
                case "NG2CM":
                    pd = new NG2CMPrinterDriver();
                    break;
                case "NG4IM":
                    pd = new NG4PrinterDriver();
                    break;
                case "NG4CM":
                    pd = new NG4CMPrinterDriver();
                    break;
                case "NG6IM":
                    pd = new NG6PrinterDriver();
                    break;
                case "NG6CM":
                    pd = new NG6CMPrinterDriver();
                    break;
                case "NG6E":
                    pd = new NG6EPrinterDriver();
                    break;
                case "NG8IM":
                    pd = new NG8PrinterDriver();
                    break;
                case "NG8CM":
                    pd = new NG8CMPrinterDriver();
                    break;
                case "NG8E":
                    pd = new NG8EPrinterDriver();
                    break;
                case "NG2XXL":
                    pd = new NG2XXL_PD();
                    break;
                case "NG4XXL":
                    pd = new NG4XXL_PD();
                    break;
                case "NG6XXL":
                    pd = new NG6XXL_PD();
                    break;
                case "NG8XXL":
                    pd = new NG8XXL_PD();
                    break;
                // Unrecognised codes, including null because a string switch sends null to
                // default, still get an NG6 driver, so pd is never null on the calls below.
                default:
                    pd = new NG6PrinterDriver();
                    break;

            }
            // The name is written to the shared settings before the config is built, and
            // SavePrinterSettings is read from that same instance.
            SettingsProxy.GetInst().PrinterName = printerName;
            pd.CreatePrinterConfig(printerName, sModel, SettingsProxy.GetInst().SavePrinterSettings);
            return pd;
        }

    }
}

using System;
using LorbeLia.LTIModels;
using LorbeLia.LTUModels;
using LorbeLia.TPModels;
using PrinterDriverDLL.Components.Settings;

namespace LorbeLia
{
    /// <summary>
    /// Creates the NW printer driver of a model for the host.
    /// </summary>
    public static class LorbeLiaDriver
    {
        /// <summary>
        /// The model is the class name that the driver's ToString gives (e.g. "NWIM53LTiPD"),
        /// matched exactly; an unknown model throws ArgumentException. The shared printer name is
        /// set before the printer config of that name is created.
        /// </summary>
        public static NWPrinterDriver Create(string sModel, string printerName)
        {
            NWPrinterDriver pd;
            switch (sModel)
            {
                case "NWCM53LTiPD": pd = new NWCM53LTiPD(); break;
                case "NWIM53LTiPD": pd = new NWIM53LTiPD(); break;
                case "NWIM53XL80PD": pd = new NWIM53XL80PD(); break;
                case "NWIM53XL80UPD": pd = new NWIM53XL80UPD(); break;
                case "NWIM53XL5000UPD": pd = new NWIM53XL5000UPD(); break;
                case "NWIM53XL25PD": pd = new NWIM53XL25PD(); break;
                case "NWIM53XL40PD": pd = new NWIM53XL40PD(); break;
                case "NWIM25XL40PD": pd = new NWIM25XL40PD(); break;
                case "NWCM53XLCPD": pd = new NWCM53XLCPD(); break;
                case "NWCM53XL5000CPD": pd = new NWCM53XL5000CPD(); break;
                case "NWIMMLIPD": pd = new NWIMMLIPD(); break;
                case "NWIMTP4000PD": pd = new NWIMTP4000PD(); break;
                case "NWIMTP4000KYOPD": pd = new NWIMTP4000KYOPD(); break;
                case "NWIMTP4100PD": pd = new NWIMTP4100PD(); break;
                default: throw new ArgumentException("Unknown NW printer model: " + sModel, "sModel");
            }

            SettingsProxy.GetInst().PrinterName = printerName;
            pd.CreatePrinterConfig(printerName, sModel, SettingsProxy.GetInst().SavePrinterSettings);
            return pd;
        }
    }
}

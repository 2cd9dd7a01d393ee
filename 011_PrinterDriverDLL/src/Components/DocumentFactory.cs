/*
 * Holds the single shared description of the document being printed: its name, size, optimized
 * bounds, print-to-file flag, preview image, and the managers of data sources and printable
 * objects. Callers get the one instance through GetInstance. They fill it with AddNewDataSource
 * and AddNewPrintableObject, look entries up by name through the forwarding methods, and reset it
 * with DeleteAll before building the next document.
 */
using System.Drawing;
using PrinterDriverDLL.DataSources;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.ViewLayer;

namespace PrinterDriverDLL.Components
{
    public class DocumentFactory
    {
        /// <summary>
        /// Created on the first GetInstance call and never cleared by this class.
        /// </summary>
        private static DocumentFactory _instance;

        /// <summary>
        /// The managers come from their own GetInstance calls, so this factory shares them with any
        /// code that asks those managers directly.
        /// </summary>
        private DocumentFactory()
        {
            DocumentName = "";
            DocumentBounds = new Size(0, 0);
            OptimizedDocumentBounds = new Rectangle(0, 0, 0, 0);
            DataSourceList = DataSourceManager.GetInstance();
            PrintableObjectList = PrintableObjectManager.GetInstance();
        }

        public string DocumentName { get; set; }

        public Size DocumentBounds { get; set; }

        public Rectangle OptimizedDocumentBounds { get; set; }

        public bool PrintToFile { get; set; }

        public DataSourceManager DataSourceList { get; set; }

        public Bitmap PreviewImage { get; set; }

        public PrintableObjectManager PrintableObjectList { get; set; }

        public static DocumentFactory GetInstance()
        {
            if (_instance == null)
            {
                _instance = new DocumentFactory();
            }

            return _instance;
        }

        /// <summary>
        /// The managers are emptied in place rather than replaced; besides them, only the name,
        /// size and print-to-file flag are reset here.
        /// </summary>
        public void DeleteAll()
        {
            DataSourceList?.DeleteAll();
            PrintableObjectList?.DeleteAll();
            DocumentName = "";
            DocumentBounds = new Size(0, 0);
            PrintToFile = false;
        }

        public void AddNewDataSource(DataSourceProxy oDSP)
        {
            DataSourceList.Insert(oDSP);
        }

        public void AddNewPrintableObject(PrintableObject oPO)
        {
            PrintableObjectList.Insert(oPO);
        }

        /// <summary>
        /// Lookups forward to the manager, which decides what a missing name returns.
        /// </summary>
        public int GetDataSourceIndex(string sName)
        {
            return DataSourceList.GetObjectIndex(sName);
        }

        public DataSourceProxy GetDataSourceByName(string sName)
        {
            return DataSourceList.GetObjByName(sName);
        }

        public int GetPrintableObjectIndex(string sName)
        {
            return PrintableObjectList.GetObjectIndex(sName);
        }

        public PrintableObject GetPrintableObjectByName(string sName)
        {
            return PrintableObjectList.GetObjByName(sName);
        }
    }
}

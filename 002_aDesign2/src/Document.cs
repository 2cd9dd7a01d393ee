/*
 * Stand-in: the rest of the designer's document window (the designer itself is not rebuilt). Only what
 * Document.LoadDocument (Document_LoadDocument.cs) fills and calls: properties that hold what it reads,
 * and the helpers whose result it uses. The window is not docked or drawn here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using aDesign2.Classes.DataSourceObjects;
using aDesign2.Classes.LabelObjects;
using aDesign2.Classes.LabelObjects.Regions;
using aDesign2.Classes.PrinterObject;
using PrinterDriverDLL;
using WeifenLuo.WinFormsUI.Docking;

namespace aDesign2 {
    public sealed partial class Document : DockContent {
        public enum ProtectionModeEnum { None, FullProtect, PrintAndView, FillVariables }

        private float _zoomFactor = 1f;

        public bool Quiet { get; set; }
        public bool SolutionDocument { get; set; }
        public bool SuppressUpdate { get; set; }
        public bool DocChanged { get; set; }
        public string DocumentName { get; set; } = "";
        public string DocumentPath { get; set; } = "";
        public string RsFieldValue { get; set; } = "";
        public string ScreenDpi { get; set; } = "";
        public string ApplicationVersion { get; set; } = "";
        public Printer SelectedPrinter { get; set; }
        /// <summary>The printer's driver; set when the printer is connected, which this stand-in does not do.</summary>
        public PrinterDriver Driver { get; set; }
        public string PrinterSpeed { get; set; } = "";
        public string PrinterDensity { get; set; } = "";
        public List<PrinterDriver.strucAdvancedLabelProperties> PrinterAdvancedLabelProperties { get; set; }
        public int DocViewAngle { get; set; }
        /// <summary>The FormularInfo element's content as it was read.</summary>
        public string FormularFormat { get; set; } = "";
        public ProtectionModeEnum ProtectionMode { get; set; }
        public ProtectionModeEnum ActiveProtectionMode { get; set; }
        public string ProtectionPassword { get; set; } = "";
        public Size LabelBounds { get; set; }
        public bool AllowSubdivideOfObjects { get; set; }
        public List<DocumentRegion> DocumentRegions { get; } = new List<DocumentRegion>();
        public float ZoomFactor { get { return _zoomFactor; } set { _zoomFactor = value; } }
        public DataSourceObjectList DataSourceObjList { get; } = new DataSourceObjectList();
        public MyGraphicObjectList MyGraphicObjList { get; } = new MyGraphicObjectList();
        public Classes.Database.DataManager DatabaseManager { get; set; }

        /// <summary>
        /// The printer the document was made for: the designer's printer of that model and connection, else a new
        /// one. It becomes the document's printer.
        /// </summary>
        private Printer LoadLastPrinter(string printerModel, string printerConnection, string firmwareVersion) {
            var printer = MainForm.DefInstance.Printers.FirstOrDefault(p => p.PrinterModel == printerModel && p.Connection == printerConnection)
                ?? new Printer { PrinterModel = printerModel, Connection = printerConnection, Firmware = firmwareVersion };
            SelectedPrinter = printer;
            return printer;
        }

        private string DeserializeFormularInfo(XmlNode formularInfo) {
            return formularInfo.InnerXml;
        }

        /// <summary>The document's data-source section; its format is not in the code (LoadDocument reads the date code properties of it itself).</summary>
        private void SetDataSourceXML(XmlDocument xmlDoc) {
        }

        /// <summary>An image stored as hexadecimal digits.</summary>
        private static byte[] StringToByteArray(string hex) {
            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        private static string ExtractFileNameFromPath(string path) {
            return Path.GetFileNameWithoutExtension(path);
        }

        private void ProcessVersionUpdate(string version) {
            ApplicationVersion = version;
        }

        // The designer's formula refresh, undo memory and view: not rebuilt.
        private void RefreshVariablesToFormulas() {
        }

        private void Memorize() {
        }

        private void ViewWholeDocument() {
        }
    }
}

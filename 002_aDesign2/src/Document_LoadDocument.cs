/*
 * Rebuilds a label document from a saved format, given either a file path or a raw XML string that
 * begins with an XML declaration. Raw text without the declaration goes to a stream decryptor.
 * Format settings, printer matching, regions, data sources and graphic objects are then read in
 * turn, followed by the database binding, a version update and the regrouping of barcode readable
 * lines. SuppressUpdate, MainForm.DefInstance.IsLoading and the thread culture are shared state:
 * the two flags are raised at entry and lowered on every exit route, and the culture is switched
 * for parsing and restored in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using aDesign2.Classes.LabelObjects;
using aDesign2.Classes.PrinterObject;
using Tortalin.Common.Logging;
using WeifenLuo.WinFormsUI.Docking;

namespace aDesign2 {
    public sealed partial class Document : DockContent {
        /// <summary>
        /// Parses the input into this Document's properties and object lists. quiet skips the
        /// last-printer lookup, the printer-model prompt and the final ViewWholeDocument call;
        /// solutionDocument also skips ViewWholeDocument. Errors in single properties are mostly
        /// logged and skipped. Errors that reach the outer catch show a message box and close the
        /// window, yet the finally block still refreshes formulas, stores an undo snapshot and
        /// clears DocChanged.
        /// </summary>
        public void LoadDocument (string filepathOrXML, bool quiet = false, bool solutionDocument = false) {
            // Quiet is read again by the printer-model prompt below. SuppressUpdate and IsLoading
            // stay raised until loading ends. Each early return resets them itself, because the
            // statements after the try/finally are skipped on return.
            Quiet = quiet;
            SolutionDocument = solutionDocument;
            // Printer details of the saved format. Each stays empty when its element is absent,
            // and an empty printerModel keeps the model-change prompt from appearing.
            var printerModel = "";
            var firmwareVersion = "";
            var printerConnection = "";
            SuppressUpdate = true;
            MainForm.DefInstance.IsLoading = true;

            var xmlDoc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities referenced by
            // the loaded text.
            xmlDoc.XmlResolver = null;
            try {

                // Every numeric parse below (Convert.ToInt32, Convert.ToSingle, float.Parse,
                // Single.Parse) uses the current thread culture, so the culture configured for
                // "de" is set here. The DateTime case switches it briefly, and the finally block
                // restores the user's configured language.
                System.Threading.Thread.CurrentThread.CurrentCulture = aDesign2.Classes.Config.MyConfig.GetCulture("de");

                // An empty argument skips all parsing. The database section, the version update
                // and the finally block still run against the empty XmlDocument, where every
                // SelectSingleNode lookup finds nothing.
                if (filepathOrXML != "") {
                    // These locals are declared once for the whole object loop. A value that an
                    // Object element leaves out (size, position, angle, IsGraphic, font name and
                    // size, text) carries over from the previously processed object. x and y are
                    // seeded with the format size before the loop.
                    int anz = 0;
                    int c = 0;
                    float x = 0f;
                    float y = 0f;
                    float cX = 0f;
                    float cY = 0f;
                    float rmX = 0f;
                    float rmY = 0f;
                    float formatWidth = 0f;
                    float formatHeight = 0f;
                    var cAngle = 0;
                    var protectionMode = "";
                    string graphGuid;
                    float fontsize = 0.0f;
                    bool isGraphic = false;
                    SuppressUpdate = true;
                    string[] strXY;
                    string fontName = "";
                    string Text = "";
                    XmlNode node;
                    var isAutoCr = false;

                    MyGraphicObject obj = null;
                    // Starts as failed and is cleared only after XmlDocument has parsed the
                    // content. A read error, a null decrypt result or malformed XML therefore all
                    // end in the error branch below.
                    var objLoadFailed = true;
                    var xmlDocRaw = "";
                    // load the document format 
                    if (!filepathOrXML.StartsWith("<?xml ")) {
                        // Input without an XML declaration is taken as a file path. A read error
                        // is only logged and leaves xmlDocRaw empty, so the flow falls into the
                        // decrypt branch with the same path.
                        try {
                            xmlDocRaw = System.IO.File.ReadAllText(filepathOrXML);
                        } catch (Exception ex) {
                            Logger.Log(ex, "", this);
                        }
                    } else
                        xmlDocRaw = filepathOrXML;

                    // Text that does not start with the declaration is treated as encrypted, and
                    // the decryptor is given the original path rather than the text read. A null
                    // stream counts as failure. A stream that does not parse as XML is logged and
                    // also counts as failure.
                    if (!xmlDocRaw.StartsWith("<?xml ")) {
                        // document not already declassified, decrypt it                   
                        System.IO.Stream unlockedFile;
                        var cryptor = new aDesign2.Classes.SecurityClasses.SecStreamCryptor();
                        unlockedFile = cryptor.DecryptStream(filepathOrXML);
                        if (unlockedFile != null) {
                            // Document is not locked
                            try {
                                // maybe its not a valid xml stream (wrong password)
                                xmlDoc.Load(unlockedFile);
                                // After a successful decrypt, xmlDocRaw holds the parsed
                                // document's markup. The document-name fallback below checks that
                                // markup for the declaration.
                                xmlDocRaw = xmlDoc.InnerXml;
                                objLoadFailed = false;
                            } catch (Exception ex) {
                                Logger.Log(ex, "", this);
                            }
                            // The decrypted stream is closed whether or not parsing succeeded,
                            // because the catch above does not rethrow.
                            unlockedFile.Close();
                        } else
                            objLoadFailed = true;
                    } else {
                        try {
                            xmlDoc.LoadXml(xmlDocRaw);
                            objLoadFailed = false;
                        } catch (Exception ex) {
                            Logger.Log(ex, "", this);
                        }
                    }

                    // On failure the window is closed and both loading flags are reset before
                    // returning. The finally block at the end of the method still runs after this
                    // return.
                    if (objLoadFailed) {
                        this.Cursor = System.Windows.Forms.Cursors.Default;
                        MessageBox.Show(Resources.MyResource.MsgErrorOpenDocument + " " + filepathOrXML, MainForm.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Close();
                        SuppressUpdate = false;
                        MainForm.DefInstance.IsLoading = false;
                        return;
                    }

                    //load doc name
                    var docNameNode = xmlDoc.SelectSingleNode("//FormatName");
                    // A FormatName found anywhere in the document wins. Otherwise the name is
                    // taken from the path when xmlDocRaw lacks the declaration, and content that
                    // starts with the declaration gets the name Document.
                    if (docNameNode != null)
                        DocumentName = docNameNode.InnerText;
                    else
                        if (!xmlDocRaw.StartsWith("<?xml "))
                        DocumentName = ExtractFileNameFromPath(filepathOrXML);
                    else
                        DocumentName = "Document";

                    // RsFieldValue and ScreenDpi keep their earlier values when absent. ScreenDpi
                    // is written as two numbers joined by x, and its first number drives the
                    // object scaling in the loop below.
                    var rsFieldNode = xmlDoc.SelectSingleNode("//RsFieldValue");
                    if (rsFieldNode != null)
                        RsFieldValue = rsFieldNode.InnerText;

                    var screendpiNode = xmlDoc.SelectSingleNode("//ScreenDpi");
                    if (screendpiNode != null)
                        ScreenDpi = screendpiNode.InnerText;

                    // These paths start at the document node, so they only match under a root
                    // element named Format. The //Format// queries further down search at any
                    // depth.
                    node = xmlDoc.SelectSingleNode("Format//PrinterModel");
                    if (node != null) {
                        printerModel = node.InnerText;
                    }

                    node = xmlDoc.SelectSingleNode("Format//PrinterConnection");
                    if (node != null) {
                        printerConnection = node.InnerText;
                    }

                    node = xmlDoc.SelectSingleNode("Format//PrinterFirmware");
                    if (node != null) {
                        firmwareVersion = node.InnerText;
                    }

                    Printer loadedPrinter = null;
                    // In quiet mode no printer is looked up, so loadedPrinter stays null.
                    // Otherwise the printer matching the stored model, connection and firmware is
                    // added to MainForm's printer list, with the Contains check keeping it from
                    // appearing twice.
                    if (!quiet) {
                        loadedPrinter = LoadLastPrinter(printerModel, printerConnection, firmwareVersion); // Try to load the printer the format was printed on

                        if (!MainForm.DefInstance.Printers.Contains(loadedPrinter)) {
                            MainForm.DefInstance.Printers.Add(loadedPrinter);
                        }
                    }

                    Printer.PrinterConversion conversion = Printer.PrinterConversion.None;
                    // A conversion is chosen only when all of these hold: the window already has a
                    // SelectedPrinter, that printer is not the one just loaded, its model differs
                    // from the stored model, and the stored model is not empty.
                    if (loadedPrinter != SelectedPrinter) { // Maybe the format was connected to a different printer
                        if (SelectedPrinter != null)
                            if (SelectedPrinter.PrinterModel != printerModel && printerModel != "") {
                                var msgInfoPrinterModelTitle = Resources.MyResource.MsgInfoLabelForPrinterModel1 + " " +
                                    printerModel + " " + Resources.MyResource.MsgInfoLabelForPrinterModel2 +
                                    Environment.NewLine +
                                    Resources.MyResource.StrApply + " " + printerModel + " -> " +
                                    SelectedPrinter.PrinterModel + " ?";
                                var apply = false;
                                // Interactive loads ask the user, with No as the default button.
                                // Declining restores the loaded printer when one was found and
                                // leaves conversion at None. Quiet loads and solution runs skip
                                // the question and apply the selected printer.
                                if (!Quiet && !MainForm.SolutionRunner) {
                                    if (MessageBox.Show(msgInfoPrinterModelTitle, MainForm.ProductName,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                                        apply = true;
                                    else
                                        if (loadedPrinter != null)
                                            SelectedPrinter = loadedPrinter;
                                } else {
                                    apply = true; // in quiet mode, always apply new printer
                                }
                                if (apply) {
                                    // The conversion is picked from model prefixes. A selected NG
                                    // model with a stored NW model gives Conversion_53ToNG. A
                                    // selected NW model with a stored NG or XL7000 model gives
                                    // Conversion_NGTo53. Every other pair keeps None. The result
                                    // is passed to the PrinterConversion.Convert calls for fonts
                                    // in the object loop.
                                    if (SelectedPrinter.PrinterModel.StartsWith("NG") && printerModel.StartsWith("NW")) {
                                        conversion = Printer.PrinterConversion.Conversion_53ToNG;
                                    } else if (SelectedPrinter.PrinterModel.StartsWith("NW") && printerModel.StartsWith("NG")) {
                                        conversion = Printer.PrinterConversion.Conversion_NGTo53;
                                    } else if (SelectedPrinter.PrinterModel.StartsWith("NW") && printerModel.StartsWith("XL7000")) {
                                        conversion = Printer.PrinterConversion.Conversion_NGTo53;
                                    }
                                }
                            }
                    }


                    // Width and height go through Convert.ToInt32 and must be whole numbers. Any
                    // other text throws to the outer catch, which reports the error and closes the
                    // window. A missing element leaves the size at 0.
                    var formatWidthNode = xmlDoc.SelectSingleNode("//Format//FormatWidth");
                    if (formatWidthNode != null)
                        formatWidth = Convert.ToInt32(formatWidthNode.InnerText);
                    var formatHeightNode = xmlDoc.SelectSingleNode("//Format//FormatHeight");
                    if (formatHeightNode != null)
                        formatHeight = Convert.ToInt32(formatHeightNode.InnerText);

                    var protectionModeNode = xmlDoc.SelectSingleNode("//Format//ProtectionMode");
                    if (protectionModeNode != null)
                        protectionMode = protectionModeNode.InnerText;

                    var printerSpeedNode = xmlDoc.SelectSingleNode("//Format//PrinterSpeed");
                    if (printerSpeedNode != null)
                        PrinterSpeed = printerSpeedNode.InnerText;

                    var printerDensityNode = xmlDoc.SelectSingleNode("//Format//PrinterDensity");
                    if (printerDensityNode != null)
                        PrinterDensity = printerDensityNode.InnerText;

                    // The advanced label properties are stored as a Base64 string and deserialized
                    // into the driver's list type. Without the element, the property is replaced
                    // by a new empty list, so a previous value is never kept.
                    var advancedLabeProperties = xmlDoc.SelectSingleNode("//Format//AdvancedLabelProperties");
                    if (advancedLabeProperties != null)
                        PrinterAdvancedLabelProperties = (List<PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties>) aDesign2.Classes.DataSourceObjects.DataSourceObject.DeserializeFromBase64String(advancedLabeProperties.InnerText);

                    else
                        PrinterAdvancedLabelProperties = new List<PrinterDriverDLL.PrinterDriver.strucAdvancedLabelProperties>();

                    var viewAngleNode = xmlDoc.SelectSingleNode("//Format//DocViewAngle");
                    if (viewAngleNode != null)
                        DocViewAngle = Convert.ToInt32(viewAngleNode.InnerText);

                    var formularInfo = xmlDoc.SelectSingleNode("//Format//FormularInfo");
                    if (formularInfo != null)
                        FormularFormat = DeserializeFormularInfo(formularInfo);

                    // Only the four exact names are recognised. A missing element leaves
                    // protectionMode empty, and like any unknown text it maps to None.
                    switch (protectionMode) {
                        case "None":
                            ProtectionMode = ProtectionModeEnum.None;
                            break;
                        case "FullProtect":
                            ProtectionMode = ProtectionModeEnum.FullProtect;
                            break;
                        case "PrintAndView":
                            ProtectionMode = ProtectionModeEnum.PrintAndView;
                            break;
                        case "FillVariables":
                            ProtectionMode = ProtectionModeEnum.FillVariables;
                            break;
                        default:
                            ProtectionMode = ProtectionModeEnum.None;
                            break;
                    }

                    var prePasswordNode = xmlDoc.SelectSingleNode("//Format//ProtectionPassword");
                    if (prePasswordNode != null)
                        ProtectionPassword = prePasswordNode.InnerText;

                    // ActiveProtectionMode starts equal to the stored mode, so the stored
                    // restriction level becomes the active one for the loaded document.
                    ActiveProtectionMode = ProtectionMode;
                    // A FullProtect format is not loaded at all. The window closes and the flags
                    // are reset before returning, in the same way as after a read failure.
                    if (ProtectionMode == ProtectionModeEnum.FullProtect) { // the document requires a password to be opened
                        ProtectionPassword = xmlDoc.SelectSingleNode("//Format//ProtectionPassword").InnerText;
                        if (ProtectionMode == ProtectionModeEnum.FullProtect) {
                            Close();
                            SuppressUpdate = false;
                            MainForm.DefInstance.IsLoading = false;
                            return;
                        }
                        ActiveProtectionMode = ProtectionModeEnum.None; // with the right password all attributes are unlocked
                    }

                    // LabelBounds takes the format size. x and y are seeded with it, so the first
                    // processed object that has no Width or Height element takes the whole label
                    // size.
                    LabelBounds = new Size(Convert.ToInt32(formatWidth), Convert.ToInt32(formatHeight));
                    x = formatWidth;
                    y = formatHeight;

                    // A malformed AllowRegionSubdivide value is only logged, and the previous
                    // setting stays.
                    try {
                        if (xmlDoc.SelectSingleNode("//Format//AllowRegionSubdivide") != null)
                            AllowSubdivideOfObjects = bool.Parse(xmlDoc.SelectSingleNode("//Format//AllowRegionSubdivide").InnerText);
                    } catch (Exception ex) {
                        Logger.Log(ex, "", this);
                    }

                    // Every DocumentRegion element anywhere in the document becomes a region.
                    // Start, End and RegionNr are optional whole numbers. Regions are appended to
                    // DocumentRegions without clearing it first.
                    var docRegionNodeList = xmlDoc.GetElementsByTagName("DocumentRegion");
                    c = docRegionNodeList.Count;
                    for (anz = 0; anz < c; anz++) {
                        // The wait cursor is reapplied on every pass, both here and in the object
                        // loop.
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                        var docReg = new Classes.LabelObjects.Regions.DocumentRegion();

                        node = docRegionNodeList[anz].SelectSingleNode("Start");
                        if (node != null) docReg.Start = Convert.ToInt32(node.InnerText);
                        node = docRegionNodeList[anz].SelectSingleNode("End");
                        if (node != null) docReg.End = Convert.ToInt32(node.InnerText);
                        node = docRegionNodeList[anz].SelectSingleNode("RegionNr");
                        if (node != null) docReg.RegionNumber = Convert.ToInt32(node.InnerText);
                        DocumentRegions.Add(docReg);
                    }

                    // Data source definitions are read before the object loop. The loop's text,
                    // image and barcode cases look up data sources by name in DataSourceObjList.
                    SetDataSourceXML(xmlDoc);

                    // GetElementsByTagName returns every element named Object at any depth, in
                    // document order. That includes any Object elements nested inside other
                    // sections.
                    var objectNodeList = xmlDoc.GetElementsByTagName("Object");
                    c = objectNodeList.Count;
                    // The loop walks the elements from last to first, so the last Object element
                    // is handled and added to MyGraphicObjList first. With three elements A, B, C,
                    // the list receives C, B, A.
                    for (anz = c - 1; anz > -1; anz--) {
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        XmlNode objectTypeNode = objectNodeList[anz].SelectSingleNode("Type");

                        // Scale the objects to the current screen resolution (and the expected zoomfactor)
                        if (ScreenDpi == "")
                            ScreenDpi = "96x96";
                        if (_zoomFactor == 0f)
                            _zoomFactor = 1f;
                        float correctedFactor = _zoomFactor; // new alg

                        // Since an empty ScreenDpi was replaced just above, this branch runs
                        // whenever ScreenDpi is not null. correctedFactor equals the zoom divided
                        // by (stored DPI / current screen DPI). Example: a file saved at 96x96,
                        // opened on a 120 DPI screen at zoom 1, gives dpiTarget 0.8 and
                        // correctedFactor 1.25, so a stored width of 100 becomes 125.
                        if (!string.IsNullOrEmpty(ScreenDpi)) {
                            try {
                                using (var graph = System.Drawing.Graphics.FromHwnd(IntPtr.Zero)) {
                                    float screenDpiX = graph.DpiX;
                                    // 101%  : Fix : do no round (int)() // check 125% screen
                                    var currentScreenDpi = PrinterDriverDLL.DataSources.Sources.Helpers.CalcExecuter.Val(ScreenDpi.Split('x')[0]);
                                    var dpiTarget = currentScreenDpi / screenDpiX;
                                    correctedFactor = (_zoomFactor * 100f / dpiTarget) / 100f;


                                }
                            } catch (Exception) {
                            }
                        } else {
                            // Reached only when ScreenDpi is null. The target DPI then comes from
                            // the document browser's resolution buttons, checked in the order
                            // 100%, 125%, 150% (96, 120, 144). With none checked it stays 96x96.
                            // The same formula follows: 144 on a 96 DPI screen gives dpiTarget 1.5
                            // and correctedFactor about 0.667 at zoom 1.
                            var screendpi = ScreenDpi;
                            if (screendpi == null)
                                screendpi = "96x96"; // Print at scaling 100%

                            if (MainForm.DocumentBrowser.toolStripResolution100.Checked) // Print at specified DPI: Scaling 100%
                                screendpi = "96x96";
                            else
                                if (MainForm.DocumentBrowser.toolStripResolution125.Checked) // Scaling 125%
                                screendpi = "120x120";
                            else
                                    if (MainForm.DocumentBrowser.toolStripResolution150.Checked) // Scaling 150%
                                screendpi = "144x144";

                            try {
                                using (var graph = System.Drawing.Graphics.FromHwnd(IntPtr.Zero)) {
                                    float screenDpiX = graph.DpiX;
                                    var currentScreenDpi =
                                        PrinterDriverDLL.DataSources.Sources.Helpers.CalcExecuter.Val(screendpi.Split('x')[0]);
                                    var dpiTarget = currentScreenDpi / screenDpiX;
                                    // 101 : fix round bug : Users needs Printing at 100% output on labelprinters, so var correctedFactor = _zoomFactor * (int) dpiTarget; was not working properly
                                    correctedFactor = (_zoomFactor * 100f / dpiTarget) / 100f;
                                }
                            } catch (Exception) {
                            }
                        }

                        // Width, Height, X and Y are multiplied by correctedFactor, while X_Manual
                        // and Y_Manual below are kept unscaled. Width is read with float.Parse and
                        // the others with Convert.ToSingle, both under the culture set at the
                        // start.
                        node = objectNodeList[anz].SelectSingleNode("Width");
                        if (node != null) // For compatibility reasons a dpi difference of 96dpi to 150dpi are adjusted automatically to prevent wrong printouts on labelprinters
                            x = float.Parse(node.InnerText) * correctedFactor;
                        // Width property is float as an addition during release 4.6.5590.26235

                        node = objectNodeList[anz].SelectSingleNode("Height");
                        if (node != null)
                            y = Convert.ToSingle(node.InnerText) * correctedFactor;

                        node = objectNodeList[anz].SelectSingleNode("X");
                        if (node != null)
                            cX = Convert.ToSingle(node.InnerText) * correctedFactor;


                        node = objectNodeList[anz].SelectSingleNode("Y");
                        if (node != null)
                            cY = Convert.ToSingle(node.InnerText) * correctedFactor;

                        node = objectNodeList[anz].SelectSingleNode("X_Manual");
                        if (node != null)
                            rmX = Convert.ToSingle(node.InnerText);

                        node = objectNodeList[anz].SelectSingleNode("Y_Manual");
                        if (node != null)
                            rmY = Convert.ToSingle(node.InnerText);

                        // Angle must be a whole number. A value with decimals throws to the outer
                        // catch and aborts the load.
                        node = objectNodeList[anz].SelectSingleNode("Angle");
                        if (node != null)
                            cAngle = Convert.ToInt32(node.InnerText);

                        // When AlwaysSendAsGraphic exists, it is combined with IsGraphic by AND.
                        // IsGraphic true and AlwaysSendAsGraphic false yields false. Text and
                        // barcode objects ignore this value and set their own flag.
                        node = objectNodeList[anz].SelectSingleNode("IsGraphic");
                        if (node != null)
                            isGraphic = Convert.ToBoolean(node.InnerText);

                        node = objectNodeList[anz].SelectSingleNode("AlwaysSendAsGraphic");
                        if (node != null)
                            isGraphic = isGraphic && Convert.ToBoolean(node.InnerText);

                        // A missing GUID gets a fresh uppercase GUID, so every object that reaches
                        // the common block below ends up with an ObjectGuid.
                        node = objectNodeList[anz].SelectSingleNode("GUID");
                        if (node != null)
                            graphGuid = node.InnerText;
                        else
                            graphGuid = Guid.NewGuid().ToString().ToUpper();

                        // A missing Type or an unrecognised type name leaves obj null, so the
                        // common block below is skipped and nothing is added for that element.
                        // DateTime, Counter and Variable also leave obj null, but they add their
                        // own text object directly.
                        if (objectTypeNode != null) {
                            switch (objectTypeNode.InnerText) {
                                case "Image":
                                    // Any exception while building the image is logged and obj is
                                    // set to null. A broken image element is therefore dropped
                                    // while loading continues with the next element.
                                    try {
                                        var tmpImg = new Classes.LabelObjects.MyImage();
                                        // The image bytes come from StringToByteArray applied to
                                        // the stored text. The stream is read twice: one clone
                                        // becomes the displayed image, built with the scaled
                                        // rectangle, and the other is kept as OrginalImage.
                                        // Without this element, tmpImg remains an empty MyImage.
                                        node = objectNodeList[anz].SelectSingleNode("OrginalImage");
                                        if (node != null) {
                                            var blob = node.InnerText;
                                            var bytes = StringToByteArray(blob);
                                            var ms = new System.IO.MemoryStream(bytes, false);
                                            tmpImg = new MyImage((System.Drawing.Image)System.Drawing.Image.FromStream(ms, true).Clone(), new System.Drawing.RectangleF(cX, cY, x, y), ZoomFactor);
                                            tmpImg.OrginalImage = (System.Drawing.Image)System.Drawing.Image.FromStream(ms).Clone();
                                            tmpImg.SetRectangle(cX, cY, x, y);
                                            tmpImg.Normalize();

                                        }
                                        node = objectNodeList[anz].SelectSingleNode("SwallowValue");
                                        if (node != null)
                                            tmpImg.SwallowValue = Convert.ToInt32(node.InnerText);

                                        // FloydSteinberg selects that algorithm. Any other present
                                        // value selects MakeMonochrome. A missing element keeps
                                        // the MyImage default.
                                        node = objectNodeList[anz].SelectSingleNode("ImageAlgo");
                                        if (node != null)
                                            if (node.InnerText == "FloydSteinberg")
                                            tmpImg.Algorithm = Classes.ImageAlgorithms.ImageConvertFactory.ImageAlgorithms.FloydSteinberg;
                                        else
                                                tmpImg.Algorithm = Classes.ImageAlgorithms.ImageConvertFactory.ImageAlgorithms.MakeMonochrome;

                                        node = objectNodeList[anz].SelectSingleNode("FlippedVertikal");
                                        if (node != null)
                                            tmpImg.FlippedVertikal = Convert.ToBoolean(node.InnerText);

                                        node = objectNodeList[anz].SelectSingleNode("FlippedHorizontal");
                                        if (node != null)
                                            tmpImg.FlippedHorizontal = Convert.ToBoolean(node.InnerText);

                                        // Unknown ResizeMode names keep the default mode.
                                        node = objectNodeList[anz].SelectSingleNode("ResizeMode");
                                        if (node != null)
                                            switch (node.InnerText) {
                                                case "KeepAspectRatio":
                                                    tmpImg.ResizeMode = MyImage.GraphicResizeMode.KeepAspectRatio;
                                                    break;
                                                case "Individual":
                                                    tmpImg.ResizeMode = MyImage.GraphicResizeMode.Individual;
                                                    break;
                                                case "Fixed":
                                                    tmpImg.ResizeMode = MyImage.GraphicResizeMode.Fixed;
                                                    break;
                                            }

                                        node = objectNodeList[anz].SelectSingleNode("IsPDF");
                                        if (node != null)
                                            tmpImg.IsPDFImage = Convert.ToBoolean(node.InnerText);

                                        node = objectNodeList[anz].SelectSingleNode("HasVariableData");
                                        if (node != null)
                                            tmpImg.HasVariableData = Convert.ToBoolean(node.InnerText);

                                        node = objectNodeList[anz].SelectSingleNode("DataSourceName");
                                        if (node != null)
                                            tmpImg.DataSourceName = node.InnerText;

                                        // This binding rule is shared by images, texts and
                                        // barcodes. Only objects with a non-empty DataSourceName
                                        // and HasVariableData look the source up by name. A found
                                        // source is attached by reference, and a missing one makes
                                        // the object drop its data source link.
                                        if (tmpImg.DataSourceName != "" && tmpImg.HasVariableData) {
                                            Classes.DataSourceObjects.DataSourceObject odso = null;
                                            odso = DataSourceObjList.GetObjByName(tmpImg.DataSourceName);
                                            if (odso != null) {
                                                tmpImg.SetDsRefObj(ref odso);
                                            } else {
                                                tmpImg.DeleteDataSource();
                                            }
                                        }

                                        obj = tmpImg;
                                        obj.IsInitializing = false;
                                        obj.Normalize();
                                    } catch (Exception ex) {
                                        Logger.Log(ex, "", this);
                                        obj = null;
                                    }
                                    break;
                                case "Text":
                                    // Text-specific locals are reset for each text object.
                                    // fontName and Text are shared with the other cases, so a text
                                    // without a Text element reuses the previous object's text.
                                    isAutoCr = false;
                                    var AutoCr_Cnt = 0;
                                    fontName = "";
                                    var internalFont = "";
                                    var fAlign = "";
                                    var fontStyleName = "";
                                    var fStyle = FontStyle.Regular;


                                    node = objectNodeList[anz].SelectSingleNode("Text");
                                    if (node != null)
                                        Text = node.InnerText;

                                    // A missing FontName falls back to the configured default font
                                    // name.
                                    node = objectNodeList[anz].SelectSingleNode("FontName");
                                    if (node != null)
                                        fontName = node.InnerText;
                                    else
                                        fontName = Classes.Config.MyConfig.GetInstance().DefaultFontName; // load a default font name

                                    // FontSize falls back to the configured default, formatted
                                    // with two digits. convertedFontsize rounds fontsize+0.5 with
                                    // Math.Round's default to-even rule, so a stored 10.3 becomes
                                    // 11, a default 9 becomes 10 and a default 8 stays 8. A stored
                                    // whole number such as 10 is kept unchanged.
                                    node = objectNodeList[anz].SelectSingleNode("FontSize");
                                    fontsize = Single.Parse(node != null ? node.InnerText : Classes.Config.MyConfig.GetInstance().DefaultFontSize.ToString("00"));
                                    var convertedFontsize = (float) Math.Round(fontsize + .5);
                                    if (node != null)
                                        if ((int) fontsize == fontsize)
                                            convertedFontsize = fontsize;

                                    node = objectNodeList[anz].SelectSingleNode("FontStyle");
                                    if (node != null)
                                        fontStyleName = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("FontAlignment");
                                    if (node != null)
                                        fAlign = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("AutoCR");
                                    if (node != null)
                                        isAutoCr = bool.Parse(node.InnerText);

                                    node = objectNodeList[anz].SelectSingleNode("AutoCr_Cnt");
                                    if (node != null)
                                        AutoCr_Cnt = int.Parse(node.InnerText);

                                    var isInternal = false;
                                    node = objectNodeList[anz].SelectSingleNode("IsInternal");
                                    if (node != null)
                                        isInternal = bool.Parse(node.InnerText);

                                    // Only one exact style name is recognised after trimming.
                                    // Combined names such as "Bold, Italic" match no case and
                                    // leave the style Regular.
                                    if (!String.IsNullOrEmpty(fontStyleName))
                                        switch (fontStyleName.Trim()) {
                                            case "Regular":
                                                fStyle |= FontStyle.Regular;
                                                break;
                                            case "Italic":
                                                fStyle |= FontStyle.Italic;
                                                break;
                                            case "Bold":
                                                fStyle |= FontStyle.Bold;
                                                break;
                                            case "Underline":
                                                fStyle |= FontStyle.Underline;
                                                break;
                                        }


                                    PrinterDriverDLL.Encoders.InternalFont internalFontObjLoc = null;
                                    // newFontLoc starts as Arial at the default size. If the
                                    // conversion call fails, a usable font is still left, and the
                                    // exception is logged.
                                    var newFontLoc = new System.Drawing.Font("Arial", Classes.Config.MyConfig.GetInstance().DefaultFontSize, fStyle);
                                    try {
                                        // Convert receives the chosen printer conversion and the
                                        // driver, which may be null when no printer was found, and
                                        // returns the font to use for display.
                                        newFontLoc = Classes.PrinterDrivers.PrinterConversion.Convert(conversion,
                                            Driver, // Driver is set if printer has been found...
                                            new System.Drawing.Font(fontName, convertedFontsize, fStyle));

                                    } catch (Exception ex) {
                                        Logger.Log(ex, "", this);
                                    }

                                    // When the converted font's name differs from the stored one
                                    // and a driver exists, the driver's internal font is used
                                    // instead. It is looked up by the driver-converted name and
                                    // the rounded size, and its DrawingFont becomes the display
                                    // font.
                                    if (newFontLoc.Name != fontName && Driver != null) { // font substitution by a printer font, else the font stays as it is
                                        internalFontObjLoc = Driver.GetInternalFontByName(Driver.ConvertFontName(fontName), convertedFontsize);
                                        newFontLoc = internalFontObjLoc.DrawingFont;
                                    }

                                    // The inner text box gets the rounded size. IsGraphic is the
                                    // inverse of IsInternal, so a text without an IsInternal
                                    // element becomes a graphic text.
                                    var tmpText2 = new Classes.LabelObjects.MyText(newFontLoc, Text, new System.Drawing.RectangleF(cX, cY, x, y), false);
                                    tmpText2.InnerTextBox.FontSize = convertedFontsize;

                                    tmpText2.IsGraphic = !isInternal;
                                    if (internalFontObjLoc != null)
                                            // Set Driver internal font if available
                                        tmpText2.InterFont = internalFontObjLoc;
                                    tmpText2.Text = Text;

                                    tmpText2.AutoCr = isAutoCr;
                                    tmpText2.AutoCr_Cnt = AutoCr_Cnt;

                                    node = objectNodeList[anz].SelectSingleNode("LineDistance");
                                    if (node != null)
                                        tmpText2.LineDistance = Single.Parse(node.InnerText);

                                    // For non-graphic texts, InternalFont holds a font name and a
                                    // size separated by a semicolon. A value whose second part is
                                    // 12 gives a 12-point converted display font and, when a
                                    // driver exists, an internal printer font named by the first
                                    // part. A value without a semicolon throws to the outer catch.
                                    if (!tmpText2.IsGraphic) {
                                        node = objectNodeList[anz].SelectSingleNode("InternalFont");
                                        if (node != null) {
                                            internalFont = node.InnerText;
                                            var allnodes = internalFont.Split(";".ToCharArray());
                                            var newFont = Classes.PrinterDrivers.PrinterConversion.Convert(conversion,
                                                Driver,
                                                new System.Drawing.Font(fontName, Convert.ToSingle(allnodes[1]), fStyle));
                                            tmpText2.InnerTextBox.Font = newFont;
                                            if (Driver != null) {
                                                var tmplInternalFont = Classes.PrinterDrivers.PrinterConversion.Convert(conversion, Driver,
                                                    allnodes[0], Convert.ToSingle(allnodes[1]));
                                                tmpText2.InterFont = tmplInternalFont;
                                            }
                                        }
                                    }
                                    node = objectNodeList[anz].SelectSingleNode("HasVariableData");
                                    if (node != null)
                                        tmpText2.HasVariableData = Convert.ToBoolean(node.InnerText);

                                    node = objectNodeList[anz].SelectSingleNode("DataSourceName");
                                    if (node != null)
                                        tmpText2.DataSourceName = node.InnerText;

                                    tmpText2.InnerTextBox.Text = Text;

                                    // A bound text shows the data source's current value instead
                                    // of the stored text, both on the object and in its inner text
                                    // box.
                                    if (tmpText2.DataSourceName != "" && tmpText2.HasVariableData) {
                                        Classes.DataSourceObjects.DataSourceObject odso = null;
                                        odso = DataSourceObjList.GetObjByName(tmpText2.DataSourceName);
                                        if (odso != null) {
                                            tmpText2.SetDsRefObj(ref odso);
                                            tmpText2.Text = odso.GetValue();
                                            tmpText2.InnerTextBox.Text = tmpText2.Text;
                                        } else {
                                            tmpText2.DeleteDataSource();
                                        }
                                    }

                                    node = objectNodeList[anz].SelectSingleNode("SourceBarcode");
                                    if (node != null)
                                        tmpText2.SourceBarcodeName = node.InnerText;

                                    // Kerning is 100 while WidthPercent is assigned. It is set to
                                    // 0 right after, so a text without a Kerning element ends with
                                    // kerning 0.
                                    tmpText2.Kerning = 100;

                                    node = objectNodeList[anz].SelectSingleNode("WidthPercent");
                                    if (node != null)
                                        tmpText2.WidthPercent = int.Parse(node.InnerText);

                                    tmpText2.Kerning = 0;

                                    node = objectNodeList[anz].SelectSingleNode("Kerning");
                                    if (node != null)
                                        tmpText2.Kerning = int.Parse(node.InnerText);

                                    // SetObject and Refresh run once all text content and font
                                    // settings are in place, and the inner text box is then
                                    // hidden.
                                    tmpText2.SetObject();
                                    tmpText2.InnerTextBox.Refresh();
                                    tmpText2.InnerTextBox.Visible = false;

                                    // Alignment is applied last. An empty value or one other than
                                    // Left, Center or Right keeps the default alignment.
                                    if (!String.IsNullOrEmpty(fAlign))
                                        switch (fAlign) {
                                            case "Left":
                                                tmpText2.Alignment = HorizontalAlignment.Left;
                                                break;
                                            case "Center":
                                                tmpText2.Alignment = HorizontalAlignment.Center;
                                                break;
                                            case "Right":
                                                tmpText2.Alignment = HorizontalAlignment.Right;
                                                break;
                                        }
                                    obj = tmpText2;
                                    break;
                                case "Barcode":
                                    // Errors in the barcode case are logged without resetting obj.
                                    // A failure before tmpBC is stored in obj near the end of this
                                    // case drops the barcode from the load.
                                    try {
                                        var tmpBC = new Classes.LabelObjects.MyBarcode();

                                        // BarcodeSubType holds a .NET type name. If that name
                                        // resolves to MyBarcode or a subclass, the type is
                                        // instantiated; otherwise the plain MyBarcode remains. A
                                        // missing element throws inside the inner try and is
                                        // ignored.
                                        node = objectNodeList[anz].SelectSingleNode("BarcodeSubType");
                                        try {
                                            var barcodeType = Type.GetType(node.InnerText);
                                            if (barcodeType != null && typeof(MyBarcode).IsAssignableFrom(barcodeType))
                                                tmpBC = (MyBarcode) Activator.CreateInstance(barcodeType);
                                        } catch (Exception) { }

                                        // IsGraphic is mandatory here: without it, the exception
                                        // reaches the case's catch and the barcode is skipped. A
                                        // subtype that IsSupportedBarcode rejects for this
                                        // document is always drawn as graphic.
                                        tmpBC.IsGraphic = Convert.ToBoolean(objectNodeList[anz].SelectSingleNode("IsGraphic").InnerText);

                                        tmpBC.IsGraphic = tmpBC.IsGraphic || !Dialoge.ObjektEigenschaften.BarcodeEigenschaften.IsSupportedBarcode(this, tmpBC.BarcodeSubType);

                                        if (objectNodeList[anz].SelectSingleNode("LineWidth") != null)
                                            tmpBC.LineWidth = Convert.ToInt32(objectNodeList[anz].SelectSingleNode("LineWidth").InnerText);


                                        if (objectNodeList[anz].SelectSingleNode("Relation") != null)
                                            tmpBC.Relation = Single.Parse(objectNodeList[anz].SelectSingleNode("Relation").InnerText);


                                        if (objectNodeList[anz].SelectSingleNode("EncodingType") != null)
                                            tmpBC.EncodingType = Int32.Parse(objectNodeList[anz].SelectSingleNode("EncodingType").InnerText);

                                        if (objectNodeList[anz].SelectSingleNode("TextAlignment") != null)
                                            tmpBC.ReadableAlignment = (MyBarcode.HumanReadableAlignment) Int32.Parse(objectNodeList[anz].SelectSingleNode("TextAlignment").InnerText);

                                        if (objectNodeList[anz].SelectSingleNode("TextPosition") != null)
                                            tmpBC.ReadablePosition = (MyBarcode.HumanReadablePositions) Int32.Parse(objectNodeList[anz].SelectSingleNode("TextPosition").InnerText);


                                        if (objectNodeList[anz].SelectSingleNode("AutoFont") != null)
                                            tmpBC.AutoFontSize = Convert.ToBoolean(objectNodeList[anz].SelectSingleNode("AutoFont").InnerText);


                                        if (objectNodeList[anz].SelectSingleNode("Value") != null) {

                                            tmpBC.Value = objectNodeList[anz].SelectSingleNode("Value").InnerText;


                                        }

                                        // Value2D is reset to empty before reading, so a barcode
                                        // without the element never keeps an earlier 2D value.
                                        tmpBC.Value2D = "";
                                        if (objectNodeList[anz].SelectSingleNode("Value2D") != null) {
                                            tmpBC.Value2D = objectNodeList[anz].SelectSingleNode("Value2D").InnerText;
                                        }

                                        if (objectNodeList[anz].SelectSingleNode("HasChecksum") != null)
                                            tmpBC.HasCheckSum = Convert.ToBoolean(objectNodeList[anz].SelectSingleNode("HasChecksum").InnerText);

                                        if (objectNodeList[anz].SelectSingleNode("AutoFont") != null)
                                            tmpBC.AutoFontSize = Convert.ToBoolean(objectNodeList[anz].SelectSingleNode("AutoFont").InnerText);

                                        if (objectNodeList[anz].SelectSingleNode("ZintBarcodeType") != null)
                                            tmpBC.ZintBarcodeType = Convert.ToInt32(objectNodeList[anz].SelectSingleNode("ZintBarcodeType").InnerText);

                                        // Subtype settings follow. DataMatrix only overrides
                                        // ModSize, Rows and Cols when they are present. Databar,
                                        // PDF417, QR and Hanxin first assign defaults and then
                                        // overwrite them from their elements if they exist.
                                        if (tmpBC is Classes.LabelObjects.Barcodes.BC_DataMatrix) {
                                            if (objectNodeList[anz].SelectSingleNode("ModSize") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_DataMatrix) tmpBC).ModSize = Int32.Parse(objectNodeList[anz].SelectSingleNode("ModSize").InnerText);

                                            if (objectNodeList[anz].SelectSingleNode("Rows") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_DataMatrix) tmpBC).Rows = Int32.Parse(objectNodeList[anz].SelectSingleNode("Rows").InnerText);

                                            if (objectNodeList[anz].SelectSingleNode("Cols") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_DataMatrix) tmpBC).Cols = Int32.Parse(objectNodeList[anz].SelectSingleNode("Cols").InnerText);
                                        }


                                        // Databar defaults are SegmentsPerRow 0 and Quietzones 10.
                                        if (tmpBC is Classes.LabelObjects.Barcodes.BC_Databar) {
                                            ((Classes.LabelObjects.Barcodes.BC_Databar) tmpBC).SegmentsPerRow = 0;
                                            var segmentsPerRowNode = objectNodeList[anz].SelectSingleNode("SegmentsPerRow");
                                            if (segmentsPerRowNode != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Databar) tmpBC).SegmentsPerRow = Int32.Parse(segmentsPerRowNode.InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_Databar) tmpBC).Quietzones = 10;
                                            var quietzonesNode = objectNodeList[anz].SelectSingleNode("Quietzones");
                                            if (quietzonesNode != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Databar) tmpBC).Quietzones = Int32.Parse(quietzonesNode.InnerText);
                                        }

                                        // PDF417 defaults to SegmentsPerRow 0 and Ecc 0. A
                                        // non-numeric Ecc is logged and leaves 0.
                                        if (tmpBC is Classes.LabelObjects.Barcodes.BC_PDF417) {
                                            ((Classes.LabelObjects.Barcodes.BC_PDF417) tmpBC).SegmentsPerRow = 0;
                                            var segmentsPerRowNode = objectNodeList[anz].SelectSingleNode("SegmentsPerRow");
                                            if (segmentsPerRowNode != null)
                                                ((Classes.LabelObjects.Barcodes.BC_PDF417) tmpBC).SegmentsPerRow = Int32.Parse(segmentsPerRowNode.InnerText);


                                            ((Classes.LabelObjects.Barcodes.BC_PDF417) tmpBC).Ecc = 0;

                                            try {
                                                if (objectNodeList[anz].SelectSingleNode("Ecc") != null)
                                                    ((Classes.LabelObjects.Barcodes.BC_PDF417) tmpBC).Ecc = Convert.ToInt32(objectNodeList[anz].SelectSingleNode("Ecc").InnerText);

                                            } catch (Exception ex) {
                                                Logger.Log(ex, "", this);
                                            }
                                        }

                                        // QR defaults are MicroQR false, ModSize 0, Rows and Cols
                                        // 1, code page 1252, error correction L and InputMode 0.
                                        // Encoding holds a code page number that GetEncoding turns
                                        // into an Encoding. An unknown number throws to the case's
                                        // catch and drops the barcode.
                                        if (tmpBC is Classes.LabelObjects.Barcodes.BC_QRCode) {
                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).MicroQR = false;
                                            if (objectNodeList[anz].SelectSingleNode("MicroQR") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).MicroQR = bool.Parse(objectNodeList[anz].SelectSingleNode("MicroQR").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).ModSize = 0;
                                            if (objectNodeList[anz].SelectSingleNode("ModSize") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).ModSize = Int32.Parse(objectNodeList[anz].SelectSingleNode("ModSize").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Rows = 1;
                                            if (objectNodeList[anz].SelectSingleNode("Rows") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Rows = Int32.Parse(objectNodeList[anz].SelectSingleNode("Rows").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Cols = 1;
                                            if (objectNodeList[anz].SelectSingleNode("Cols") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Cols = Int32.Parse(objectNodeList[anz].SelectSingleNode("Cols").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Encoding = System.Text.Encoding.GetEncoding(1252);
                                            if (objectNodeList[anz].SelectSingleNode("Encoding") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Encoding = System.Text.Encoding.GetEncoding(Convert.ToInt32(objectNodeList[anz].SelectSingleNode("Encoding").InnerText));

                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Ecc = "L";
                                            if (objectNodeList[anz].SelectSingleNode("Ecc") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).Ecc = objectNodeList[anz].SelectSingleNode("Ecc").InnerText;

                                            ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).InputMode = 0;
                                            if (objectNodeList[anz].SelectSingleNode("InputMode") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_QRCode) tmpBC).InputMode = Int32.Parse(objectNodeList[anz].SelectSingleNode("InputMode").InnerText);
                                        }

                                        // Hanxin uses the same defaults as QR, except that it has
                                        // no MicroQR flag.
                                        if (tmpBC is Classes.LabelObjects.Barcodes.BC_Hanxin) {
                                            ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).ModSize = 0;
                                            if (objectNodeList[anz].SelectSingleNode("ModSize") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).ModSize = Int32.Parse(objectNodeList[anz].SelectSingleNode("ModSize").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Rows = 1;
                                            if (objectNodeList[anz].SelectSingleNode("Rows") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Rows = Int32.Parse(objectNodeList[anz].SelectSingleNode("Rows").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Cols = 1;
                                            if (objectNodeList[anz].SelectSingleNode("Cols") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Cols = Int32.Parse(objectNodeList[anz].SelectSingleNode("Cols").InnerText);

                                            ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Encoding = System.Text.Encoding.GetEncoding(1252);
                                            if (objectNodeList[anz].SelectSingleNode("Encoding") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Encoding = System.Text.Encoding.GetEncoding(Convert.ToInt32(objectNodeList[anz].SelectSingleNode("Encoding").InnerText));

                                            ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Ecc = "L";
                                            if (objectNodeList[anz].SelectSingleNode("Ecc") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).Ecc = objectNodeList[anz].SelectSingleNode("Ecc").InnerText;

                                            ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).InputMode = 0;
                                            if (objectNodeList[anz].SelectSingleNode("InputMode") != null)
                                                ((Classes.LabelObjects.Barcodes.BC_Hanxin) tmpBC).InputMode = Int32.Parse(objectNodeList[anz].SelectSingleNode("InputMode").InnerText);
                                        }
                                        // A human-readable font is only read for graphic barcodes
                                        // that have both Font_Name and Font_Size. Other barcodes
                                        // keep their current font.
                                        if (tmpBC.IsGraphic)
                                            if (objectNodeList[anz].SelectSingleNode("Font_Name") != null && objectNodeList[anz].SelectSingleNode("Font_Size") != null)
                                            tmpBC.BarcodeFont = new System.Drawing.Font(objectNodeList[anz].SelectSingleNode("Font_Name").InnerText, Single.Parse(objectNodeList[anz].SelectSingleNode("Font_Size").InnerText), FontStyle.Regular);

                                        // CounterInfo needs every listed child element. One
                                        // missing child throws to the case's catch and drops the
                                        // barcode. Without a CounterInfo element, the property is
                                        // set to null.
                                        var cntNode = (XmlElement) objectNodeList[anz].SelectSingleNode("CounterInfo");
                                        if (cntNode != null) {
                                            tmpBC.CounterInfo = new Classes.LabelObjects.ExtInfo.CntExtInfo();
                                            tmpBC.CounterInfo.Suffix = cntNode.SelectSingleNode("Suffix").InnerText;
                                            tmpBC.CounterInfo.PadChar = cntNode.SelectSingleNode("PadChar").InnerText;
                                            tmpBC.CounterInfo.Prefix = cntNode.SelectSingleNode("Prefix").InnerText;
                                            tmpBC.CounterInfo.Prompt = cntNode.SelectSingleNode("Prompt").InnerText;
                                            tmpBC.CounterInfo.PromptUser = bool.Parse(cntNode.SelectSingleNode("PromptUser").InnerText);
                                            tmpBC.CounterInfo.StartValue = int.Parse(cntNode.SelectSingleNode("StartValue").InnerText);
                                            tmpBC.CounterInfo.MaxValue = int.Parse(cntNode.SelectSingleNode("MaxValue").InnerText);
                                            tmpBC.CounterInfo.InternalCnt = long.Parse(cntNode.SelectSingleNode("InternalCount").InnerText);
                                            tmpBC.CounterInfo.Step = int.Parse(cntNode.SelectSingleNode("Step").InnerText);
                                            tmpBC.CounterInfo.StepAt = int.Parse(cntNode.SelectSingleNode("StepAt").InnerText);
                                            tmpBC.CounterInfo.ValueAfterReset = int.Parse(
                                                cntNode.SelectSingleNode("ValueAfterReset").InnerText);
                                        } else {
                                            tmpBC.CounterInfo = null;
                                        }

                                        // VariableInfo follows the same all-or-nothing rule as
                                        // CounterInfo, and is null when absent.
                                        var varInfNode = (XmlElement) objectNodeList[anz].SelectSingleNode("VariableInfo");
                                        if (varInfNode != null)

                                            tmpBC.VariableInfo = new Classes.LabelObjects.ExtInfo.VarExtInfo() {
                                                MaxLength =
                                        int.Parse(varInfNode.SelectSingleNode("MaxLength").InnerText),
                                                PadChar = varInfNode.SelectSingleNode("PadChar").InnerText,
                                                Prefix = varInfNode.SelectSingleNode("Prefix").InnerText,
                                                Suffix = varInfNode.SelectSingleNode("Suffix").InnerText,
                                                Prompt = varInfNode.SelectSingleNode("Prompt").InnerText,
                                                PromptUser = bool.Parse(varInfNode.SelectSingleNode("PromptUser").InnerText),
                                                Value = varInfNode.SelectSingleNode("Value").InnerText,
                                            };
                                        else
                                            tmpBC.VariableInfo = null;


                                        node = objectNodeList[anz].SelectSingleNode("HasVariableData");
                                        if (node != null)
                                            tmpBC.HasVariableData = Convert.ToBoolean(node.InnerText);

                                        node = objectNodeList[anz].SelectSingleNode("DataSourceName");
                                        if (node != null)
                                            tmpBC.DataSourceName = node.InnerText;

                                        // A bound barcode takes the data source's Value. If
                                        // reading it throws, the stored value is kept and the
                                        // error is logged.
                                        if (tmpBC.DataSourceName != "" && tmpBC.HasVariableData) {
                                            Classes.DataSourceObjects.DataSourceObject odso = null;
                                            odso = DataSourceObjList.GetObjByName(tmpBC.DataSourceName);
                                            if (odso != null) {
                                                tmpBC.SetDsRefObj(ref odso);
                                                try {
                                                    tmpBC.Value = odso.Value;
                                                } catch (Exception ex) {
                                                    Logger.Log(ex, "", this);
                                                }
                                            } else {
                                                tmpBC.DeleteDataSource();
                                            }
                                        }

                                        obj = tmpBC;
                                        // The barcode's height is set from the scaled Height,
                                        // while its current X, Y and Width are kept. The common
                                        // block below sets position and size again.
                                        tmpBC.SetRectangle(tmpBC.X, tmpBC.Y, tmpBC.Width, y);
                                    } catch (Exception ex) {
                                        Logger.Log(ex, "", this);
                                    }
                                    break;
                                // A DateTime element produces two things. One is a DSDateTime data
                                // source added to DataSourceObjList. The other is a graphic MyText
                                // bound to it and added straight to MyGraphicObjList, bypassing
                                // the common block. Font and size fall back to the previous
                                // object's values when missing.
                                case "DateTime":
                                    var tmpDateTime = new Classes.DataSourceObjects.DSDateTime();
                                    node = objectNodeList[anz].SelectSingleNode("Name");
                                    if (node != null)
                                        tmpDateTime.Name = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("Font");
                                    if (node != null)
                                        fontName = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("FontSize");
                                    if (node != null)
                                        fontsize = Convert.ToSingle(node.InnerText);

                                    node = objectNodeList[anz].SelectSingleNode("HasSubstitutionRules");
                                    if (node != null)
                                        tmpDateTime.HasSubstitutionRules = Convert.ToBoolean(node.InnerText);

                                    node = objectNodeList[anz].SelectSingleNode("Value");
                                    if (node != null)
                                        tmpDateTime.Value = node.InnerText;

                                    var propertyIndex = 0;
                                    var CodePropList = new System.Collections.ArrayList();

                                    // Code properties are searched under an element named
                                    // CodePropertiesOf plus the data source name. Each entry is
                                    // split at colons, and its first two parts become a
                                    // DateProperty, so A:B gives (A, B). An entry without a colon
                                    // throws to the outer catch and aborts the load.
                                    var clNodes = xmlDoc.SelectNodes("//Format//DataSource//CodePropertiesOf" + tmpDateTime.Name + "//CodeProperty");

                                    while (propertyIndex < clNodes.Count) {
                                        var tmpArData = clNodes[propertyIndex].InnerText.Split(new char[] {':'});
                                        var codeProperty =
                                            new Classes.LabelObjects.Autocodes.DateProperty(tmpArData[0], tmpArData[1]);
                                        CodePropList.Add(codeProperty);
                                        propertyIndex++;
                                    }
                                    tmpDateTime.CodeProperties = CodePropList;

                                    // The display value is computed under the user's configured
                                    // culture. The parsing culture is then restored, so later
                                    // numbers in this loop parse as before. Without a driver,
                                    // DisplayValue is not set.
                                    System.Threading.Thread.CurrentThread.CurrentCulture = aDesign2.Classes.Config.MyConfig.GetCulture(aDesign2.Classes.Config.MyConfig.GetInstance().LanguageID);

                                    if (Driver != null)
                                        tmpDateTime.DisplayValue = Driver.DateEncoder.GetDateValue(tmpDateTime.Value, DriverInterface.DriverInterface.ConvertDateTimeSource(DataSourceObjList, tmpDateTime));

                                    System.Threading.Thread.CurrentThread.CurrentCulture = aDesign2.Classes.Config.MyConfig.GetCulture("de");

                                    DataSourceObjList.AddNewObject(tmpDateTime);

                                    // Unlike Counter and Variable, the date text's font is created
                                    // directly, without PrinterConversion. The text is named Text
                                    // plus the data source name, and it shows the data source's
                                    // GetValue result rather than the stored Text.
                                    var tDateFont = new System.Drawing.Font(fontName, fontsize, FontStyle.Regular);
                                    var tmpText = new Classes.LabelObjects.MyText(tDateFont, Text, new System.Drawing.RectangleF(cX, cY, x, y), false);
                                    tmpText.Name = "Text" + tmpDateTime.Name;
                                    tmpText.IsGraphic = true;
                                    tmpText.Text = tmpDateTime.GetValue();
                                    tmpText.HasVariableData = true;
                                    tmpText.DataSourceName = tmpDateTime.Name;
                                    tmpText.InnerTextBox.FontSize = fontsize;
                                    if (tmpText.DataSourceName != "" && tmpText.HasVariableData) {
                                        Classes.DataSourceObjects.DataSourceObject odso =
                                            DataSourceObjList.GetObjByName(tmpText.DataSourceName);
                                        if (odso != null) {
                                            tmpText.SetDsRefObj(ref odso);
                                        } else {
                                            tmpText.DeleteDataSource();
                                        }
                                    }

                                    // This text never passes through the common block. It keeps
                                    // the scaled rectangle given to its constructor, and no stored
                                    // Angle, Name, GUID, colours or pen settings are applied to
                                    // it.
                                    tmpText.SetObject();
                                    tmpText.Normalize();

                                    tmpText.InnerTextBox.Visible = false;
                                    MyGraphicObjList.AddNewObject(tmpText);
                                    break;
                                // Counter mirrors DateTime: it creates a DSCounter data source
                                // plus a bound graphic text, but its font goes through
                                // PrinterConversion. Counter fields are kept as strings, except
                                // UsePadChar and TriggerUsage.
                                case "Counter":
                                    node = objectNodeList[anz].SelectSingleNode("Font");
                                    if (node != null)
                                        fontName = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("FontSize");
                                    if (node != null)
                                        fontsize = Convert.ToSingle(node.InnerText);

                                    var tmpCounter = new Classes.DataSourceObjects.DSCounter();
                                    node = objectNodeList[anz].SelectSingleNode("Name");
                                    if (node != null)
                                        tmpCounter.Name = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("StartValue");
                                    if (node != null)
                                        tmpCounter.StartValue = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("StopValue");
                                    if (node != null)
                                        tmpCounter.StopValue = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Base");
                                    if (node != null)
                                        tmpCounter.Base = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("StepValue");
                                    if (node != null)
                                        tmpCounter.StepValue = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Prefix");
                                    if (node != null)
                                        tmpCounter.Prefix = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Suffix");
                                    if (node != null)
                                        tmpCounter.Suffix = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("PadChar");
                                    if (node != null)
                                        tmpCounter.PadChar = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("UsePadChar");
                                    if (node != null)
                                        tmpCounter.UsePadChar = Convert.ToBoolean(node.InnerText);
                                    node = objectNodeList[anz].SelectSingleNode("Duration");
                                    if (node != null)
                                        tmpCounter.Duration = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Value");
                                    if (node != null)
                                        tmpCounter.Value = node.InnerText;
                                    // A missing or non-numeric TriggerUsage is logged and the
                                    // counter keeps its default. A missing element raises a
                                    // NullReferenceException, which this catch also handles.
                                    node = objectNodeList[anz].SelectSingleNode("TriggerUsage");
                                    try {
                                        tmpCounter.TriggerUsage = int.Parse(node.InnerText);
                                    } catch (Exception ex) {
                                        Logger.Log(ex, "", this);
                                    }

                                    DataSourceObjList.AddNewObject(tmpCounter);

                                    var tDateCntFont = Classes.PrinterDrivers.PrinterConversion.Convert(conversion, Driver,
                                        new System.Drawing.Font(fontName, fontsize, FontStyle.Regular));
                                    var tmpTextCnt = new Classes.LabelObjects.MyText(tDateCntFont, Text, new System.Drawing.RectangleF(cX, cY, x, y), false);
                                    tmpTextCnt.Name = "Text" + tmpCounter.Name;
                                    tmpTextCnt.IsGraphic = true;
                                    tmpTextCnt.Text = tmpCounter.GetValue();
                                    tmpTextCnt.HasVariableData = true;
                                    tmpTextCnt.DataSourceName = tmpCounter.Name;
                                    tmpTextCnt.InnerTextBox.FontSize = fontsize;
                                    if (tmpTextCnt.DataSourceName != "" && tmpTextCnt.HasVariableData) {
                                        Classes.DataSourceObjects.DataSourceObject odso =
                                            DataSourceObjList.GetObjByName(tmpTextCnt.DataSourceName);
                                        if (odso != null) {
                                            tmpTextCnt.SetDsRefObj(ref odso);
                                        } else {
                                            tmpTextCnt.DeleteDataSource();
                                        }
                                    }

                                    tmpTextCnt.SetObject();
                                    tmpTextCnt.Normalize();
                                    tmpTextCnt.InnerTextBox.Visible = false;
                                    MyGraphicObjList.AddNewObject(tmpTextCnt);

                                    break;
                                // Variable follows the Counter pattern with a DSVariable. MaxLen
                                // and MinLen must be whole numbers and UseMaxLen and UseMinLen
                                // booleans. Each missing element keeps the data source default.
                                case "Variable":

                                    node = objectNodeList[anz].SelectSingleNode("Font");
                                    if (node != null)
                                        fontName = node.InnerText;

                                    node = objectNodeList[anz].SelectSingleNode("FontSize");
                                    if (node != null)
                                        fontsize = Convert.ToSingle(node.InnerText);

                                    var tmpVariable = new Classes.DataSourceObjects.DSVariable();
                                    node = objectNodeList[anz].SelectSingleNode("Name");
                                    if (node != null)
                                        tmpVariable.Name = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Prefix");
                                    if (node != null)
                                        tmpVariable.Prefix = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Suffix");
                                    if (node != null)
                                        tmpVariable.Suffix = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("PadChar");
                                    if (node != null)
                                        tmpVariable.PadChar = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("UsePadChar");
                                    if (node != null)
                                        tmpVariable.UsePadChar = Convert.ToBoolean(node.InnerText);
                                    node = objectNodeList[anz].SelectSingleNode("Value");
                                    if (node != null)
                                        tmpVariable.Value = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("Prompt");
                                    if (node != null)
                                        tmpVariable.Prompt = node.InnerText;
                                    node = objectNodeList[anz].SelectSingleNode("MaxLen");
                                    if (node != null)
                                        tmpVariable.MaxLen = Convert.ToInt32(node.InnerText);
                                    node = objectNodeList[anz].SelectSingleNode("MinLen");
                                    if (node != null)
                                        tmpVariable.MinLen = Convert.ToInt32(node.InnerText);
                                    node = objectNodeList[anz].SelectSingleNode("UseMaxLen");
                                    if (node != null)
                                        tmpVariable.UseMaxLen = Convert.ToBoolean(node.InnerText);
                                    node = objectNodeList[anz].SelectSingleNode("UseMinLen");
                                    if (node != null)
                                        tmpVariable.UseMinLen = Convert.ToBoolean(node.InnerText);

                                    DataSourceObjList.AddNewObject(tmpVariable);

                                    var tVariableFont = Classes.PrinterDrivers.PrinterConversion.Convert(conversion, Driver,
                                        new System.Drawing.Font(fontName, fontsize, FontStyle.Regular));

                                    var tmpTextVar = new Classes.LabelObjects.MyText(tVariableFont, Text, new System.Drawing.RectangleF(cX, cY, x, y), false)
                                    {
                                        Name = "Text" + tmpVariable.Name,
                                        IsGraphic = true,
                                        Text = tmpVariable.GetValue(),
                                        HasVariableData = true,
                                        DataSourceName = tmpVariable.Name
                                    };
                                    tmpTextVar.InnerTextBox.FontSize = fontsize;
                                    if (tmpTextVar.DataSourceName != "" && tmpTextVar.HasVariableData) {
                                        Classes.DataSourceObjects.DataSourceObject odso =
                                            DataSourceObjList.GetObjByName(tmpTextVar.DataSourceName);
                                        if (odso != null) {
                                            tmpTextVar.SetDsRefObj(ref odso);
                                        } else {
                                            tmpTextVar.DeleteDataSource();
                                        }
                                    }

                                    tmpTextVar.SetObject();
                                    tmpTextVar.Normalize();
                                    tmpTextVar.InnerTextBox.Visible = false;
                                    MyGraphicObjList.AddNewObject(tmpTextVar);
                                    break;
                                // Line points are stored as two numbers joined by a comma, split
                                // at the comma and parsed separately, so 12,40 becomes (12, 40).
                                // Only the first two parts are used. Points are not multiplied by
                                // correctedFactor, unlike the object's X, Y, Width and Height set
                                // in the common block.
                                case "Linie":
                                    var tmpLinie = new Classes.LabelObjects.MyLinie();

                                    node = objectNodeList[anz].SelectSingleNode("StartPoint");
                                    if (node != null) {
                                        strXY = node.InnerText.Split(new[] {Convert.ToChar(",")});
                                        tmpLinie.StartPoint = new System.Drawing.PointF(Convert.ToSingle(strXY[0]), Convert.ToSingle(strXY[1]));
                                    }
                                    node = objectNodeList[anz].SelectSingleNode("EndPoint");
                                    if (node != null) {
                                        strXY = node.InnerText.Split(new[] {Convert.ToChar(",")});
                                        tmpLinie.EndPoint = new System.Drawing.PointF(Convert.ToSingle(strXY[0]), Convert.ToSingle(strXY[1]));
                                    }

                                    obj = tmpLinie;
                                    break;
                                // The oblique line reads its start and end points in the same way
                                // as the straight line.
                                case "LinieOblique":
                                    var tmpLinieOblique = new Classes.LabelObjects.MyLinieOblique();

                                    node = objectNodeList[anz].SelectSingleNode("StartPoint");
                                    if (node != null) {
                                        strXY = node.InnerText.Split(new[] {Convert.ToChar(",")});
                                        tmpLinieOblique.StartPoint = new System.Drawing.PointF(Convert.ToSingle(strXY[0]), Convert.ToSingle(strXY[1]));
                                    }
                                    node = objectNodeList[anz].SelectSingleNode("EndPoint");
                                    if (node != null) {
                                        strXY = node.InnerText.Split(new[] { Convert.ToChar(",") });
                                        tmpLinieOblique.EndPoint = new System.Drawing.PointF(Convert.ToSingle(strXY[0]), Convert.ToSingle(strXY[1]));
                                    }

                                    obj = tmpLinieOblique;
                                    break;
                                // Pencil points are searched across the whole document under an
                                // element named PointsOf plus the object's Name, so Name is read
                                // first. Each Point is parsed like a line point and added in
                                // document order.
                                case "Pencil":
                                    var tmpPencil = new Classes.LabelObjects.MyPencil();
                                    obj = tmpPencil;
                                    node = objectNodeList[anz].SelectSingleNode("Name");
                                    if (node != null)
                                        obj.Name = node.InnerText;

                                    var sP = 0;
                                    var point = new System.Drawing.PointF(0, 0);
                                    var ptNodes = xmlDoc.SelectNodes("//Format//Object//PointsOf" + obj.Name + "//Point");

                                    while (sP < ptNodes.Count) {
                                        strXY = ptNodes[sP].InnerText.Split(new[] {Convert.ToChar(",")});
                                        point.X = Convert.ToSingle(strXY[0]);
                                        point.Y = Convert.ToSingle(strXY[1]);
                                        tmpPencil.AddPoint(point);
                                        sP++;
                                    }
                                    break;
                                // Shape objects are created from the scaled rectangle, and the
                                // common block below sets the same geometry again. Polygon gets no
                                // points here.
                                case "Rectangle":
                                    var tmpRect = new Classes.LabelObjects.MyRectangle(cX, cY, x, y);
                                    obj = tmpRect;
                                    break;
                                case "Invert":
                                    var tmpRec = new Classes.LabelObjects.MyInvert(cX, cY, x, y);
                                    obj = tmpRec;
                                    break;
                                case "RoundRectangle":
                                    var tmpRoundRect = new Classes.LabelObjects.MyRoundRectangle(
                                        new System.Drawing.RectangleF(cX, cY, x, y));
                                    obj = tmpRoundRect;
                                    break;
                                case "CircleElipse":
                                    var tmpCircleElipse = new Classes.LabelObjects.MyCircleElipse(new System.Drawing.RectangleF(cX, cY, x, y));
                                    obj = tmpCircleElipse;
                                    break;
                                case "Polygon":

                                    var tmpPolygon = new Classes.LabelObjects.MyPolygon();
                                    obj = tmpPolygon;
                                    break;
                            }
                        }

                        // These common properties are applied to objects assigned to obj, after
                        // the type-specific setup. The geometry overwrites what the constructors
                        // received. The loop's IsGraphic is only applied to types other than
                        // MyBarcode and MyText, which set it themselves.
                        if (obj != null) {
                            node = objectNodeList[anz].SelectSingleNode("Name");
                            if (node != null)
                                obj.Name = node.InnerText;

                            obj.Angle = cAngle;
                            obj.Width = x;
                            obj.Height = y;
                            obj.X = cX;
                            obj.Y = cY;
                            obj.X_Manual = rmX;
                            obj.Y_Manual = rmY;
                            if (!(obj is MyBarcode || obj is MyText)) // barcodes and texts took theirs above
                                obj.IsGraphic = isGraphic;
                            obj.ObjectGuid = graphGuid;
                            obj.Normalize();

                            node = objectNodeList[anz].SelectSingleNode("PenWidth");
                            // PenWidth is multiplied by the zoom factor alone, not by
                            // correctedFactor. Dots are replaced by commas before parsing, which
                            // matches a culture with a comma decimal separator. A stored 1.5 at
                            // zoom 2 gives 3.
                            if (node != null)
                                obj.PenWidth = float.Parse(node.InnerText.Replace('.', ',')) * _zoomFactor;
                            node = objectNodeList[anz].SelectSingleNode("HasBorder");
                            if (node != null)
                                obj.HasBorder = Convert.ToBoolean(node.InnerText);

                            // Colours are stored as signed ARGB integers, so -16777216 is opaque
                            // black.
                            node = objectNodeList[anz].SelectSingleNode("BorderColor");
                            if (node != null)
                                obj.BorderColor = System.Drawing.Color.FromArgb(Convert.ToInt32(node.InnerText));
                            node = objectNodeList[anz].SelectSingleNode("IsFilled");
                            if (node != null)
                                obj.IsFilled = Boolean.Parse(node.InnerText);
                            node = objectNodeList[anz].SelectSingleNode("FillColor");
                            if (node != null)
                                obj.FillColor = System.Drawing.Color.FromArgb(Convert.ToInt32(node.InnerText));

                            node = objectNodeList[anz].SelectSingleNode("IsLocked");
                            if (node != null)
                                obj.IsLocked = bool.Parse(node.InnerText);

                            node = objectNodeList[anz].SelectSingleNode("IsGhost");
                            if (node != null)
                                obj.IsGhost = bool.Parse(node.InnerText);

                            // A malformed IsInverted value is only logged. The other malformed
                            // booleans in this block throw to the outer catch.
                            node = objectNodeList[anz].SelectSingleNode("IsInverted");
                            if (node != null)
                                try {
                                obj.IsInverted = bool.Parse(node.InnerText);
                            } catch (Exception ex) {
                                Logger.Log(ex, "", this);
                            }


                            // IsGraphic is read again for objects that are neither text nor
                            // barcode. The raw element therefore wins over the AlwaysSendAsGraphic
                            // combination applied above.
                            node = objectNodeList[anz].SelectSingleNode("IsGraphic");
                            if (node != null && !(obj is MyBarcode || obj is MyText))
                                obj.IsGraphic = bool.Parse(node.InnerText);

                            // PrintHead is reset to 0 first, so an object without the element
                            // never keeps a value from elsewhere.
                            obj.PrintHead = 0;
                            node = objectNodeList[anz].SelectSingleNode("PrintHead");
                            if (node != null)
                                obj.PrintHead = int.Parse(node.InnerText);

                            // The paint pen is built after BorderColor and PenWidth have their
                            // stored values. Unknown dash style names fall back to Solid.
                            obj.PaintPen = new System.Drawing.Pen(obj.BorderColor, obj.PenWidth);
                            node = objectNodeList[anz].SelectSingleNode("PenDashStyle");
                            if (node != null)
                            switch (node.InnerText) {
                                case "Solid":
                                    obj.PaintPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                                    break;
                                case "Dash":
                                    obj.PaintPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                                    break;
                                case "Dot":
                                    obj.PaintPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                                    break;
                                case "DashDot":
                                    obj.PaintPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                                    break;
                                case "DashDotDot":
                                    obj.PaintPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                                    break;
                                default:
                                    obj.PaintPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                                    break;
                            }


                            // Initialization ends before the last Normalize. Barcodes then render
                            // their image with every property in place, and only after that is the
                            // object added to the list.
                            obj.IsInitializing = false;
                            obj.Normalize();
                            if (objectTypeNode.InnerText == "Barcode")
                                ((MyBarcode) obj).RefreshBarcodeImage();

                            MyGraphicObjList.AddNewObject(obj);

                        }
                        // obj is cleared so the next element starts without a leftover object.
                        // Without this, types that never assign obj, and failed cases, would
                        // re-add the previous one.
                        obj = null;
                    }
                    // DocumentPath receives the argument as given, which for an XML string load is
                    // the XML text itself.
                    DocumentPath = filepathOrXML;
                }

                #region Database

                // The Database section is optional. A File element creates an OLEDBManager for
                // that path and a DataManager around it. DbType can then replace DbManager with an
                // SqlDBManager, ODBCManager or new OLEDBManager; any other value keeps the current
                // one. DbType's text is also stored as KeyVariable until a KeyVariable element
                // overwrites it.
                string dbFilePath = "", selectedTable = "";
                var databaseNode = xmlDoc.SelectSingleNode("//Database//File");
                if (databaseNode != null) {
                    dbFilePath = databaseNode.InnerText;

                    var dbtableNode = xmlDoc.SelectSingleNode("//Database//Table");
                    if (dbtableNode != null)
                        selectedTable = dbtableNode.InnerText;

                    var db = new Classes.Database.OLEDBManager(dbFilePath);
                    db.SelectedTable = selectedTable;

                    DatabaseManager = new Classes.Database.DataManager(this, db, dbFilePath);


                    var databaseSqlNode = xmlDoc.SelectSingleNode("//Database//DbType");
                    if (databaseSqlNode != null) {
                        if (databaseSqlNode.InnerText == "MSSQL") {
                            DatabaseManager.DbManager = new Classes.Database.SqlDBManager();
                        } else if (databaseSqlNode.InnerText == "ODBC") {
                            DatabaseManager.DbManager = new Classes.Database.ODBCManager();
                        } else if (databaseSqlNode.InnerText == "OLEDB") {
                            DatabaseManager.DbManager = new Classes.Database.OLEDBManager();
                        }
                        DatabaseManager.KeyVariable = databaseSqlNode.InnerText;
                    }

                    var databaseSqlNode2 = xmlDoc.SelectSingleNode("//Database//DbPath");
                    // DbPath, ConnectionString and SelectedTable only apply when a DbManager
                    // exists.
                    if (databaseSqlNode2 != null)
                        if (DatabaseManager.DbManager != null)
                            DatabaseManager.DbManager.DbPath = databaseSqlNode2.InnerText;

                    var cString = xmlDoc.SelectSingleNode("//Database//ConnectionString");
                    if (cString != null)
                        if (DatabaseManager.DbManager != null)
                            DatabaseManager.DbManager.ConnectionString = cString.InnerText;

                    var selTable = xmlDoc.SelectSingleNode("//Database//SelectedTable");
                    if (selTable != null)
                        if (DatabaseManager.DbManager != null)
                            DatabaseManager.DbManager.SelectedTable = selTable.InnerText;

                    var kField = xmlDoc.SelectSingleNode("//Database//KeyField");
                    if (kField != null)
                        DatabaseManager.KeyField = kField.InnerText;

                    var kVariable = xmlDoc.SelectSingleNode("//Database//KeyVariable");
                    if (kVariable != null)
                        DatabaseManager.KeyVariable = kVariable.InnerText;


                    DatabaseManager.Table = selectedTable;

                    // FieldsInUse is reset here. It is filled from a comma-separated FieldsInUse
                    // element, which is copied into the DbManager's list too, and from the DBField
                    // child of every DatabaseUsedField. The two sources add up and duplicates are
                    // kept.
                    var ft = xmlDoc.SelectSingleNode("//Database//FieldsInUse");
                    DatabaseManager.FieldsInUse = new List<string>();

                    if (ft != null)
                        if (DatabaseManager.DbManager != null) {
                            DatabaseManager.DbManager.FieldsInUse = new List<string>();
                            foreach (var na in ft.InnerText.Split(new[] {','})) {
                                DatabaseManager.FieldsInUse.Add(na);
                                DatabaseManager.DbManager.FieldsInUse.Add(na);
                            }
                        }

                    var tblns = xmlDoc.GetElementsByTagName("DatabaseUsedField");
                    var tbls = tblns.Count;
                    for (var t = 0; t < tbls; t++) {
                        var node2 = tblns[t].SelectSingleNode("DBField");
                        if (node2 != null)
                            DatabaseManager.FieldsInUse.Add(node2.InnerText);
                    }


                    // A connection is opened only when the manager is exactly an OLEDBManager.
                    // Other manager types are not connected here.
                    if (DatabaseManager.DbManager.GetType() == typeof(Classes.Database.OLEDBManager))
                        DatabaseManager.ConnectToDb((Classes.Database.OLEDBManager) DatabaseManager.DbManager);
                    // compatibility: Minimum version which leadto problems : 34 (replaced by OLEDB)

                    // Load UserSource
                    var sql = xmlDoc.SelectSingleNode("//Database//SQL");
                    // A non-empty SQL element becomes the manager's query. FieldsInUse is then
                    // replaced by the columns GetColumns reports for it, discarding the fields
                    // collected above.
                    DatabaseManager.DbManager.SQL = "";
                    if (sql != null)
                        if (DatabaseManager.DbManager != null)
                            if (!String.IsNullOrEmpty(sql.InnerText)) {
                                DatabaseManager.DbManager.SQL = sql.InnerText;
                                DatabaseManager.FieldsInUse = DatabaseManager.DbManager.GetColumns(sql.InnerText);
                            }
                    MainForm.DefInstance.RefreshDocumentBrowser(null);
                }
                #endregion

                // The stored application version is handed to ProcessVersionUpdate after all
                // objects and the database are loaded.
                var version = xmlDoc.SelectSingleNode("//ApplicationVersion");
                if (version != null)
                    ProcessVersionUpdate(version.InnerText);

                #region Autocreate identifier barcodes within the afftected barcode

                // iterate through the hole attached objects and convert MyReadable-objects to extern IDCodes where aplicable
                try {
                    // Texts that name a source barcode are replaced by the readable line that
                    // barcode builds from them. Matches are collected first and the list is
                    // changed only after the scan, so MyGraphicObjList is not modified while it is
                    // enumerated. An exception during the scan is logged and no replacement is
                    // made.
                    var removeItems = new System.Collections.ArrayList();
                    var insertItems = new System.Collections.ArrayList();
                    foreach (var tObj in MyGraphicObjList) {
                        // Only objects whose type is exactly MyText qualify, because GetType is
                        // compared with equality.
                        if (tObj.GetType() == typeof(Classes.LabelObjects.MyText))
                            if (((MyText) tObj).SourceBarcodeName != "") {

                                // Process and add subitems
                                foreach (MyGraphicObject sITem in MyGraphicObjList) {
                                    if (sITem.Name == ((MyText) tObj).SourceBarcodeName) {
                                        var idItem = ((MyBarcode) sITem).GetReadableLine((MyText) tObj);
                                        insertItems.Add(idItem); // explicite item
                                        removeItems.Add(tObj); // Store implicite item for a delete operation later on
                                    }
                                }
                            }
                    }

                    // Remove old implicite MyReadableOutput items
                    foreach (MyGraphicObject tObj in removeItems) {
                        MyGraphicObjList.Delete(tObj);
                    }
                    // Insert new explicite items
                    foreach (MyGraphicObject tObj in insertItems) {
                        MyGraphicObjList.AddNewObject(tObj);
                    }
                } catch (Exception ex) {
                    Logger.Log(ex, "", this);
                }
                #endregion // MyReadableLine implicite extrack for MyBarcode

            // Only path-based loads are added to the recent file list.
            if (!filepathOrXML.StartsWith("<?xml "))
                Classes.Config.MyConfig.GetInstance().AddRecentFile(filepathOrXML);
            } catch (Exception ex) {
                Logger.Log(ex, "", this);
                Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show(Resources.MyResource.MsgErrorOpenDocument + "\n" + ex.Message + " " + ex.StackTrace,
                    MainForm.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            } finally {
                // The finally block runs after success, after the catch and after both early
                // returns. It restores the configured language culture, updates formulas from
                // variables, stores the undo snapshot and clears DocChanged, so a fresh load is
                // not marked as changed. Errors here are only logged.
                try {
                System.Threading.Thread.CurrentThread.CurrentCulture = aDesign2.Classes.Config.MyConfig.GetCulture(aDesign2.Classes.Config.MyConfig.GetInstance().LanguageID);

                RefreshVariablesToFormulas();
                Memorize(); // Set change-memory for undo-redo operations
                Refresh();
                DocChanged = false;
                } catch (Exception ex) {
                    Logger.Log(ex, "", this);
                }

            }
            // This point is reached on success and after the outer catch, but not after an early
            // return. SuppressUpdate is lowered before ViewWholeDocument, which is only called for
            // loads that are neither quiet nor part of a solution.
            SuppressUpdate = false;

            if (!solutionDocument && !quiet)
                ViewWholeDocument();

            // The default cursor replaces the wait cursor set during the loops, and IsLoading is
            // lowered last.
            Cursor = System.Windows.Forms.Cursors.Default;

            // Restore ToolMode
            MainForm.DefInstance.IsLoading = false;
        }
    }
}

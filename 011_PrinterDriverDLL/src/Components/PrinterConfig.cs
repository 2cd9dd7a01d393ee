/*
 * Keeps a printer's settings in one XML file per printer, named after the printer, under a folder
 * that ConfigPath picks when the object is built. The constructors set defaults. SavePrinterConfig
 * rebuilds the whole document from the current property values and writes it. LoadPrinterConfig
 * reads the file back and overwrites only the properties whose elements it finds. Both methods
 * share one XmlDocument field, which CreateXmlElement also uses to build child elements. The
 * advanced label property list is stored as base64 text made by a BinaryFormatter, and reading it
 * back goes through a binder that accepts only that list and its element type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using Tortalin.Common.Logging;
using PrinterDriverDLL.DataSources.Sources;

namespace PrinterDriverDLL.Components
{
    public class PrinterConfig
    {
        /// <summary>
        /// Shared by save, load and CreateXmlElement; each save or load replaces its whole content,
        /// so it holds only the last file handled.
        /// </summary>
        readonly XmlDocument _xmlDoc;
        /// <summary>
        /// Folder that holds the per-printer files, fixed at construction; a later change to
        /// PrinterName changes the file name but not this folder.
        /// </summary>
        readonly string _sConfigPath = "";

        /// <summary>
        /// Defaults that stay until a load finds values in the file: speed 200, density 50, one
        /// print head, an empty model and memory setting, and empty lists.
        /// </summary>
        public PrinterConfig(string sPrinterName)
        {
            SaveInPrinterMemory = "";
            PrinterModel = "";
            InstalledFonts = new List<InstalledFontObj>();
            Speed = "200";
            Density = "50";
            PrintHeads = "1";
            AdvancedLabelProperties = new List<PrinterDriver.strucAdvancedLabelProperties>();
            PrinterName = sPrinterName;
            _xmlDoc = new XmlDocument();
            _sConfigPath = ConfigPath();
        }

        /// <summary>
        /// Same defaults as the other constructor, except that the model comes from the caller.
        /// </summary>
        public PrinterConfig(string sPrinterName, string sPrinterModel)
        {
            SaveInPrinterMemory = "";
            InstalledFonts = new List<InstalledFontObj>();
            Speed = "200";
            Density = "50";
            PrintHeads = "1";
            AdvancedLabelProperties = new List<PrinterDriver.strucAdvancedLabelProperties>();
            PrinterName = sPrinterName;
            PrinterModel = sPrinterModel;
            _xmlDoc = new XmlDocument();
            _sConfigPath = ConfigPath();
        }

        public string Speed { get; set; }

        public string Density { get; set; }

        public List<PrinterDriver.strucAdvancedLabelProperties> AdvancedLabelProperties { get; set; }

        public string PrintHeads { get; set; }

        public string SaveInPrinterMemory { get; set; }

        public string PrinterName { get; set; }

        public string PrinterModel { get; set; }

        public List<InstalledFontObj> InstalledFonts { get; set; }
        
        public bool DeleteAllFormats { get; set; }

        public int RegionOffsetInMm { get; set; }

        private string ConfigPath()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "adesign2";
            // On Linux a fixed shared folder replaces the per-user folder under local application
            // data.
            if (PrinterDriver.IsLinux)
            {
                path = @"/home/share/formatconverter/Config";
            }

            // A failed create is only logged and the path is still returned; save and load try
            // again through CreatePrinterConfigsDir and stop if that also fails.
            if (Directory.Exists(path) == false)
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (Exception e)
                {
                    Logger.Log(e, "", this);
                }
            }

            return path;
        }

        public virtual void SavePrinterConfig()
        {
            try
            {
                if (!CreatePrinterConfigsDir())
                    return;

                // LoadXml discards whatever the shared document held, so each save writes a fresh
                // file with exactly one PrinterConfig element instead of adding to an earlier
                // load.
                _xmlDoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><config></config>");
                XmlElement pr = _xmlDoc.CreateElement("PrinterConfig");

                _xmlDoc.DocumentElement?.AppendChild(pr);

                pr.AppendChild(CreateXmlElement("PrinterName", PrinterName));
                pr.AppendChild(CreateXmlElement("PrinterModel", PrinterModel));
                pr.AppendChild(CreateXmlElement("Speed", Speed));
                pr.AppendChild(CreateXmlElement("Density", Density));
                // The list is written as base64 of its binary serialization so it fits in one text
                // element; LoadPrinterConfig turns it back with DeserializeFromBase64String.
                pr.AppendChild(CreateXmlElement("AdvancedLabelProperties", SerializeToBase64String(AdvancedLabelProperties)));
                pr.AppendChild(CreateXmlElement("PrintHeads", PrintHeads));
                // bool.ToString writes True or False, which Convert.ToBoolean accepts on load.
                // SaveInPrinterMemory and RegionOffsetInMm are not written here.
                pr.AppendChild(CreateXmlElement("DeleteAllFormats", DeleteAllFormats.ToString()));

                XmlElement fonts = _xmlDoc.CreateElement("InstalledFonts");
                pr.AppendChild(fonts);

                foreach (var obj in InstalledFonts)
                {
                    XmlElement font = _xmlDoc.CreateElement("Font");
                    fonts.AppendChild(font);

                    font.AppendChild(CreateXmlElement("FontNr", obj.Nr));
                    font.AppendChild(CreateXmlElement("Fontname", obj.Fontname));
                    font.AppendChild(CreateXmlElement("Fontfile", obj.Fontfile));
                }

                // The file name is the printer name plus .xml, and an existing file is
                // overwritten. Any failure above is logged, and the file may then be left
                // unwritten.
                _xmlDoc.Save(_sConfigPath + Path.DirectorySeparatorChar + PrinterName + ".xml");
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        public virtual void LoadPrinterConfig()
        {
            try
            {
                if (!CreatePrinterConfigsDir())
                    return;

                // This check runs before the empty-name test, so an empty name probes for a file
                // named just .xml and the load then returns.
                if (!CheckPrinterConfig())
                    return;

                if (PrinterName.Length == 0)
                    return;

                string sFile = _sConfigPath + Path.DirectorySeparatorChar + PrinterName + ".xml";
                _xmlDoc.Load(sFile);


                // The // axes match the first such element anywhere below any PrinterConfig, not
                // only direct children. Name and model are taken even when empty, while the later
                // fields keep their current values when the text is empty.
                XmlNode xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//PrinterName");
                if (xmlNode != null) PrinterName = xmlNode.InnerText;

                xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//PrinterModel");
                if (xmlNode != null) PrinterModel = xmlNode.InnerText;

                xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//Speed");
                if (xmlNode != null && xmlNode.InnerText != "")
                    Speed = xmlNode.InnerText;

                xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//DeleteAllFormats");

                // Text other than True or False, in any case, makes Convert.ToBoolean throw; the
                // catch below then ends the load, so density, label properties, print heads and
                // fonts keep their earlier values.
                if (xmlNode != null && xmlNode.InnerText != "")
                    DeleteAllFormats = Convert.ToBoolean(xmlNode.InnerText);

                xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//Density");
                if (xmlNode != null && xmlNode.InnerText != "")
                    Density = xmlNode.InnerText;

                xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//AdvancedLabelProperties");
                if (xmlNode != null && xmlNode.InnerText != "")
                    AdvancedLabelProperties = (List<PrinterDriver.strucAdvancedLabelProperties>)DeserializeFromBase64String(xmlNode.InnerText);

                xmlNode = _xmlDoc.SelectSingleNode("//PrinterConfig//PrintHeads");
                if (xmlNode != null && xmlNode.InnerText != "")
                    PrintHeads = xmlNode.InnerText;


                int i = 0;
                // The list is emptied before reading, so loading twice does not duplicate fonts.
                InstalledFonts.Clear();
                var fonts = _xmlDoc.SelectNodes("//PrinterConfig//InstalledFonts//Font");

                while (fonts != null && (i < fonts.Count))
                {
                    InstalledFontObj obj = new InstalledFontObj();
                    xmlNode = fonts[i].SelectSingleNode("FontNr");
                    if (xmlNode != null) obj.Nr = xmlNode.InnerText;

                    xmlNode = fonts[i].SelectSingleNode("Fontname");
                    if (xmlNode != null) obj.Fontname = xmlNode.InnerText;

                    xmlNode = fonts[i].SelectSingleNode("Fontfile");
                    if (xmlNode != null) obj.Fontfile = xmlNode.InnerText;

                    // An entry is kept only if none of the three values read is an empty string,
                    // so a font with a blank number, name or file is dropped.
                    if (obj.Nr != "" && obj.Fontname != "" && obj.Fontfile != "")
                        InstalledFonts.Add(obj);

                    i++;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        /// <summary>
        /// Throws on text that is not valid base64, and the binder throws SerializationException
        /// when the stream names any type other than the label property list or its element;
        /// LoadPrinterConfig catches both.
        /// </summary>
        public static object DeserializeFromBase64String(string str)
        {
            var bytes = Convert.FromBase64String(str);
            using (var memory = new MemoryStream(bytes))
            {
                memory.Seek(0, SeekOrigin.Begin);
                var formatter = new BinaryFormatter { Binder = new AdvancedLabelPropertiesBinder() };
                return formatter.Deserialize(memory);
            }
        }

        /// <summary>
        /// Lets the formatter build only the label property list that SerializeToBase64String writes.
        /// </summary>
        sealed class AdvancedLabelPropertiesBinder : SerializationBinder
        {
            /// <summary>
            /// Type.GetType returns null for a name it cannot resolve, which matches neither
            /// allowed type, so that case also throws.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == typeof(List<PrinterDriver.strucAdvancedLabelProperties>) || type == typeof(PrinterDriver.strucAdvancedLabelProperties))
                    return type;
                throw new SerializationException("Unexpected type " + typeName);
            }
        }

        /// <summary>
        /// ToArray copies the whole buffer whatever the stream position is, so the result is the
        /// complete serialized stream.
        /// </summary>
        public static string SerializeToBase64String(object obj)
        {
            using (var memory = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(memory, obj);
                memory.Seek(0, SeekOrigin.Begin);
                return Convert.ToBase64String(memory.ToArray());
            }
        }

        /// <summary>
        /// Any exception while probing for the file counts as no file.
        /// </summary>
        public virtual bool CheckPrinterConfig()
        {
            try
            {
                if (File.Exists(_sConfigPath + Path.DirectorySeparatorChar + PrinterName + ".xml"))
                    return true;

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when the folder already existed or was created; false only after a logged failure,
        /// which makes save and load return without doing anything.
        /// </summary>
        public virtual bool CreatePrinterConfigsDir()
        {
            try
            {
                if (Directory.Exists(_sConfigPath) == false)
                    Directory.CreateDirectory(_sConfigPath);

                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }

            return false;
        }

        /// <summary>
        /// Elements must come from the shared document, because AppendChild rejects nodes created
        /// by another XmlDocument; setting InnerText escapes characters such as &lt; and &amp;.
        /// </summary>
        public virtual XmlElement CreateXmlElement(string sName, string sInnerText)
        {
            XmlElement elem = _xmlDoc.CreateElement(sName);
            elem.InnerText = sInnerText;
            return elem;
        }
    }
}

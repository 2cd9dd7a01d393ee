/*
 * Settings that the host program and the drivers share: the host's choices (printer name, where
 * printer settings are kept, passwords, folder for print files) and those of the open document
 * (the "_InDoc" values). One instance per process, read from DriverSettings.xml in the host's data
 * folder on first use and written back by Save, so the values come back on the next start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PrinterDriverDLL.Components.Settings
{
    public class SettingsProxy
    {
        private static SettingsProxy _instance;

        private SettingsProxy()
        {
            PrinterName = "";
            SavePrinterSettings = true;
            MasterPassword = "";
            MasterPassword2 = "";
            SetupPassword = "";
            PrintFilePath = "";
            Speed_InDoc = "";
            Density_InDoc = "";
            SaveInPrinterMemory = "";
            AdvancedLabelProperties_InDoc = new List<PrinterDriver.strucAdvancedLabelProperties>();
            Load();
        }

        public static SettingsProxy GetInst()
        {
            if (_instance == null)
                _instance = new SettingsProxy();
            return _instance;
        }

        /// <summary>
        /// %LOCALAPPDATA%\Tortalin\aDesign\DriverSettings.xml (on Linux under ~/.local/share).
        /// </summary>
        public static string FileName =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Tortalin", "aDesign", "DriverSettings.xml");

        public string PrinterName { get; set; }

        /// <summary>
        /// Per-printer settings are kept in the printer's PrinterConfig file.
        /// </summary>
        public bool SavePrinterSettings { get; set; }

        /// <summary>
        /// Speed, density and label properties are kept in the document instead.
        /// </summary>
        public bool SavePrinterSettingsInDoc { get; set; }

        public string MasterPassword { get; set; }

        public string MasterPassword2 { get; set; }

        public string SetupPassword { get; set; }

        public string PrintFilePath { get; set; }

        public string Speed_InDoc { get; set; }

        public string Density_InDoc { get; set; }

        /// <summary>
        /// "true", "false", or "" when never chosen.
        /// </summary>
        public string SaveInPrinterMemory { get; set; }

        public List<PrinterDriver.strucAdvancedLabelProperties> AdvancedLabelProperties_InDoc { get; set; }

        /// <summary>
        /// Writes every value to FileName; callers pass true or nothing, the file is written either
        /// way.
        /// </summary>
        public void Save(bool force = false)
        {
            try
            {
                XmlDocument xml = new XmlDocument();
                XmlElement root = xml.CreateElement("Settings");
                xml.AppendChild(root);
                foreach (KeyValuePair<string, string> value in Values())
                {
                    XmlElement elem = xml.CreateElement(value.Key);
                    elem.InnerText = value.Value;
                    root.AppendChild(elem);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                xml.Save(FileName);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }

        private Dictionary<string, string> Values()
        {
            return new Dictionary<string, string>
            {
                { "PrinterName", PrinterName },
                { "SavePrinterSettings", SavePrinterSettings.ToString() },
                { "SavePrinterSettingsInDoc", SavePrinterSettingsInDoc.ToString() },
                { "MasterPassword", MasterPassword },
                { "MasterPassword2", MasterPassword2 },
                { "SetupPassword", SetupPassword },
                { "PrintFilePath", PrintFilePath },
                { "Speed_InDoc", Speed_InDoc },
                { "Density_InDoc", Density_InDoc },
                { "SaveInPrinterMemory", SaveInPrinterMemory },
                { "AdvancedLabelProperties_InDoc", PrinterConfig.SerializeToBase64String(AdvancedLabelProperties_InDoc) }
            };
        }

        /// <summary>
        /// Values missing from the file keep their defaults; an unreadable file is logged and
        /// leaves all defaults.
        /// </summary>
        private void Load()
        {
            try
            {
                if (!File.Exists(FileName))
                    return;

                XmlDocument xml = new XmlDocument();
                xml.Load(FileName);
                string Read(string name, string current) => xml.DocumentElement?[name]?.InnerText ?? current;

                PrinterName = Read("PrinterName", PrinterName);
                SavePrinterSettings = bool.Parse(Read("SavePrinterSettings", SavePrinterSettings.ToString()));
                SavePrinterSettingsInDoc = bool.Parse(Read("SavePrinterSettingsInDoc", SavePrinterSettingsInDoc.ToString()));
                MasterPassword = Read("MasterPassword", MasterPassword);
                MasterPassword2 = Read("MasterPassword2", MasterPassword2);
                SetupPassword = Read("SetupPassword", SetupPassword);
                PrintFilePath = Read("PrintFilePath", PrintFilePath);
                Speed_InDoc = Read("Speed_InDoc", Speed_InDoc);
                Density_InDoc = Read("Density_InDoc", Density_InDoc);
                SaveInPrinterMemory = Read("SaveInPrinterMemory", SaveInPrinterMemory);
                string properties = Read("AdvancedLabelProperties_InDoc", "");
                if (properties != "")
                    AdvancedLabelProperties_InDoc = (List<PrinterDriver.strucAdvancedLabelProperties>)PrinterConfig.DeserializeFromBase64String(properties);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "", this);
            }
        }
    }
}

/*
 * Stand-in: the designer's configuration, printer, printer conversion, image algorithm and driver-interface
 * classes that Document.LoadDocument uses (the designer is not rebuilt). The configuration is kept in memory.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using aDesign2.Classes.DataSourceObjects;
using aDesign2.Classes.LabelObjects.Autocodes;
using PrinterDriverDLL;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.Encoders;

namespace aDesign2.Classes.Config {
    public class MyConfig {
        private static MyConfig instance;

        public static MyConfig GetInstance() {
            return instance ?? (instance = new MyConfig());
        }

        public static CultureInfo GetCulture(string languageId) {
            return CultureInfo.GetCultureInfo(languageId);
        }

        /// <summary>The user's language: the system's.</summary>
        public string LanguageID { get; set; } = CultureInfo.InstalledUICulture.Name;
        public string DefaultFontName { get; set; } = FontFamily.GenericSansSerif.Name;
        public float DefaultFontSize { get; set; } = 10f;
        public List<string> RecentFiles { get; } = new List<string>();

        public void AddRecentFile(string path) {
            RecentFiles.Remove(path);
            RecentFiles.Insert(0, path);
        }
    }
}

namespace aDesign2.Classes.PrinterObject {
    public class Printer {
        public enum PrinterConversion { None, Conversion_53ToNG, Conversion_NGTo53 }

        public string PrinterModel { get; set; } = "";
        public string Connection { get; set; } = "";
        public string Firmware { get; set; } = "";
    }
}

namespace aDesign2.Classes.PrinterDrivers {
    /// <summary>Fonts of a document made for another printer family: the font table between the families is not in the code, so fonts stay as they are.</summary>
    public static class PrinterConversion {
        public static Font Convert(PrinterObject.Printer.PrinterConversion conversion, PrinterDriver driver, Font font) {
            return font;
        }

        public static InternalFont Convert(PrinterObject.Printer.PrinterConversion conversion, PrinterDriver driver, string fontName, float fontSize) {
            return driver.GetInternalFontByName(driver.ConvertFontName(fontName), fontSize);
        }
    }
}

namespace aDesign2.Classes.ImageAlgorithms {
    public class ImageConvertFactory {
        public enum ImageAlgorithms { FloydSteinberg, MakeMonochrome }
    }
}

namespace aDesign2.DriverInterface {
    public class DriverInterface {
        /// <summary>A date data source as the printer driver takes it, with its code properties (the substitution rules' codes).</summary>
        public static DateTimeSource ConvertDateTimeSource(DataSourceObjectList dataSources, DSDateTime dateTime) {
            return new DateTimeSource { Name = dateTime.Name, Value = dateTime.Value, HasSubstitutionRules = dateTime.HasSubstitutionRules,
                DateProperties = dateTime.CodeProperties.Cast<DateProperty>().Select(p => new DatePropertyProxy(p.Name, p.Code)).ToList() };
        }
    }
}

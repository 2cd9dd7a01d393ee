/*
 * Stand-in: the designer's data sources (date, counter, variable) and their list (the designer is not rebuilt).
 * They hold what Document.LoadDocument reads; a value is the source's value with its prefix and suffix.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrinterDriverDLL.Components;

namespace aDesign2.Classes.DataSourceObjects {
    public class DataSourceObject {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
        public string Prefix { get; set; } = "";
        public string Suffix { get; set; } = "";

        public virtual string GetValue() {
            return Prefix + Value + Suffix;
        }

        /// <summary>An object the designer stored with the .NET binary formatter, as base64 text (read as the driver's printer config reads it).</summary>
        public static object DeserializeFromBase64String(string base64) {
            return PrinterConfig.DeserializeFromBase64String(base64);
        }
    }

    public class DSDateTime : DataSourceObject {
        public bool HasSubstitutionRules { get; set; }
        public ArrayList CodeProperties { get; set; } = new ArrayList();
        /// <summary>The date as the printer's driver writes it (set when a driver is there).</summary>
        public string DisplayValue { get; set; }

        public override string GetValue() {
            return DisplayValue ?? Value;
        }
    }

    public class DSCounter : DataSourceObject {
        public string StartValue { get; set; } = "";
        public string StopValue { get; set; } = "";
        public string Base { get; set; } = "";
        public string StepValue { get; set; } = "";
        public string PadChar { get; set; } = "";
        public bool UsePadChar { get; set; }
        public string Duration { get; set; } = "";
        public int TriggerUsage { get; set; }
    }

    public class DSVariable : DataSourceObject {
        public string PadChar { get; set; } = "";
        public bool UsePadChar { get; set; }
        public string Prompt { get; set; } = "";
        public int MaxLen { get; set; }
        public int MinLen { get; set; }
        public bool UseMaxLen { get; set; }
        public bool UseMinLen { get; set; }
    }

    /// <summary>The document's data sources.</summary>
    public class DataSourceObjectList : List<DataSourceObject> {
        public DataSourceObject GetObjByName(string name) {
            return this.FirstOrDefault(d => d.Name == name);
        }

        public void AddNewObject(DataSourceObject dataSource) {
            Add(dataSource);
        }
    }
}

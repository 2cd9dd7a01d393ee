using System;

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Common-variable source; the value is kept in a copied struct.
    /// </summary>
    public class CommonVariable : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public StrucCommonVariable CommonVariableInfo { get; set; }

        public override string ToString()
        {
            return "CommonVariable";
        }

        [Serializable]
        public struct StrucCommonVariable
        {
            public string Value;
        }
    }
}

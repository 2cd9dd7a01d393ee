using System;

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Source that reads a slice of a record: a position and a length.
    /// </summary>
    public class RSField : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public StrucRSField RSFieldInfo { get; set; }

        public override string ToString()
        {
            return "RSField";
        }

        [Serializable]
        public struct StrucRSField
        {
            public int Position;
            public int DataLength;
        }
    }
}

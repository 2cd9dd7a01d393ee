/*
 * Common base of the data-source classes here: a name, prefix, suffix, an overridable Value and
 * padding settings. The constructor sets the strings to empty, padding direction to Left and
 * MaxLen to 25. Value stays null, UsePadding stays false and MinLen stays 0.
 */
namespace PrinterDriverDLL.DataSources
{
    public class DataSourceProxy
    {
        public string Name { get; set; }

        public string Suffix { get; set; }

        public string Prefix { get; set; }

        public virtual string Value { get; set; }

        public bool UsePadding { get; set; }

        internal ePadDirection PadDirection { get; set; }

        public string PadChar { get; set; }

        public int MaxLen { get; set; }

        public int MinLen { get; set; }

        public DataSourceProxy()
        {
            MaxLen = 25;
            PadChar = string.Empty;
            PadDirection = ePadDirection.Left;
            Prefix = string.Empty;
            Suffix = string.Empty;
            Name = string.Empty;
        }
    }
}

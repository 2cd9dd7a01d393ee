namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Common base for data sources: the value plus prefix, suffix and padding rules.
    /// </summary>
    public class DataSourceProxy
    {
        public DataSourceProxy()
        {
            // At most 25 characters by default; MinLen defaults to 0.
            MaxLen = 25;
            // Padding is empty by default, so no pad character is set until one is assigned.
            PadChar = string.Empty;
            PadDirection = ePadDirection.Left;
            Prefix = string.Empty;
            Suffix = string.Empty;
            Name = string.Empty;
        }

        public string Name { get; set; }

        public string Suffix { get; set; }

        public bool AlwaysPrint { get; set; }

        public string Prefix { get; set; }

        public virtual string Value { get; set; }

        public bool UsePadding { get; set; }

        internal ePadDirection PadDirection { get; set; }

        public string PadChar { get; set; }

        public int MaxLen { get; set; }

        public int MinLen { get; set; }
    }
}

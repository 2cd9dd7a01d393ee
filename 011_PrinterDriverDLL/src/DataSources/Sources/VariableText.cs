namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Prompted variable text source.
    /// </summary>
    public class VariableText : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public override string ToString()
        {
            return "Variable";
        }
    }
}

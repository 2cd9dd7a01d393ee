/*
 * A variable-text data source that adds only a Prompt, empty by default.
 */
namespace PrinterDriverDLL.DataSources
{
    public class VariableText : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public override string ToString()
        {
            return "Variable";
        }
    }
}

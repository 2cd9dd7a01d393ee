/*
 * Holds a prompt and a serializable struct wrapping one Value string; set Value on a local copy of
 * the struct and assign it back.
 */
namespace PrinterDriverDLL.DataSources
{
    public class CommonVariable : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public StrucCommonVariable CommonVariableInfo { get; set; }

        public override string ToString()
        {
            return "CommonVariable";
        }

        [System.Serializable]
        public struct StrucCommonVariable
        {
            public string Value;
        }
    }
}

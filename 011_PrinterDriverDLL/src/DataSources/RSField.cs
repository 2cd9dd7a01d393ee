/*
 * Holds a prompt and a serializable struct of two integers, Position and DataLength; change them
 * on a local copy and assign RSFieldInfo again.
 */
namespace PrinterDriverDLL.DataSources
{
    public class RSField : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public StrucRSField RSFieldInfo { get; set; }

        public override string ToString()
        {
            return "RSField";
        }

        [System.Serializable]
        public struct StrucRSField
        {
            public int Position;
            public int DataLength;
        }
    }
}

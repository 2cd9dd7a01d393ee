/*
 * Holds a prompt and a serializable struct with line, customer and site IDs and two print flags.
 * AuditcodeInfo returns a copy of that struct, so change its fields on a local and assign it back.
 */
namespace PrinterDriverDLL.DataSources
{
    public class Auditcode : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public StrucAuditcode AuditcodeInfo { get; set; }

        public override string ToString()
        {
            return "Auditcode";
        }

        [System.Serializable]
        public struct StrucAuditcode
        {
            public string LineID;
            public string CustomerID;
            public string SiteID;
            public bool PrintFirst;
            public bool PrintSecond;
        }
    }
}

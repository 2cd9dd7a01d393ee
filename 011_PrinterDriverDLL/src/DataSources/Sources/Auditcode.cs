using System;

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Audit-code source; AuditcodeInfo is a struct and is copied on every get.
    /// </summary>
    public class Auditcode : DataSourceProxy
    {
        public string Prompt { get; set; } = string.Empty;

        public StrucAuditcode AuditcodeInfo { get; set; }

        public override string ToString()
        {
            return "Auditcode";
        }

        [Serializable]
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

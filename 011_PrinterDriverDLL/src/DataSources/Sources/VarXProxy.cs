using System;

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Free-form name/value source that sets the inherited Name and Value.
    /// </summary>
    public class VarXProxy : DataSourceProxy
    {
        string _name = String.Empty;
        string _value = String.Empty;

        public VarXProxy(string Name, string Value)
        {
            this.Name = Name;
            this.Value = Value;
        }
        public VarXProxy()
        {
        }
        public override string ToString()
        {
            return "Frei";
        }
    }
}

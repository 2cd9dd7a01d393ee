using PrinterDriverDLL.DataSources.ViewLayer;

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Printable element that takes its content from a data source.
    /// </summary>
    public class ViewableSource : PrintableObject
    {
        public ViewableSource()
        {
            DataSourceName = "";
        }

        public DataSourceProxy DataSource { get; set; }

        public bool HasVariableData { get; set; }

        public string DataSourceName { get; set; }

        /// <summary>
        /// Both flags are false when DataSource is null.
        /// </summary>
        public bool IsCounter
        {
            get
            {
                return DataSource is Counter;
            }
        }

        /// <summary>
        /// Any new prompted source type has to be added to this list to count as variable.
        /// </summary>
        public bool IsVariable
        {
            get
            {
                return (DataSource is VariableText) ||
                        (DataSource is ShiftCode) ||
                        (DataSource is Auditcode) ||
                        (DataSource is VarXProxy) ||
                        (DataSource is CommonVariable) ||
                        (DataSource is RSField);
            }
        }
    }
}

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Name/value pair for a single date setting.
    /// </summary>
    public class DatePropertyProxy
    {
        public DatePropertyProxy(string propertyName, string propertyValue)
        {
            this.PropertyName = propertyName;
            this.PropertyValue = propertyValue;
        }

        public string PropertyName { get; set; }

        public string PropertyValue { get; set; }
    }
}

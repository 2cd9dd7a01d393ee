// Stand-in for the XML data-binding runtime (not served): the value formatters the type table names
// (held only, as tags of the schema types) and its string enumeration facet check.
using ac.aControl.Connector.XML.TypeInfo;

namespace ac.aControl.Connector.XML.Xml
{
    public class ValueFormatter
    {
    }

    public static class Xs
    {
        public static readonly ValueFormatter AnySimpleTypeFormatter = new ValueFormatter();
        public static readonly ValueFormatter IntegerFormatter = new ValueFormatter();
        public static readonly ValueFormatter DecimalFormatter = new ValueFormatter();
        public static readonly ValueFormatter DoubleFormatter = new ValueFormatter();
        public static readonly ValueFormatter DateFormatter = new ValueFormatter();
        public static readonly ValueFormatter DateTimeFormatter = new ValueFormatter();
        public static readonly ValueFormatter DurationFormatter = new ValueFormatter();
        public static readonly ValueFormatter GDayFormatter = new ValueFormatter();
        public static readonly ValueFormatter GMonthFormatter = new ValueFormatter();
        public static readonly ValueFormatter GMonthDayFormatter = new ValueFormatter();
        public static readonly ValueFormatter GYearFormatter = new ValueFormatter();
        public static readonly ValueFormatter GYearMonthFormatter = new ValueFormatter();
        public static readonly ValueFormatter HexBinaryFormatter = new ValueFormatter();
        public static readonly ValueFormatter TimeFormatter = new ValueFormatter();
    }

    public static class XsValidation
    {
        // enumeration: the value is one of the listed strings (a type's enumeration facets together list them all)
        public static readonly FacetCheckInterface facetCheck_string_enumeration = new StringEnumeration();

        private class StringEnumeration : FacetCheckInterface
        {
            public bool Check(string value, FacetInfo facet)
            {
                return value == facet.StringValue;
            }
        }
    }
}

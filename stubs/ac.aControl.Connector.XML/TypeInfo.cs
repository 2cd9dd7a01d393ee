// Stand-in for the XML data-binding runtime (not served): the schema-table classes that 001's
// generated aControl_XML_TypeInfo builds; each holds what the table gives it.
using ac.aControl.Connector.XML.Xml;

namespace ac.aControl.Connector.XML.TypeInfo
{
    public interface InfoBinderInterface
    {
        NamespaceInfo[] Namespaces { get; }
        TypeInfo[] Types { get; }
        MemberInfo[] Members { get; }
    }

    public enum WhitespaceType { Unknown, Preserve, Replace, Collapse }

    public enum MemberFlags { None = 0, IsAttribute = 1 }

    // A facet check tells whether a lexical value satisfies one facet.
    public interface FacetCheckInterface
    {
        bool Check(string value, FacetInfo facet);
    }

    public class FacetInfo
    {
        public FacetInfo(FacetCheckInterface check, string facetName, string stringValue, int intValue)
        {
            FacetCheck = check;
            FacetName = facetName;
            StringValue = stringValue;
            IntValue = intValue;
        }

        public FacetCheckInterface FacetCheck { get; }
        public string FacetName { get; }
        public string StringValue { get; }
        public int IntValue { get; }
    }

    public class NamespaceInfo
    {
        public NamespaceInfo(InfoBinderInterface binder, string namespaceURI, string prefix, int typeBegin, int typeEnd)
        {
            Binder = binder;
            NamespaceURI = namespaceURI;
            Prefix = prefix;
            TypeBegin = typeBegin;
            TypeEnd = typeEnd;
        }

        public InfoBinderInterface Binder { get; }
        public string NamespaceURI { get; }
        public string Prefix { get; }
        public int TypeBegin { get; }
        public int TypeEnd { get; }
    }

    public class TypeInfo
    {
        public TypeInfo(InfoBinderInterface binder, int containingNamespace, string localName, int baseType, int memberBegin, int memberEnd,
            FacetInfo[] facets, WhitespaceType whitespace, ValueFormatter formatter = null)
        {
            Binder = binder;
            ContainingNamespace = containingNamespace;
            LocalName = localName;
            BaseType = baseType;
            MemberBegin = memberBegin;
            MemberEnd = memberEnd;
            Facets = facets;
            Whitespace = whitespace;
            Formatter = formatter;
        }

        public InfoBinderInterface Binder { get; }
        public int ContainingNamespace { get; }
        public string LocalName { get; }
        public int BaseType { get; }
        public int MemberBegin { get; }
        public int MemberEnd { get; }
        public FacetInfo[] Facets { get; }
        public WhitespaceType Whitespace { get; }
        public ValueFormatter Formatter { get; }
    }

    public class MemberInfo
    {
        public MemberInfo(InfoBinderInterface binder, string namespaceURI, string localName, int containingType, int dataType,
            MemberFlags flags, int minOccurs, int maxOccurs)
        {
            Binder = binder;
            NamespaceURI = namespaceURI;
            LocalName = localName;
            ContainingType = containingType;
            DataType = dataType;
            Flags = flags;
            MinOccurs = minOccurs;
            MaxOccurs = maxOccurs;
        }

        public InfoBinderInterface Binder { get; }
        public string NamespaceURI { get; }
        public string LocalName { get; }
        public int ContainingType { get; }
        public int DataType { get; }
        public MemberFlags Flags { get; }
        public int MinOccurs { get; }
        public int MaxOccurs { get; } // -1: unbounded
    }
}

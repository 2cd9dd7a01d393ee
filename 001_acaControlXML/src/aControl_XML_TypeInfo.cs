/*
 * Builds static schema tables that describe one XML vocabulary (root, CMD, Printer, Configuration,
 * Counter, Variable, Parameter, Format, Image and Content elements with their attributes) together
 * with the built-in XML Schema types. Integer index fields fix a position for every namespace,
 * type and member, and the namespaces, types and members arrays must hold their entries at exactly
 * those positions. A type reaches its attributes and child elements through a first/last slice of
 * the members array, while each member names its owning type and its value type by index. The
 * nested InfoBinder exposes all three arrays through the single static binder handed to every
 * entry.
 */
using System;
using ac.aControl.Connector.XML.Xml;
using ac.aControl.Connector.XML.TypeInfo;

namespace ac.aControl.XML
{
	/// <summary>
	/// Every member is static, and the values come from static readonly initializers, not const, so
	/// C# evaluates them in textual order. A field that reads another field declared further down
	/// would see 0 at that moment. For example, tif_xs = til + 0 gives 72 only because til is
	/// assigned above it. Keep any new index field below the fields it is computed from.
	/// </summary>
	public class aControl_XML_TypeInfo
	{
		// Indices for NamespaceInfo
		public static readonly int ni = 0;
		
		// Indices for http://www.w3.org/2001/XMLSchema
		public static readonly int ni_xs = 1;		

		// aControl_XML2Format
		public static readonly int tif = 0;
		/// <summary>
		/// Type 0 is the document root. It is the one local entry with a name, aControl_XML, and
		/// with a base argument of 0, as anySimpleType and anyType also have. Each TypeInfo takes
		/// binder, namespace index, name, base type index, first and last member index, a facet
		/// list or null, a WhitespaceType and, for simple types, a formatter. Local complex types
		/// leave out the formatter.
		/// </summary>
		public static readonly int tiaControl_XML2 = tif + 0;
		/// <summary>
		/// Type 1 describes the CMD element. It derives from anyType (84) and owns members 12 to
		/// 31: sixteen attributes, then the Format, Image, Parameters and Variables children. The
		/// same index is used for CMD under the root (member 0), under Configuration (member 47)
		/// and under Printer (member 73). A change to this type therefore reaches all three places.
		/// </summary>
		public static readonly int tiCMDType = tif + 1;
		/// <summary>
		/// Types 2 to 17 are the simple types of CMD's attributes, in the same order as CMD's
		/// members 12 to 27. None of them owns members, so each has an empty range where first
		/// equals last (32).
		/// </summary>
		public static readonly int tiidType = tif + 2;
		/// <summary>
		/// CMD's value attribute is string-based: base 111, AnySimpleTypeFormatter. Counter's value
		/// (31) and Parameter's value (45) are int-based instead.
		/// </summary>
		public static readonly int tivalueType = tif + 3;
		public static readonly int tinameType = tif + 4;
		/// <summary>
		/// global derives from string (111) with no facets here. Counter (36), Parameter (47) and
		/// Variable (54) do the same. None of them names boolean (87) as base.
		/// </summary>
		public static readonly int tiglobalType = tif + 5;
		public static readonly int ticonfigurationType = tif + 6;
		/// <summary>
		/// Among CMD's attribute types, duration, stop, step and start (7 to 10) and keyfield (15)
		/// derive from int (101) and use IntegerFormatter. All the others derive from string (111)
		/// and use AnySimpleTypeFormatter.
		/// </summary>
		public static readonly int tidurationType = tif + 7;
		public static readonly int tistopType = tif + 8;
		public static readonly int tistepType = tif + 9;
		public static readonly int tistartType = tif + 10;
		/// <summary>
		/// The group database, table, dbtype, fields, keyfield, sql (11 to 16) appears again as
		/// separate type entries on Content (24 to 29), Counter (38 to 43), Variable (55 to 60) and
		/// Image (63 to 68). Editing one owner's entry leaves the other owners' types unchanged.
		/// </summary>
		public static readonly int tidatabaseType = tif + 11;
		public static readonly int titableType = tif + 12;
		/// <summary>
		/// CMD's dbtype has no facets. Of the five dbtype entries, only Counter's (40) lists
		/// enumeration values.
		/// </summary>
		public static readonly int tidbtypeType = tif + 13;
		public static readonly int tifieldsType = tif + 14;
		public static readonly int tikeyfieldType = tif + 15;
		public static readonly int tisqlType = tif + 16;
		/// <summary>
		/// Type 17 is the action attribute type. It is a string carrying ten enumeration facets:
		/// ClearVariables, Configuration, CreateFormat, LoadConfiguration, LoadFormat, LoadImage,
		/// SendFormat, SetCounter, SetParameter and SetVariable. Its member (27) is the only CMD
		/// attribute with the count pair 1, 1. Every other CMD attribute has 0, 1.
		/// </summary>
		public static readonly int tiactionType = tif + 17;
		/// <summary>
		/// Type 18, the Format element, owns exactly one member, 32: a Content child of type 23
		/// with the pair 1, 1.
		/// </summary>
		public static readonly int tiFormatType = tif + 18;
		/// <summary>
		/// Type 19, the Image element, owns members 33 to 43: ten attributes followed by a Content
		/// child. Its attribute types come from the tail of the local block (62 to 71), not from
		/// CMD's entries. name, filetype and Content carry 1, 1, and the rest carry 0, 1. CMD lists
		/// Image (member 29) with 0, -1, making it the only CMD child with -1 as its second value.
		/// </summary>
		public static readonly int tiImageType = tif + 19;
		/// <summary>
		/// Type 20 owns one member, 44: Parameter of type 44 with the pair 1, -1.
		/// </summary>
		public static readonly int tiParametersType = tif + 20;
		/// <summary>
		/// Type 21 owns members 45 and 46: Variable (type 51) and Counter (type 30), both with 0,
		/// -1.
		/// </summary>
		public static readonly int tiVariablesType = tif + 21;
		/// <summary>
		/// Type 22 owns one member, 47: CMD with the pair 1, -1. Both the root's Configuration
		/// (member 1) and aControl's Configuration (member 84) point at this type.
		/// </summary>
		public static readonly int tiConfigurationType2 = tif + 22;
		/// <summary>
		/// Type 23 owns members 48 to 54. Its first attribute, base64, uses string (111) directly
		/// rather than a local type. The six database-style attributes use types 24 to 29. The root
		/// (member 2), Format (32) and Image (43) all reference this single type for Content.
		/// </summary>
		public static readonly int tiContentType = tif + 23;
		public static readonly int tidatabaseType2 = tif + 24;
		public static readonly int titableType2 = tif + 25;
		public static readonly int tidbtypeType2 = tif + 26;
		public static readonly int tifieldsType2 = tif + 27;
		/// <summary>
		/// Content's keyfield (28) is int-based. So is every keyfield entry: 15, 28, 42, 59 and 67.
		/// </summary>
		public static readonly int tikeyfieldType2 = tif + 28;
		public static readonly int tisqlType2 = tif + 29;
		/// <summary>
		/// Type 30, the Counter element, owns members 55 to 67, all attributes. value, stop, step,
		/// start, name and duration carry 1, 1, while global and the database group carry 0, 1. The
		/// same type serves Counter under the root (member 3) and under Variables (member 46).
		/// </summary>
		public static readonly int tiCounterType = tif + 30;
		/// <summary>
		/// Counter's value, stop, step and start (31 to 34) all name int (101) as base. Through
		/// int's own facets that gives the range -2147483648 to 2147483647.
		/// </summary>
		public static readonly int tivalueType2 = tif + 31;
		public static readonly int tistopType2 = tif + 32;
		public static readonly int tistepType2 = tif + 33;
		public static readonly int tistartType2 = tif + 34;
		public static readonly int tinameType2 = tif + 35;
		public static readonly int tiglobalType2 = tif + 36;
		/// <summary>
		/// Counter's duration (37) is int-based, like CMD's duration (7).
		/// </summary>
		public static readonly int tidurationType2 = tif + 37;
		public static readonly int tidatabaseType3 = tif + 38;
		public static readonly int titableType3 = tif + 39;
		/// <summary>
		/// Type 40, Counter's dbtype, is the only dbtype entry with facets: an enumeration of
		/// SQLServer and OLEDB. The entries for CMD (13), Content (26), Variable (57) and Image
		/// (65) pass null for facets.
		/// </summary>
		public static readonly int tidbtypeType3 = tif + 40;
		public static readonly int tifieldsType3 = tif + 41;
		/// <summary>
		/// As a worked example, follow Counter's keyfield: member 66 points to type 42. Its base is
		/// 101 (int), whose base is 104 (long), then 102 (integer), then 91 (decimal), then 83
		/// (anySimpleType).
		/// </summary>
		public static readonly int tikeyfieldType3 = tif + 42;
		public static readonly int tisqlType3 = tif + 43;
		/// <summary>
		/// Type 44, the Parameter element, owns members 68 to 70: value and name with 1, 1, and
		/// global with 0, 1. It serves both the root (member 6) and Parameters (member 44).
		/// </summary>
		public static readonly int tiParameterType = tif + 44;
		/// <summary>
		/// Parameter's value (45) is int-based, while Variable's value (52) is string-based.
		/// </summary>
		public static readonly int tivalueType3 = tif + 45;
		public static readonly int tinameType3 = tif + 46;
		public static readonly int tiglobalType3 = tif + 47;
		/// <summary>
		/// Type 48, the Printer element, owns members 71 to 73. Those are the name and id
		/// attributes (types 49 and 50, both 1, 1) and a CMD list of type 1 with 1, -1.
		/// </summary>
		public static readonly int tiPrinterType = tif + 48;
		public static readonly int tinameType4 = tif + 49;
		public static readonly int tiidType2 = tif + 50;
		/// <summary>
		/// Type 51, the Variable element, owns members 74 to 82. Only name carries 1, 1. value,
		/// global and the database group carry 0, 1.
		/// </summary>
		public static readonly int tiVariableType = tif + 51;
		public static readonly int tivalueType4 = tif + 52;
		public static readonly int tinameType5 = tif + 53;
		public static readonly int tiglobalType4 = tif + 54;
		public static readonly int tidatabaseType4 = tif + 55;
		public static readonly int titableType4 = tif + 56;
		public static readonly int tidbtypeType4 = tif + 57;
		public static readonly int tifieldsType4 = tif + 58;
		public static readonly int tikeyfieldType4 = tif + 59;
		public static readonly int tisqlType4 = tif + 60;
		/// <summary>
		/// Type 61, the aControl element, owns members 83 and 84: Printer (type 48) and
		/// Configuration (type 22), both 1, -1. It has no attributes.
		/// </summary>
		public static readonly int tiaControlType = tif + 61;
		/// <summary>
		/// Types 62 to 71 serve Image's attributes in member order: name, the database group, path,
		/// filetype and field.
		/// </summary>
		public static readonly int tinameType6 = tif + 62;
		public static readonly int tidatabaseType5 = tif + 63;
		public static readonly int titableType5 = tif + 64;
		public static readonly int tidbtypeType5 = tif + 65;
		public static readonly int tifieldsType5 = tif + 66;
		public static readonly int tikeyfieldType5 = tif + 67;
		public static readonly int tisqlType5 = tif + 68;
		public static readonly int tipathType = tif + 69;
		/// <summary>
		/// Type 70, filetype, limits a string to four enumeration values: jpg, pdf, bmp and png.
		/// Image's filetype member (41) carries 1, 1.
		/// </summary>
		public static readonly int tifiletypeType = tif + 70;
		/// <summary>
		/// Type 71 is the last local index. til below is the literal 72, not derived from this
		/// field, so adding a local type means raising til by hand. Every xs index then moves up
		/// with it.
		/// </summary>
		public static readonly int tifieldType = tif + 71;
		// Indices for http://www.w3.org/2001/XMLSchema
		public static readonly int til = 72;
		/// <summary>
		/// The xs block starts at til, so the two blocks meet without a gap: local types 0 to 71,
		/// xs types 72 to 117. The namespaces table pairs (tif, til) and (tif_xs, til_xs), where
		/// each end value is one past its block's last index.
		/// </summary>
		public static readonly int tif_xs = til + 0;
		/// <summary>
		/// The xs names are listed in ordinal order, uppercase first, and the types array repeats
		/// that order from ENTITIES (72) to unsignedShort (117). ENTITIES, IDREFS and NMTOKENS
		/// derive from anySimpleType with whitespace collapse and a minLength facet of 1.
		/// </summary>
		public static readonly int ti_xsENTITIES = tif_xs + 0;
		public static readonly int ti_xsENTITY = tif_xs + 1;
		/// <summary>
		/// ENTITY (73), ID (74) and IDREF (75) all name NCName (77) as base. NCName names Name
		/// (81), and Name names token (113), so each step adds one pattern facet on top of token's.
		/// </summary>
		public static readonly int ti_xsID = tif_xs + 2;
		public static readonly int ti_xsIDREF = tif_xs + 3;
		public static readonly int ti_xsIDREFS = tif_xs + 4;
		public static readonly int ti_xsNCName = tif_xs + 5;
		public static readonly int ti_xsNMTOKEN = tif_xs + 6;
		public static readonly int ti_xsNMTOKENS = tif_xs + 7;
		public static readonly int ti_xsNOTATION = tif_xs + 8;
		public static readonly int ti_xsName = tif_xs + 9;
		public static readonly int ti_xsQName = tif_xs + 10;
		/// <summary>
		/// anySimpleType (83) and anyType (84) have base argument 0 and no facets. Every local
		/// complex type except the root derives from anyType. Every local simple type reaches
		/// anySimpleType through string or int.
		/// </summary>
		public static readonly int ti_xsanySimpleType = tif_xs + 11;
		/// <summary>
		/// anyType is the one xs type that owns a member: 85, an unnamed attribute typed
		/// anySimpleType with the pair 0, -1.
		/// </summary>
		public static readonly int ti_xsanyType = tif_xs + 12;
		public static readonly int ti_xsanyURI = tif_xs + 13;
		public static readonly int ti_xsbase64Binary = tif_xs + 14;
		public static readonly int ti_xsboolean = tif_xs + 15;
		/// <summary>
		/// byte (88) derives from short (110) and narrows it with minInclusive -128 and
		/// maxInclusive 127, using IntegerFormatter.
		/// </summary>
		public static readonly int ti_xsbyte2 = tif_xs + 16;
		public static readonly int ti_xsdate = tif_xs + 17;
		public static readonly int ti_xsdateTime = tif_xs + 18;
		/// <summary>
		/// decimal (91) heads the numeric chain. integer (102) derives from it with fractionDigits
		/// 0 and a pattern of an optional sign followed by digits. long, nonNegativeInteger and
		/// nonPositiveInteger in turn derive from integer.
		/// </summary>
		public static readonly int ti_xsdecimal2 = tif_xs + 19;
		/// <summary>
		/// double (92) and float (94) share DoubleFormatter and both collapse whitespace.
		/// </summary>
		public static readonly int ti_xsdouble2 = tif_xs + 20;
		public static readonly int ti_xsduration = tif_xs + 21;
		public static readonly int ti_xsfloat2 = tif_xs + 22;
		/// <summary>
		/// date, dateTime, duration, time and the g-types (95 to 99) each get their own formatter
		/// and collapse whitespace.
		/// </summary>
		public static readonly int ti_xsgDay = tif_xs + 23;
		public static readonly int ti_xsgMonth = tif_xs + 24;
		public static readonly int ti_xsgMonthDay = tif_xs + 25;
		public static readonly int ti_xsgYear = tif_xs + 26;
		public static readonly int ti_xsgYearMonth = tif_xs + 27;
		public static readonly int ti_xshexBinary = tif_xs + 28;
		/// <summary>
		/// int (101) derives from long (104) with bounds -2147483648 and 2147483647. It is the base
		/// of every numeric local attribute type: duration, stop, step, start, keyfield, and the
		/// value attributes of Counter and Parameter. All of them use IntegerFormatter.
		/// </summary>
		public static readonly int ti_xsint2 = tif_xs + 29;
		public static readonly int ti_xsinteger = tif_xs + 30;
		public static readonly int ti_xslanguage = tif_xs + 31;
		/// <summary>
		/// long (104) derives from integer with the bounds -9223372036854775808 and
		/// 9223372036854775807, and uses IntegerFormatter.
		/// </summary>
		public static readonly int ti_xslong2 = tif_xs + 32;
		/// <summary>
		/// negativeInteger (105) derives from nonPositiveInteger (107, maxInclusive 0) with
		/// maxInclusive -1. positiveInteger (109) derives from nonNegativeInteger (106,
		/// minInclusive 0) with minInclusive 1. All four use DecimalFormatter.
		/// </summary>
		public static readonly int ti_xsnegativeInteger = tif_xs + 33;
		public static readonly int ti_xsnonNegativeInteger = tif_xs + 34;
		public static readonly int ti_xsnonPositiveInteger = tif_xs + 35;
		/// <summary>
		/// normalizedString (108) derives from string with whitespace replace, and token (113)
		/// derives from normalizedString with collapse. Walking string, normalizedString, token
		/// therefore moves from Preserve to Replace to Collapse.
		/// </summary>
		public static readonly int ti_xsnormalizedString = tif_xs + 36;
		public static readonly int ti_xspositiveInteger = tif_xs + 37;
		public static readonly int ti_xsshort2 = tif_xs + 38;
		/// <summary>
		/// string (111), with whitespace Preserve, is the base of every local string attribute type
		/// and the direct type of Content's base64 member.
		/// </summary>
		public static readonly int ti_xsstring2 = tif_xs + 39;
		public static readonly int ti_xstime = tif_xs + 40;
		public static readonly int ti_xstoken = tif_xs + 41;
		/// <summary>
		/// The unsigned types chain upward. unsignedByte (114, max 255) derives from unsignedShort
		/// (117, max 65535), which derives from unsignedInt (115, max 4294967295), then
		/// unsignedLong (116, max 18446744073709551615), then nonNegativeInteger (106, min 0). A
		/// value of 300 exceeds unsignedByte's 255 but not unsignedShort's 65535.
		/// </summary>
		public static readonly int ti_xsunsignedByte = tif_xs + 42;
		public static readonly int ti_xsunsignedInt = tif_xs + 43;
		public static readonly int ti_xsunsignedLong = tif_xs + 44;
		public static readonly int ti_xsunsignedShort = tif_xs + 45;
		/// <summary>
		/// til_xs is 118: one past unsignedShort (117) and equal to the number of entries in the
		/// types array.
		/// </summary>
		public static readonly int til_xs = tif_xs + 46;

		// Indices for MemberInfo
		public static readonly int mifaControl_XML2 = 0;
		/// <summary>
		/// Member indices use first (mif) and last (mil) values per type, and each block's first is
		/// the previous block's last. The ranges chain from 0 to 86 with no gaps. Each MemberInfo
		/// takes binder, an empty namespace, the XML name, the owning type, the value type, flags
		/// and a pair of counts. In those counts, -1 appears only as the second value.
		/// </summary>
		public static readonly int miaControl_XML2CMD = mifaControl_XML2 + 0;
		public static readonly int miaControl_XML2Configuration = mifaControl_XML2 + 1;
		public static readonly int miaControl_XML2Content = mifaControl_XML2 + 2;
		/// <summary>
		/// Counter, Parameter and Variable can appear directly under the root. They reuse the same
		/// types (30, 44, 51) as inside Variables and Parameters, so there is no separate
		/// root-level variant.
		/// </summary>
		public static readonly int miaControl_XML2Counter = mifaControl_XML2 + 3;
		public static readonly int miaControl_XML2Format = mifaControl_XML2 + 4;
		public static readonly int miaControl_XML2Image = mifaControl_XML2 + 5;
		public static readonly int miaControl_XML2Parameter = mifaControl_XML2 + 6;
		public static readonly int miaControl_XML2Parameters = mifaControl_XML2 + 7;
		/// <summary>
		/// As a worked example, follow root member 8, Printer. It leads to type 48 and that type's
		/// members 71 to 73. Member 73 leads to type 1, whose members run 12 to 31. Member 27
		/// there, action, leads to type 17 and its ten enumeration facets.
		/// </summary>
		public static readonly int miaControl_XML2Printer = mifaControl_XML2 + 8;
		public static readonly int miaControl_XML2Variable = mifaControl_XML2 + 9;
		public static readonly int miaControl_XML2Variables = mifaControl_XML2 + 10;
		public static readonly int miaControl_XML2aControl = mifaControl_XML2 + 11;
		/// <summary>
		/// milaControl_XML2 is 12, the count of root members, all with the pair 0, 1. CMD's block
		/// starts here.
		/// </summary>
		public static readonly int milaControl_XML2 = mifaControl_XML2 + 12;

		/// <summary>
		/// mifCMDType takes its start from milaControl_XML2, not a literal. Inserting a member into
		/// an earlier block therefore shifts every later index automatically. Only the members
		/// array has to be edited by hand, at the matching position.
		/// </summary>
		public static readonly int mifCMDType = milaControl_XML2;
		public static readonly int miCMDTypeid = mifCMDType + 0;
		/// <summary>
		/// Member 13 is named value2 here, while its type field is tivalueType. Both belong to the
		/// value attribute of CMD.
		/// </summary>
		public static readonly int miCMDTypevalue2 = mifCMDType + 1;
		public static readonly int miCMDTypename = mifCMDType + 2;
		public static readonly int miCMDTypeglobal = mifCMDType + 3;
		public static readonly int miCMDTypeconfiguration = mifCMDType + 4;
		public static readonly int miCMDTypeduration = mifCMDType + 5;
		public static readonly int miCMDTypestop = mifCMDType + 6;
		public static readonly int miCMDTypestep = mifCMDType + 7;
		public static readonly int miCMDTypestart = mifCMDType + 8;
		public static readonly int miCMDTypedatabase = mifCMDType + 9;
		public static readonly int miCMDTypetable = mifCMDType + 10;
		public static readonly int miCMDTypedbtype = mifCMDType + 11;
		public static readonly int miCMDTypefields = mifCMDType + 12;
		public static readonly int miCMDTypekeyfield = mifCMDType + 13;
		public static readonly int miCMDTypesql = mifCMDType + 14;
		/// <summary>
		/// action is member 27, the only CMD attribute entry with the pair 1, 1.
		/// </summary>
		public static readonly int miCMDTypeaction = mifCMDType + 15;
		/// <summary>
		/// Members 28 to 31 are CMD's child elements and sit after all its attributes.
		/// </summary>
		public static readonly int miCMDTypeFormat = mifCMDType + 16;
		public static readonly int miCMDTypeImage = mifCMDType + 17;
		public static readonly int miCMDTypeParameters = mifCMDType + 18;
		public static readonly int miCMDTypeVariables = mifCMDType + 19;
		/// <summary>
		/// milCMDType = 12 + 20 = 32, so CMD's twenty members occupy 12 to 31.
		/// </summary>
		public static readonly int milCMDType = mifCMDType + 20;

		/// <summary>
		/// Simple attribute types own no members, so first and last are the same index for each of
		/// them (32 here). The chain passes through unchanged across types 2 to 17.
		/// </summary>
		public static readonly int mifidType = milCMDType;
		public static readonly int milidType = mifidType;
		public static readonly int mifvalueType = milidType;
		public static readonly int milvalueType = mifvalueType;
		public static readonly int mifnameType = milvalueType;
		public static readonly int milnameType = mifnameType;
		public static readonly int mifglobalType = milnameType;
		public static readonly int milglobalType = mifglobalType;
		public static readonly int mifconfigurationType = milglobalType;
		public static readonly int milconfigurationType = mifconfigurationType;
		public static readonly int mifdurationType = milconfigurationType;
		public static readonly int mildurationType = mifdurationType;
		public static readonly int mifstopType = mildurationType;
		public static readonly int milstopType = mifstopType;
		public static readonly int mifstepType = milstopType;
		public static readonly int milstepType = mifstepType;
		public static readonly int mifstartType = milstepType;
		public static readonly int milstartType = mifstartType;
		public static readonly int mifdatabaseType = milstartType;
		public static readonly int mildatabaseType = mifdatabaseType;
		public static readonly int miftableType = mildatabaseType;
		public static readonly int miltableType = miftableType;
		public static readonly int mifdbtypeType = miltableType;
		public static readonly int mildbtypeType = mifdbtypeType;
		public static readonly int miffieldsType = mildbtypeType;
		public static readonly int milfieldsType = miffieldsType;
		public static readonly int mifkeyfieldType = milfieldsType;
		public static readonly int milkeyfieldType = mifkeyfieldType;
		public static readonly int mifsqlType = milkeyfieldType;
		public static readonly int milsqlType = mifsqlType;
		public static readonly int mifactionType = milsqlType;
		public static readonly int milactionType = mifactionType;

		/// <summary>
		/// Format's only member is 32, Content. milFormatType, 33, becomes Image's start.
		/// </summary>
		public static readonly int mifFormatType = milactionType;
		public static readonly int miFormatTypeContent = mifFormatType + 0;
		public static readonly int milFormatType = mifFormatType + 1;

		/// <summary>
		/// Image occupies 33 to 43. Its Content child sits last, at 43, after the ten attributes.
		/// </summary>
		public static readonly int mifImageType = milFormatType;
		public static readonly int miImageTypename = mifImageType + 0;
		public static readonly int miImageTypedatabase = mifImageType + 1;
		public static readonly int miImageTypetable = mifImageType + 2;
		public static readonly int miImageTypedbtype = mifImageType + 3;
		public static readonly int miImageTypefields = mifImageType + 4;
		public static readonly int miImageTypekeyfield = mifImageType + 5;
		public static readonly int miImageTypesql = mifImageType + 6;
		public static readonly int miImageTypepath = mifImageType + 7;
		public static readonly int miImageTypefiletype = mifImageType + 8;
		public static readonly int miImageTypefield = mifImageType + 9;
		public static readonly int miImageTypeContent = mifImageType + 10;
		/// <summary>
		/// milImageType = 33 + 11 = 44.
		/// </summary>
		public static readonly int milImageType = mifImageType + 11;

		/// <summary>
		/// Parameters holds 44, Variables holds 45 and 46, and Configuration holds 47. Each of
		/// these types lists only child elements, no attributes.
		/// </summary>
		public static readonly int mifParametersType = milImageType;
		public static readonly int miParametersTypeParameter = mifParametersType + 0;
		public static readonly int milParametersType = mifParametersType + 1;

		public static readonly int mifVariablesType = milParametersType;
		public static readonly int miVariablesTypeVariable = mifVariablesType + 0;
		public static readonly int miVariablesTypeCounter = mifVariablesType + 1;
		public static readonly int milVariablesType = mifVariablesType + 2;

		public static readonly int mifConfigurationType2 = milVariablesType;
		public static readonly int miConfigurationType2CMD = mifConfigurationType2 + 0;
		public static readonly int milConfigurationType2 = mifConfigurationType2 + 1;

		public static readonly int mifContentType = milConfigurationType2;
		/// <summary>
		/// base64 is member 48. Its value type is ti_xsstring2 itself, so it has no local type
		/// index and no entry between types 23 and 24.
		/// </summary>
		public static readonly int miContentTypebase64 = mifContentType + 0;
		public static readonly int miContentTypedatabase = mifContentType + 1;
		public static readonly int miContentTypetable = mifContentType + 2;
		public static readonly int miContentTypedbtype = mifContentType + 3;
		public static readonly int miContentTypefields = mifContentType + 4;
		public static readonly int miContentTypekeyfield = mifContentType + 5;
		public static readonly int miContentTypesql = mifContentType + 6;
		/// <summary>
		/// milContentType = 48 + 7 = 55.
		/// </summary>
		public static readonly int milContentType = mifContentType + 7;

		/// <summary>
		/// Content's six attribute types (24 to 29) add no members, so the chain stays at 55.
		/// </summary>
		public static readonly int mifdatabaseType2 = milContentType;
		public static readonly int mildatabaseType2 = mifdatabaseType2;
		public static readonly int miftableType2 = mildatabaseType2;
		public static readonly int miltableType2 = miftableType2;
		public static readonly int mifdbtypeType2 = miltableType2;
		public static readonly int mildbtypeType2 = mifdbtypeType2;
		public static readonly int miffieldsType2 = mildbtypeType2;
		public static readonly int milfieldsType2 = miffieldsType2;
		public static readonly int mifkeyfieldType2 = milfieldsType2;
		public static readonly int milkeyfieldType2 = mifkeyfieldType2;
		public static readonly int mifsqlType2 = milkeyfieldType2;
		public static readonly int milsqlType2 = mifsqlType2;

		/// <summary>
		/// Counter's block runs 55 to 67: thirteen attribute members.
		/// </summary>
		public static readonly int mifCounterType = milsqlType2;
		public static readonly int miCounterTypevalue2 = mifCounterType + 0;
		public static readonly int miCounterTypestop = mifCounterType + 1;
		public static readonly int miCounterTypestep = mifCounterType + 2;
		public static readonly int miCounterTypestart = mifCounterType + 3;
		public static readonly int miCounterTypename = mifCounterType + 4;
		public static readonly int miCounterTypeglobal = mifCounterType + 5;
		public static readonly int miCounterTypeduration = mifCounterType + 6;
		public static readonly int miCounterTypedatabase = mifCounterType + 7;
		public static readonly int miCounterTypetable = mifCounterType + 8;
		public static readonly int miCounterTypedbtype = mifCounterType + 9;
		public static readonly int miCounterTypefields = mifCounterType + 10;
		public static readonly int miCounterTypekeyfield = mifCounterType + 11;
		public static readonly int miCounterTypesql = mifCounterType + 12;
		/// <summary>
		/// milCounterType = 55 + 13 = 68.
		/// </summary>
		public static readonly int milCounterType = mifCounterType + 13;

		/// <summary>
		/// Counter's attribute types (31 to 43) keep the chain at 68.
		/// </summary>
		public static readonly int mifvalueType2 = milCounterType;
		public static readonly int milvalueType2 = mifvalueType2;
		public static readonly int mifstopType2 = milvalueType2;
		public static readonly int milstopType2 = mifstopType2;
		public static readonly int mifstepType2 = milstopType2;
		public static readonly int milstepType2 = mifstepType2;
		public static readonly int mifstartType2 = milstepType2;
		public static readonly int milstartType2 = mifstartType2;
		public static readonly int mifnameType2 = milstartType2;
		public static readonly int milnameType2 = mifnameType2;
		public static readonly int mifglobalType2 = milnameType2;
		public static readonly int milglobalType2 = mifglobalType2;
		public static readonly int mifdurationType2 = milglobalType2;
		public static readonly int mildurationType2 = mifdurationType2;
		public static readonly int mifdatabaseType3 = mildurationType2;
		public static readonly int mildatabaseType3 = mifdatabaseType3;
		public static readonly int miftableType3 = mildatabaseType3;
		public static readonly int miltableType3 = miftableType3;
		public static readonly int mifdbtypeType3 = miltableType3;
		public static readonly int mildbtypeType3 = mifdbtypeType3;
		public static readonly int miffieldsType3 = mildbtypeType3;
		public static readonly int milfieldsType3 = miffieldsType3;
		public static readonly int mifkeyfieldType3 = milfieldsType3;
		public static readonly int milkeyfieldType3 = mifkeyfieldType3;
		public static readonly int mifsqlType3 = milkeyfieldType3;
		public static readonly int milsqlType3 = mifsqlType3;

		/// <summary>
		/// Parameter holds 68 to 70.
		/// </summary>
		public static readonly int mifParameterType = milsqlType3;
		public static readonly int miParameterTypevalue2 = mifParameterType + 0;
		public static readonly int miParameterTypename = mifParameterType + 1;
		public static readonly int miParameterTypeglobal = mifParameterType + 2;
		/// <summary>
		/// milParameterType = 68 + 3 = 71.
		/// </summary>
		public static readonly int milParameterType = mifParameterType + 3;

		public static readonly int mifvalueType3 = milParameterType;
		public static readonly int milvalueType3 = mifvalueType3;
		public static readonly int mifnameType3 = milvalueType3;
		public static readonly int milnameType3 = mifnameType3;
		public static readonly int mifglobalType3 = milnameType3;
		public static readonly int milglobalType3 = mifglobalType3;

		/// <summary>
		/// Printer holds 71 (name), 72 (id) and 73 (CMD).
		/// </summary>
		public static readonly int mifPrinterType = milglobalType3;
		public static readonly int miPrinterTypename = mifPrinterType + 0;
		public static readonly int miPrinterTypeid = mifPrinterType + 1;
		public static readonly int miPrinterTypeCMD = mifPrinterType + 2;
		/// <summary>
		/// milPrinterType = 71 + 3 = 74.
		/// </summary>
		public static readonly int milPrinterType = mifPrinterType + 3;

		/// <summary>
		/// Printer's two attribute types (49 and 50) own nothing, so the chain stays at 74.
		/// </summary>
		public static readonly int mifnameType4 = milPrinterType;
		public static readonly int milnameType4 = mifnameType4;
		public static readonly int mifidType2 = milnameType4;
		public static readonly int milidType2 = mifidType2;

		/// <summary>
		/// Variable holds 74 to 82: nine attribute members.
		/// </summary>
		public static readonly int mifVariableType = milidType2;
		public static readonly int miVariableTypevalue2 = mifVariableType + 0;
		public static readonly int miVariableTypename = mifVariableType + 1;
		public static readonly int miVariableTypeglobal = mifVariableType + 2;
		public static readonly int miVariableTypedatabase = mifVariableType + 3;
		public static readonly int miVariableTypetable = mifVariableType + 4;
		public static readonly int miVariableTypedbtype = mifVariableType + 5;
		public static readonly int miVariableTypefields = mifVariableType + 6;
		public static readonly int miVariableTypekeyfield = mifVariableType + 7;
		public static readonly int miVariableTypesql = mifVariableType + 8;
		/// <summary>
		/// milVariableType = 74 + 9 = 83.
		/// </summary>
		public static readonly int milVariableType = mifVariableType + 9;

		public static readonly int mifvalueType4 = milVariableType;
		public static readonly int milvalueType4 = mifvalueType4;
		public static readonly int mifnameType5 = milvalueType4;
		public static readonly int milnameType5 = mifnameType5;
		public static readonly int mifglobalType4 = milnameType5;
		public static readonly int milglobalType4 = mifglobalType4;
		public static readonly int mifdatabaseType4 = milglobalType4;
		public static readonly int mildatabaseType4 = mifdatabaseType4;
		public static readonly int miftableType4 = mildatabaseType4;
		public static readonly int miltableType4 = miftableType4;
		public static readonly int mifdbtypeType4 = miltableType4;
		public static readonly int mildbtypeType4 = mifdbtypeType4;
		public static readonly int miffieldsType4 = mildbtypeType4;
		public static readonly int milfieldsType4 = miffieldsType4;
		public static readonly int mifkeyfieldType4 = milfieldsType4;
		public static readonly int milkeyfieldType4 = mifkeyfieldType4;
		public static readonly int mifsqlType4 = milkeyfieldType4;
		public static readonly int milsqlType4 = mifsqlType4;

		/// <summary>
		/// aControl holds 83 (Printer) and 84 (Configuration).
		/// </summary>
		public static readonly int mifaControlType = milsqlType4;
		public static readonly int miaControlTypePrinter = mifaControlType + 0;
		public static readonly int miaControlTypeConfiguration = mifaControlType + 1;
		/// <summary>
		/// milaControlType = 83 + 2 = 85.
		/// </summary>
		public static readonly int milaControlType = mifaControlType + 2;

		/// <summary>
		/// Image's attribute types (62 to 71) own nothing. milfieldType, and with it the start of
		/// the xs member block, is therefore 85.
		/// </summary>
		public static readonly int mifnameType6 = milaControlType;
		public static readonly int milnameType6 = mifnameType6;
		public static readonly int mifdatabaseType5 = milnameType6;
		public static readonly int mildatabaseType5 = mifdatabaseType5;
		public static readonly int miftableType5 = mildatabaseType5;
		public static readonly int miltableType5 = miftableType5;
		public static readonly int mifdbtypeType5 = miltableType5;
		public static readonly int mildbtypeType5 = mifdbtypeType5;
		public static readonly int miffieldsType5 = mildbtypeType5;
		public static readonly int milfieldsType5 = miffieldsType5;
		public static readonly int mifkeyfieldType5 = milfieldsType5;
		public static readonly int milkeyfieldType5 = mifkeyfieldType5;
		public static readonly int mifsqlType5 = milkeyfieldType5;
		public static readonly int milsqlType5 = mifsqlType5;
		public static readonly int mifpathType = milsqlType5;
		public static readonly int milpathType = mifpathType;
		public static readonly int miffiletypeType = milpathType;
		public static readonly int milfiletypeType = miffiletypeType;
		public static readonly int miffieldType = milfiletypeType;
		public static readonly int milfieldType = miffieldType;

		// Member indices for http://www.w3.org/2001/XMLSchema
		public static readonly int mif_xsENTITIES = milfieldType;
		/// <summary>
		/// In the xs block every type except anyType has an empty range.
		/// </summary>
		public static readonly int mil_xsENTITIES = mif_xsENTITIES;
		public static readonly int mif_xsENTITY = mil_xsENTITIES;
		public static readonly int mil_xsENTITY = mif_xsENTITY;
		public static readonly int mif_xsID = mil_xsENTITY;
		public static readonly int mil_xsID = mif_xsID;
		public static readonly int mif_xsIDREF = mil_xsID;
		public static readonly int mil_xsIDREF = mif_xsIDREF;
		public static readonly int mif_xsIDREFS = mil_xsIDREF;
		public static readonly int mil_xsIDREFS = mif_xsIDREFS;
		public static readonly int mif_xsNCName = mil_xsIDREFS;
		public static readonly int mil_xsNCName = mif_xsNCName;
		public static readonly int mif_xsNMTOKEN = mil_xsNCName;
		public static readonly int mil_xsNMTOKEN = mif_xsNMTOKEN;
		public static readonly int mif_xsNMTOKENS = mil_xsNMTOKEN;
		public static readonly int mil_xsNMTOKENS = mif_xsNMTOKENS;
		public static readonly int mif_xsNOTATION = mil_xsNMTOKENS;
		public static readonly int mil_xsNOTATION = mif_xsNOTATION;
		public static readonly int mif_xsName = mil_xsNOTATION;
		public static readonly int mil_xsName = mif_xsName;
		public static readonly int mif_xsQName = mil_xsName;
		public static readonly int mil_xsQName = mif_xsQName;
		public static readonly int mif_xsanySimpleType = mil_xsQName;
		public static readonly int mil_xsanySimpleType = mif_xsanySimpleType;
		public static readonly int mif_xsanyType = mil_xsanySimpleType;
		/// <summary>
		/// mi_xsanyTypeunnamed = 85 is the last entry in members: an unnamed attribute owned by
		/// anyType (84), typed anySimpleType (83), with 0, -1.
		/// </summary>
		public static readonly int mi_xsanyTypeunnamed = mif_xsanyType + 0;
		/// <summary>
		/// mil_xsanyType = 86 equals the length of the members array. Every later xs type starts
		/// and ends at 86.
		/// </summary>
		public static readonly int mil_xsanyType = mif_xsanyType + 1;
		public static readonly int mif_xsanyURI = mil_xsanyType;
		public static readonly int mil_xsanyURI = mif_xsanyURI;
		public static readonly int mif_xsbase64Binary = mil_xsanyURI;
		public static readonly int mil_xsbase64Binary = mif_xsbase64Binary;
		public static readonly int mif_xsboolean = mil_xsbase64Binary;
		public static readonly int mil_xsboolean = mif_xsboolean;
		public static readonly int mif_xsbyte2 = mil_xsboolean;
		public static readonly int mil_xsbyte2 = mif_xsbyte2;
		public static readonly int mif_xsdate = mil_xsbyte2;
		public static readonly int mil_xsdate = mif_xsdate;
		public static readonly int mif_xsdateTime = mil_xsdate;
		public static readonly int mil_xsdateTime = mif_xsdateTime;
		public static readonly int mif_xsdecimal2 = mil_xsdateTime;
		public static readonly int mil_xsdecimal2 = mif_xsdecimal2;
		public static readonly int mif_xsdouble2 = mil_xsdecimal2;
		public static readonly int mil_xsdouble2 = mif_xsdouble2;
		public static readonly int mif_xsduration = mil_xsdouble2;
		public static readonly int mil_xsduration = mif_xsduration;
		public static readonly int mif_xsfloat2 = mil_xsduration;
		public static readonly int mil_xsfloat2 = mif_xsfloat2;
		public static readonly int mif_xsgDay = mil_xsfloat2;
		public static readonly int mil_xsgDay = mif_xsgDay;
		public static readonly int mif_xsgMonth = mil_xsgDay;
		public static readonly int mil_xsgMonth = mif_xsgMonth;
		public static readonly int mif_xsgMonthDay = mil_xsgMonth;
		public static readonly int mil_xsgMonthDay = mif_xsgMonthDay;
		public static readonly int mif_xsgYear = mil_xsgMonthDay;
		public static readonly int mil_xsgYear = mif_xsgYear;
		public static readonly int mif_xsgYearMonth = mil_xsgYear;
		public static readonly int mil_xsgYearMonth = mif_xsgYearMonth;
		public static readonly int mif_xshexBinary = mil_xsgYearMonth;
		public static readonly int mil_xshexBinary = mif_xshexBinary;
		public static readonly int mif_xsint2 = mil_xshexBinary;
		public static readonly int mil_xsint2 = mif_xsint2;
		public static readonly int mif_xsinteger = mil_xsint2;
		public static readonly int mil_xsinteger = mif_xsinteger;
		public static readonly int mif_xslanguage = mil_xsinteger;
		public static readonly int mil_xslanguage = mif_xslanguage;
		public static readonly int mif_xslong2 = mil_xslanguage;
		public static readonly int mil_xslong2 = mif_xslong2;
		public static readonly int mif_xsnegativeInteger = mil_xslong2;
		public static readonly int mil_xsnegativeInteger = mif_xsnegativeInteger;
		public static readonly int mif_xsnonNegativeInteger = mil_xsnegativeInteger;
		public static readonly int mil_xsnonNegativeInteger = mif_xsnonNegativeInteger;
		public static readonly int mif_xsnonPositiveInteger = mil_xsnonNegativeInteger;
		public static readonly int mil_xsnonPositiveInteger = mif_xsnonPositiveInteger;
		public static readonly int mif_xsnormalizedString = mil_xsnonPositiveInteger;
		public static readonly int mil_xsnormalizedString = mif_xsnormalizedString;
		public static readonly int mif_xspositiveInteger = mil_xsnormalizedString;
		public static readonly int mil_xspositiveInteger = mif_xspositiveInteger;
		public static readonly int mif_xsshort2 = mil_xspositiveInteger;
		public static readonly int mil_xsshort2 = mif_xsshort2;
		public static readonly int mif_xsstring2 = mil_xsshort2;
		public static readonly int mil_xsstring2 = mif_xsstring2;
		public static readonly int mif_xstime = mil_xsstring2;
		public static readonly int mil_xstime = mif_xstime;
		public static readonly int mif_xstoken = mil_xstime;
		public static readonly int mil_xstoken = mif_xstoken;
		public static readonly int mif_xsunsignedByte = mil_xstoken;
		public static readonly int mil_xsunsignedByte = mif_xsunsignedByte;
		public static readonly int mif_xsunsignedInt = mil_xsunsignedByte;
		public static readonly int mil_xsunsignedInt = mif_xsunsignedInt;
		public static readonly int mif_xsunsignedLong = mil_xsunsignedInt;
		public static readonly int mil_xsunsignedLong = mif_xsunsignedLong;
		public static readonly int mif_xsunsignedShort = mil_xsunsignedLong;
		/// <summary>
		/// mil_xsunsignedShort closes the chain at 86. A member appended to the array would sit at
		/// 86, after the anyType attribute.
		/// </summary>
		public static readonly int mil_xsunsignedShort = mif_xsunsignedShort;

		/// <summary>
		/// binder is one shared InfoBinder passed to every NamespaceInfo, TypeInfo and MemberInfo
		/// below. It has to stay above those arrays. Static initializers run top to bottom, so a
		/// declaration placed later would still hold null when the arrays are built.
		/// </summary>
		public static InfoBinderInterface binder = new InfoBinder();

		/// <summary>
		/// There are two namespaces. Index ni (0) has an empty URI and prefix and spans types 0 up
		/// to 72. Index ni_xs (1) is the XML Schema namespace with prefix xs and spans 72 up to
		/// 118. Entries sit in ni, ni_xs order, the same indices every TypeInfo passes as its
		/// namespace.
		/// </summary>
		public static NamespaceInfo[] namespaces = new NamespaceInfo[] {
			// aControl_XML2Format
			new NamespaceInfo(binder, "", "", tif, til),
			// http://www.w3.org/2001/XMLSchema
			new NamespaceInfo(binder, "http://www.w3.org/2001/XMLSchema", "xs", tif_xs, til_xs),
			};

		// aControl_XML2Format : http://www.w3.org/2001/XMLSchema
		public static TypeInfo[] types = new TypeInfo[] {
			new TypeInfo(binder, ni, "aControl_XML", 0, mifaControl_XML2, milaControl_XML2, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsanyType, mifCMDType, milCMDType, null, WhitespaceType.Unknown), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifidType, milidType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifvalueType, milvalueType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifnameType, milnameType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifglobalType, milglobalType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifconfigurationType, milconfigurationType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifdurationType, mildurationType, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifstopType, milstopType, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifstepType, milstepType, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifstartType, milstartType, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdatabaseType, mildatabaseType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miftableType, miltableType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdbtypeType, mildbtypeType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffieldsType, milfieldsType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifkeyfieldType, milkeyfieldType, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifsqlType, milsqlType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifactionType, milactionType, 
				new FacetInfo[] {new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "ClearVariables", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "Configuration", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "CreateFormat", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "LoadConfiguration", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "LoadFormat", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "LoadImage", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "SendFormat", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "SetCounter", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "SetParameter", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "SetVariable", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni, "", ti_xsanyType, mifFormatType, milFormatType, null, WhitespaceType.Unknown), 
			new TypeInfo(binder, ni, "", ti_xsanyType, mifImageType, milImageType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsanyType, mifParametersType, milParametersType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsanyType, mifVariablesType, milVariablesType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsanyType, mifConfigurationType2, milConfigurationType2, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsanyType, mifContentType, milContentType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdatabaseType2, mildatabaseType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miftableType2, miltableType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdbtypeType2, mildbtypeType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffieldsType2, milfieldsType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifkeyfieldType2, milkeyfieldType2, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifsqlType2, milsqlType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsanyType, mifCounterType, milCounterType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsint2, mifvalueType2, milvalueType2, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifstopType2, milstopType2, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifstepType2, milstepType2, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifstartType2, milstartType2, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifnameType2, milnameType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifglobalType2, milglobalType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifdurationType2, mildurationType2, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdatabaseType3, mildatabaseType3, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miftableType3, miltableType3, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdbtypeType3, mildbtypeType3, 
				new FacetInfo[] {new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "SQLServer", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "OLEDB", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffieldsType3, milfieldsType3, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifkeyfieldType3, milkeyfieldType3, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifsqlType3, milsqlType3, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsanyType, mifParameterType, milParameterType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsint2, mifvalueType3, milvalueType3, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifnameType3, milnameType3, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifglobalType3, milglobalType3, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsanyType, mifPrinterType, milPrinterType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsstring2, mifnameType4, milnameType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifidType2, milidType2, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsanyType, mifVariableType, milVariableType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsstring2, mifvalueType4, milvalueType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifnameType5, milnameType5, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifglobalType4, milglobalType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdatabaseType4, mildatabaseType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miftableType4, miltableType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdbtypeType4, mildbtypeType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffieldsType4, milfieldsType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifkeyfieldType4, milkeyfieldType4, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifsqlType4, milsqlType4, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsanyType, mifaControlType, milaControlType, null, WhitespaceType.Unknown),
			new TypeInfo(binder, ni, "", ti_xsstring2, mifnameType6, milnameType6, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdatabaseType5, mildatabaseType5, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miftableType5, miltableType5, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifdbtypeType5, mildbtypeType5, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffieldsType5, milfieldsType5, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsint2, mifkeyfieldType5, milkeyfieldType5, null, WhitespaceType.Unknown, Xs.IntegerFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifsqlType5, milsqlType5, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, mifpathType, milpathType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffiletypeType, milfiletypeType, 
				new FacetInfo[] {new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "jpg", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "pdf", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "bmp", 0), 
									new FacetInfo(XsValidation.facetCheck_string_enumeration, "enumeration", "png", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni, "", ti_xsstring2, miffieldType, milfieldType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			// aControl_XML2Format : http://www.w3.org/2001/XMLSchema
			new TypeInfo(binder, ni_xs, "ENTITIES", ti_xsanySimpleType, mif_xsENTITIES, mil_xsENTITIES, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									new FacetInfo(null, "minLength", "1", 1), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "ENTITY", ti_xsNCName, mif_xsENTITY, mil_xsENTITY, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni_xs, "ID", ti_xsNCName, mif_xsID, mil_xsID, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni_xs, "IDREF", ti_xsNCName, mif_xsIDREF, mil_xsIDREF, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni_xs, "IDREFS", ti_xsanySimpleType, mif_xsIDREFS, mil_xsIDREFS, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									new FacetInfo(null, "minLength", "1", 1), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "NCName", ti_xsName, mif_xsNCName, mil_xsNCName, 
				new FacetInfo[] {new FacetInfo(null, "pattern", "[\\i-[:]][\\c-[:]]*", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "NMTOKEN", ti_xstoken, mif_xsNMTOKEN, mil_xsNMTOKEN, 
				new FacetInfo[] {new FacetInfo(null, "pattern", "\\c+", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "NMTOKENS", ti_xsanySimpleType, mif_xsNMTOKENS, mil_xsNMTOKENS, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									new FacetInfo(null, "minLength", "1", 1), 
									new FacetInfo(null, "pattern", "\\c+", 0), 
									new FacetInfo(null, "pattern", "\\c+", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "NOTATION", ti_xsanySimpleType, mif_xsNOTATION, mil_xsNOTATION, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "Name", ti_xstoken, mif_xsName, mil_xsName, 
				new FacetInfo[] {new FacetInfo(null, "pattern", "\\i\\c*", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "QName", ti_xsanySimpleType, mif_xsQName, mil_xsQName, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "anySimpleType", 0, mif_xsanySimpleType, mil_xsanySimpleType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni_xs, "anyType", 0, mif_xsanyType, mil_xsanyType, null, WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter), 
			new TypeInfo(binder, ni_xs, "anyURI", ti_xsanySimpleType, mif_xsanyURI, mil_xsanyURI, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "base64Binary", ti_xsanySimpleType, mif_xsbase64Binary, mil_xsbase64Binary, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "boolean", ti_xsanySimpleType, mif_xsboolean, mil_xsboolean, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "byte", ti_xsshort2, mif_xsbyte2, mil_xsbyte2, 
				new FacetInfo[] {new FacetInfo(null, "minInclusive", "-128", 0), 
									new FacetInfo(null, "maxInclusive", "127", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "date", ti_xsanySimpleType, mif_xsdate, mil_xsdate, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.DateFormatter),
			new TypeInfo(binder, ni_xs, "dateTime", ti_xsanySimpleType, mif_xsdateTime, mil_xsdateTime, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.DateTimeFormatter),
			new TypeInfo(binder, ni_xs, "decimal", ti_xsanySimpleType, mif_xsdecimal2, mil_xsdecimal2, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.DecimalFormatter),
			new TypeInfo(binder, ni_xs, "double", ti_xsanySimpleType, mif_xsdouble2, mil_xsdouble2, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.DoubleFormatter),
			new TypeInfo(binder, ni_xs, "duration", ti_xsanySimpleType, mif_xsduration, mil_xsduration, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.DurationFormatter),
			new TypeInfo(binder, ni_xs, "float", ti_xsanySimpleType, mif_xsfloat2, mil_xsfloat2, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.DoubleFormatter),
			new TypeInfo(binder, ni_xs, "gDay", ti_xsanySimpleType, mif_xsgDay, mil_xsgDay, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.GDayFormatter),
			new TypeInfo(binder, ni_xs, "gMonth", ti_xsanySimpleType, mif_xsgMonth, mil_xsgMonth, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.GMonthFormatter),
			new TypeInfo(binder, ni_xs, "gMonthDay", ti_xsanySimpleType, mif_xsgMonthDay, mil_xsgMonthDay, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.GMonthDayFormatter),
			new TypeInfo(binder, ni_xs, "gYear", ti_xsanySimpleType, mif_xsgYear, mil_xsgYear, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.GYearFormatter),
			new TypeInfo(binder, ni_xs, "gYearMonth", ti_xsanySimpleType, mif_xsgYearMonth, mil_xsgYearMonth, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.GYearMonthFormatter),
			new TypeInfo(binder, ni_xs, "hexBinary", ti_xsanySimpleType, mif_xshexBinary, mil_xshexBinary, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.HexBinaryFormatter),
			new TypeInfo(binder, ni_xs, "int", ti_xslong2, mif_xsint2, mil_xsint2, 
				new FacetInfo[] {new FacetInfo(null, "minInclusive", "-2147483648", 0), 
									new FacetInfo(null, "maxInclusive", "2147483647", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "integer", ti_xsdecimal2, mif_xsinteger, mil_xsinteger, 
				new FacetInfo[] {new FacetInfo(null, "fractionDigits", "0", 0), 
									new FacetInfo(null, "pattern", "[\\-+]?[0-9]+", 0), 
									}, 
			WhitespaceType.Unknown, Xs.DecimalFormatter),
			new TypeInfo(binder, ni_xs, "language", ti_xstoken, mif_xslanguage, mil_xslanguage, 
				new FacetInfo[] {new FacetInfo(null, "pattern", "[a-zA-Z]{1,8}(-[a-zA-Z0-9]{1,8})*", 0), 
									}, 
			WhitespaceType.Unknown, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "long", ti_xsinteger, mif_xslong2, mil_xslong2, 
				new FacetInfo[] {new FacetInfo(null, "minInclusive", "-9223372036854775808", 0), 
									new FacetInfo(null, "maxInclusive", "9223372036854775807", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "negativeInteger", ti_xsnonPositiveInteger, mif_xsnegativeInteger, mil_xsnegativeInteger, 
				new FacetInfo[] {new FacetInfo(null, "maxInclusive", "-1", 0), 
									}, 
			WhitespaceType.Unknown, Xs.DecimalFormatter),
			new TypeInfo(binder, ni_xs, "nonNegativeInteger", ti_xsinteger, mif_xsnonNegativeInteger, mil_xsnonNegativeInteger, 
				new FacetInfo[] {new FacetInfo(null, "minInclusive", "0", 0), 
									}, 
			WhitespaceType.Unknown, Xs.DecimalFormatter),
			new TypeInfo(binder, ni_xs, "nonPositiveInteger", ti_xsinteger, mif_xsnonPositiveInteger, mil_xsnonPositiveInteger, 
				new FacetInfo[] {new FacetInfo(null, "maxInclusive", "0", 0), 
									}, 
			WhitespaceType.Unknown, Xs.DecimalFormatter),
			new TypeInfo(binder, ni_xs, "normalizedString", ti_xsstring2, mif_xsnormalizedString, mil_xsnormalizedString, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "replace", 0), 
									}, 
			WhitespaceType.Replace, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "positiveInteger", ti_xsnonNegativeInteger, mif_xspositiveInteger, mil_xspositiveInteger, 
				new FacetInfo[] {new FacetInfo(null, "minInclusive", "1", 0), 
									}, 
			WhitespaceType.Unknown, Xs.DecimalFormatter),
			new TypeInfo(binder, ni_xs, "short", ti_xsint2, mif_xsshort2, mil_xsshort2, 
				new FacetInfo[] {new FacetInfo(null, "minInclusive", "-32768", 0), 
									new FacetInfo(null, "maxInclusive", "32767", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "string", ti_xsanySimpleType, mif_xsstring2, mil_xsstring2, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "preserve", 0), 
									}, 
			WhitespaceType.Preserve, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "time", ti_xsanySimpleType, mif_xstime, mil_xstime, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.TimeFormatter),
			new TypeInfo(binder, ni_xs, "token", ti_xsnormalizedString, mif_xstoken, mil_xstoken, 
				new FacetInfo[] {new FacetInfo(null, "whitespace", "collapse", 0), 
									}, 
			WhitespaceType.Collapse, Xs.AnySimpleTypeFormatter),
			new TypeInfo(binder, ni_xs, "unsignedByte", ti_xsunsignedShort, mif_xsunsignedByte, mil_xsunsignedByte, 
				new FacetInfo[] {new FacetInfo(null, "maxInclusive", "255", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "unsignedInt", ti_xsunsignedLong, mif_xsunsignedInt, mil_xsunsignedInt, 
				new FacetInfo[] {new FacetInfo(null, "maxInclusive", "4294967295", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "unsignedLong", ti_xsnonNegativeInteger, mif_xsunsignedLong, mil_xsunsignedLong, 
				new FacetInfo[] {new FacetInfo(null, "maxInclusive", "18446744073709551615", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			new TypeInfo(binder, ni_xs, "unsignedShort", ti_xsunsignedInt, mif_xsunsignedShort, mil_xsunsignedShort, 
				new FacetInfo[] {new FacetInfo(null, "maxInclusive", "65535", 0), 
									}, 
			WhitespaceType.Unknown, Xs.IntegerFormatter),
			};
		

		// aControl_XML2Format : http://www.w3.org/2001/XMLSchema
		public static MemberInfo[] members = new MemberInfo[] {
			new MemberInfo(binder, "", "CMD", tiaControl_XML2, tiCMDType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Configuration", tiaControl_XML2, tiConfigurationType2, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Content", tiaControl_XML2, tiContentType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Counter", tiaControl_XML2, tiCounterType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Format", tiaControl_XML2, tiFormatType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Image", tiaControl_XML2, tiImageType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Parameter", tiaControl_XML2, tiParameterType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Parameters", tiaControl_XML2, tiParametersType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Printer", tiaControl_XML2, tiPrinterType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Variable", tiaControl_XML2, tiVariableType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Variables", tiaControl_XML2, tiVariablesType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "aControl", tiaControl_XML2, tiaControlType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "id", tiCMDType, tiidType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "value", tiCMDType, tivalueType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "name", tiCMDType, tinameType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "global", tiCMDType, tiglobalType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "configuration", tiCMDType, ticonfigurationType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "duration", tiCMDType, tidurationType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "stop", tiCMDType, tistopType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "step", tiCMDType, tistepType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "start", tiCMDType, tistartType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "database", tiCMDType, tidatabaseType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "table", tiCMDType, titableType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "dbtype", tiCMDType, tidbtypeType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "fields", tiCMDType, tifieldsType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "keyfield", tiCMDType, tikeyfieldType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "sql", tiCMDType, tisqlType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "action", tiCMDType, tiactionType, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "Format", tiCMDType, tiFormatType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Image", tiCMDType, tiImageType, MemberFlags.None, 0, -1),
			new MemberInfo(binder, "", "Parameters", tiCMDType, tiParametersType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Variables", tiCMDType, tiVariablesType, MemberFlags.None, 0, 1),
			new MemberInfo(binder, "", "Content", tiFormatType, tiContentType, MemberFlags.None, 1, 1),
			new MemberInfo(binder, "", "name", tiImageType, tinameType6, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "database", tiImageType, tidatabaseType5, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "table", tiImageType, titableType5, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "dbtype", tiImageType, tidbtypeType5, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "fields", tiImageType, tifieldsType5, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "keyfield", tiImageType, tikeyfieldType5, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "sql", tiImageType, tisqlType5, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "path", tiImageType, tipathType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "filetype", tiImageType, tifiletypeType, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "field", tiImageType, tifieldType, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "Content", tiImageType, tiContentType, MemberFlags.None, 1, 1),
			new MemberInfo(binder, "", "Parameter", tiParametersType, tiParameterType, MemberFlags.None, 1, -1),
			new MemberInfo(binder, "", "Variable", tiVariablesType, tiVariableType, MemberFlags.None, 0, -1),
			new MemberInfo(binder, "", "Counter", tiVariablesType, tiCounterType, MemberFlags.None, 0, -1),
			new MemberInfo(binder, "", "CMD", tiConfigurationType2, tiCMDType, MemberFlags.None, 1, -1),
			new MemberInfo(binder, "", "base64", tiContentType, ti_xsstring2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "database", tiContentType, tidatabaseType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "table", tiContentType, titableType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "dbtype", tiContentType, tidbtypeType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "fields", tiContentType, tifieldsType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "keyfield", tiContentType, tikeyfieldType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "sql", tiContentType, tisqlType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "value", tiCounterType, tivalueType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "stop", tiCounterType, tistopType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "step", tiCounterType, tistepType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "start", tiCounterType, tistartType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "name", tiCounterType, tinameType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "global", tiCounterType, tiglobalType2, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "duration", tiCounterType, tidurationType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "database", tiCounterType, tidatabaseType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "table", tiCounterType, titableType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "dbtype", tiCounterType, tidbtypeType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "fields", tiCounterType, tifieldsType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "keyfield", tiCounterType, tikeyfieldType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "sql", tiCounterType, tisqlType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "value", tiParameterType, tivalueType3, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "name", tiParameterType, tinameType3, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "global", tiParameterType, tiglobalType3, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "name", tiPrinterType, tinameType4, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "id", tiPrinterType, tiidType2, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "CMD", tiPrinterType, tiCMDType, MemberFlags.None, 1, -1),
			new MemberInfo(binder, "", "value", tiVariableType, tivalueType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "name", tiVariableType, tinameType5, MemberFlags.IsAttribute, 1, 1),
			new MemberInfo(binder, "", "global", tiVariableType, tiglobalType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "database", tiVariableType, tidatabaseType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "table", tiVariableType, titableType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "dbtype", tiVariableType, tidbtypeType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "fields", tiVariableType, tifieldsType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "keyfield", tiVariableType, tikeyfieldType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "sql", tiVariableType, tisqlType4, MemberFlags.IsAttribute, 0, 1),
			new MemberInfo(binder, "", "Printer", tiaControlType, tiPrinterType, MemberFlags.None, 1, -1),
			new MemberInfo(binder, "", "Configuration", tiaControlType, tiConfigurationType2, MemberFlags.None, 1, -1),
			new MemberInfo(binder, "", "", ti_xsanyType, ti_xsanySimpleType, MemberFlags.IsAttribute, 0, -1),
			};
		
		/// <summary>
		/// Implements InfoBinderInterface over this class's three tables. It keeps no state of its
		/// own, and each getter reads the static field when called. A read made before the class's
		/// static initializers have assigned a field would return null.
		/// </summary>
		public class InfoBinder : InfoBinderInterface
		{
			/// <summary>
			/// Returns the namespaces array itself, not a copy, so a change made through it is seen
			/// by every holder of binder.
			/// </summary>
			public NamespaceInfo[] Namespaces
			{
				get
				{
					return aControl_XML_TypeInfo.namespaces;
				}
			}
			/// <summary>
			/// Returns the types array itself, indexed by the ti fields above.
			/// </summary>
			public TypeInfo[] Types
			{
				get
				{
					return aControl_XML_TypeInfo.types;
				}
			}			
			/// <summary>
			/// Returns the members array itself, indexed by the mi fields and sliced per type by
			/// the mif/mil pairs.
			/// </summary>
			public MemberInfo[] Members
			{
				get
				{
					return aControl_XML_TypeInfo.members;
				}
			}
		}
	}
}

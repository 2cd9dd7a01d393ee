/*
 * Builds proxy objects for date and time sources, date fields, barcodes and variable text from
 * plain parameter lists, through one shared instance returned by GetInstance. Each method creates
 * a new object, copies the arguments into it and returns it without keeping a reference, so
 * callers own what they get back. Integer codes for the padding direction and the barcode type are
 * mapped to their enums here.
 */
using System.Collections.Generic;

using System.Drawing;
using PrinterDriverDLL.DataSources.ViewLayer;
using PrinterDriverDLL.Encoders;
using PrinterDriverDLL.DataSources.Sources;
using PrinterDriverDLL.DataSources.Sources.Helpers;


namespace PrinterDriverDLL.Components
{
    public class ProxyCreator
    {
        /// <summary>
        /// Created on the first GetInstance call and reused for every later call.
        /// </summary>
        private static ProxyCreator _myInstance;

        /// <summary>
        /// Private, so GetInstance is the only way to get an object.
        /// </summary>
        private ProxyCreator() { }


        public static ProxyCreator GetInstance()
        {
            if (_myInstance == null) _myInstance = new ProxyCreator();
            return _myInstance;
        }

        public DataSources.Sources.DatePropertyProxy CreateDatePropertyProxy(string name, string value)
        {
            return new DataSources.Sources.DatePropertyProxy(name, value);
        }

        public DateTimeSource CreateDateTimeProxy(string name, bool hasSubstitutionRules, string padChar, int padDirection, string prefix, string suffix, bool usePadding, string value)
        {
            DateTimeSource datetimeSource = new DateTimeSource
            {
                Name = name,
                HasSubstitutionRules = hasSubstitutionRules,
                PadChar = padChar
            };
            // 0 means left padding and 1 means right padding; any other number leaves PadDirection
            // as the new DateTimeSource set it.
            switch (padDirection)
            {
                case 0: datetimeSource.PadDirection = ePadDirection.Left; break;
                case 1: datetimeSource.PadDirection = ePadDirection.Right; break;
            }
            datetimeSource.Prefix = prefix;
            datetimeSource.Suffix = suffix;
            datetimeSource.UsePadding = usePadding;
            datetimeSource.Value = value;
            return datetimeSource;
        }

        /// <summary>
        /// Same as the overload above, plus the date properties copied into a new list, so later
        /// changes to the caller's array do not reach the source; a null array makes AddRange
        /// throw.
        /// </summary>
        public DateTimeSource CreateDateTimeProxy(string name, bool hasSubstitutionRules, string padChar, int padDirection, string prefix, string suffix, bool usePadding, string value, DatePropertyProxy[] properties)
        {
            DateTimeSource datetimeSource = new DateTimeSource
            {
                Name = name,
                HasSubstitutionRules = hasSubstitutionRules,
                PadChar = padChar
            };
            switch (padDirection)
            {
                case 0: datetimeSource.PadDirection = ePadDirection.Left; break;
                case 1: datetimeSource.PadDirection = ePadDirection.Right; break;
            }
            datetimeSource.Prefix = prefix;
            datetimeSource.Suffix = suffix;
            datetimeSource.UsePadding = usePadding;
            datetimeSource.Value = value;
            datetimeSource.DateProperties = new List<DatePropertyProxy>();
            datetimeSource.DateProperties.AddRange(properties);
            return datetimeSource;
        }

        /// <summary>
        /// flags is 0 when the caller leaves it out.
        /// </summary>
        public DateFieldProxy GetDateFieldProxy(int id, string name, bool supportsLeadingZero, bool hasLeadingZero, bool isFreeText, int flags = 0)
        {
            return new DateFieldProxy(id, name, supportsLeadingZero, hasLeadingZero, isFreeText, flags);
        }

        public BarcodeProxy GetBarcodeProxy(string name, int angle, Font barcodeFont, string barcodeSubType, int barcodeType, bool hasReadableLine, float height, InternalFont internalFont, bool isCounter, bool isGhost, bool isGraphic, bool isInverted, bool isVariable, float lineHeight, float lineWidth, int readableAlignment, int readablePosition, float relation, string value, string valueWithoutChecksum, float width)
        {
            var barcodeProxy = new BarcodeProxy
            {
                Name = name,
                Angle = angle,
                BarcodeFont = barcodeFont,
                BarcodeSubType = barcodeSubType,
                HasReadableLine = hasReadableLine,
                Height = height,
                InternalFont = internalFont,
                IsGhost = isGhost,
                LineWidth = lineWidth,
                Relation = relation,
                Value = value
            };
            barcodeProxy.ValueWithoutChecksum = valueWithoutChecksum;
            barcodeProxy.Width = width;
            // isCounter and isVariable follow from the data source the caller assigns.
            barcodeProxy.BarcodeType = (BarcodeProxy.eBarcodeType)barcodeType;
            barcodeProxy.IsGraphic = isGraphic;
            barcodeProxy.IsInverted = isInverted;
            barcodeProxy.LineHeight = lineHeight;
            // Alignment and position are passed as numbers to setter methods, which map them
            // inside BarcodeProxy.
            barcodeProxy.SetReadableAlignment(readableAlignment);
            barcodeProxy.SetReadablePosition(readablePosition);
            return barcodeProxy;
        }

        /// <summary>
        /// Only the name is set; every other member keeps the value VariableText gives it.
        /// </summary>
        public VariableText GetVariableTextProxy(string name, int angle)
        {
            // A data source has no angle; the angle belongs to the element that shows it.
            return new VariableText { Name = name };
        }
    }
}

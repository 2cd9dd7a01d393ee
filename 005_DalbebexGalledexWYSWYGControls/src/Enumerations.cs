/*
 * Holds the enumerations shared by the label controls and a parser that turns an element code
 * string into an ElementCodeTypes value, falling back to a default instead of throwing.
 */
using System;

namespace Dalbebex.Galledex.WYSWYGControls
{
    public class Enumerations
    {
        public enum Align
        {
            TopLeft = 0,
            TopCenter = 1,
            TopRight = 2,
            MiddleLeft = 3,
            MiddleCenter = 4,
            MiddleRight = 5,
            BottomLeft = 6,
            BottomCenter = 7,
            BottomRight = 8
        }

        public enum ElementCodeTypes
        {
            Null,
            A,
            B,
            C,
            D,
            F,
            G,
            H,
            K,
            L,
            N,
            T,
            W
        }

        public static ElementCodeTypes GetElementCodeTypeOrDefault(string value)
        {
            return GetElementCodeTypeOrDefault(value, ElementCodeTypes.Null);
        }

        public static ElementCodeTypes GetElementCodeTypeOrDefault(string value, ElementCodeTypes defaultValue)
        {
            try
            {
                // The parse ignores case and also accepts numeric text, while null or unknown
                // names throw and end up in the catch below.
                var result = (ElementCodeTypes)Enum.Parse(typeof(ElementCodeTypes), value, true);

                // Only an exact round trip is accepted. "A" returns A, while "a" parses to A but
                // does not compare equal to "A", and "3" parses to C but does not compare equal to
                // "C", so both return defaultValue.
                return result.ToString().CompareTo(value) == 0 ? result : defaultValue;

            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public enum HorizontalAlign
        {
            Left = 0,
            Center = 1,
            Right = 2,
            Justify = 3
        }

        public enum LoadBy
        {
            File = 0,
            ByteArray = 1
        }

        public enum PrintDirections
        {
            Degree0 = 0,
            Degree90 = 90,
            Degree180 = 180,
            Degree270 = 270
        }

        public enum PrinterType
        {
            MLI = 0,
            RENRIRIA = 1
        }

        public enum VerticalAlign
        {
            Top = 0,
            Middle = 1,
            Bottom = 2
        }
    }
}

/*
 * Shared enumerations for the parser. Several carry explicit numbers that are cast from parsed
 * fields or matched against them.
 */
namespace Labelparser
{
    public enum ElementCodeTypes
    {
        /// <summary>
        /// Zero is the default for an unset element code; DefinitionShiftCode uses K and
        /// PrintableGraphic uses G.
        /// </summary>
        UNKNOWN = 0,
        A = 1,
        B = 2,
        C = 3,
        D = 4,
        F = 5,
        G = 6,
        H = 7,
        K = 8,
        L = 9,
        N = 10,
        T = 11,
        W = 12
    }

    public enum Readable
    {
        No_Text_Below = 0,
        Print_Text_Below = 1
    }

    public enum CounterTypes
    {
        Leading_Digits_Spaces = 0,
        Value_Cut_To_Length = 1,
        Leading_Digits_Zeros = 2
    }

    public enum Weekdays
    {
        /// <summary>
        /// DefinitionShiftCode casts parsed integers straight to this enum, so 0 means every day
        /// and 1 to 7 mean Sunday through Saturday.
        /// </summary>
        Every_Day = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
        Saturday = 7
    }

    public enum CharacterAttribute
    {
        Normal = 0,
        Reverse = 1
    }

    public enum BarcodeTypes
    {
        /// <summary>
        /// Values are not contiguous: 16 to 19 are absent and QRCode is 20.
        /// </summary>
        CodeEAN13 = 1,
        CodeEAN8 = 2,
        CodeUPC = 3,
        Code128 = 4,
        CodeISBN = 5,
        Code93 = 6,
        Code39 = 7,
        Interleaved2Of5 = 8,
        CodeDun14 = 9,
        RSS14Omnidirectional = 10,
        RSS14Truncated = 11,
        RSS14Limited = 12,
        RSS14Stacked = 13,
        RSS14StackedOmnidirectional = 14,
        DataMatrix = 15,
        QRCode = 20
    }

    public enum PrintableTextAllowedModifyWidth
    {
        /// <summary>
        /// Each value equals its width percentage.
        /// </summary>
        Percent55 = 55,
        Percent70 = 70,
        Percent85 = 85,
        Percent100 = 100,
        Percent115 = 115,
        Percent130 = 130,
        Percent145 = 145,
        Percent160 = 160
    }

    public enum PrintDirections
    {
        /// <summary>
        /// Values are angles in degrees; PrintableGraphic writes them as codes 1 to 4 instead.
        /// </summary>
        Degree0 = 0,
        Degree90 = 90,
        Degree180 = 180,
        Degree270 = 270
    }
}

/*
 * Width percentages for printable text; PrintableText keeps the plain number separately in
 * PercentWidthF.
 */
namespace Labelparser
{
    public enum PrintableTextAllowedModifyWidth
    {
        Percent55 = 55,
        Percent70 = 70,
        Percent85 = 85,
        Percent100 = 100,
        Percent115 = 115,
        Percent130 = 130,
        Percent145 = 145,
        Percent160 = 160
    }
}

/*
 * Rotation in degrees; PrintableText maps script values 1 to 4 onto these.
 */
namespace Labelparser
{
    public enum PrintDirections
    {
        Degree0 = 0, //vom script 1 
        Degree90 = 90, //vom script 2
        Degree180 = 180, //vom script 3
        Degree270 = 270, //vom script 4
    }
}

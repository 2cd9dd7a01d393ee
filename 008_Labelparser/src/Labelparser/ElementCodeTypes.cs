/*
 * Element kinds by the letter that starts a script entry. UNKNOWN is 0, so it is the value of an
 * unset field. Enum names are appended as the leading letter when alphanumeric and numeric entries
 * are rebuilt.
 */
namespace Labelparser
{
    public enum ElementCodeTypes
    {
        UNKNOWN = 0,
        A = 1,  //Variable alphanumeric
        B = 2,  //Barcode
        C = 3,  //Counter
        D = 4,  //One day batch
        F = 5,  //Variable date calendar
        G = 6,  // graphic
        H = 7,  //Seven day Batch
        K = 8,  //Shift Code
        L = 9,  //Translation Table
        N = 10, //Variable numeric
        T = 11, //Printable Text
        W = 12, //Time
        X = 13  //External Reference Table
    }
}

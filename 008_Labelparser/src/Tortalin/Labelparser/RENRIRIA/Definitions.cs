/*
 * Declares the element code letters the label parser recognises, with UNKNOWN for any other
 * character, and four print directions whose values are degrees.
 */
using System.Runtime;

namespace Tortalin.Labelparser.RENRIRIA
{
    public class Definitions
    {
        public Definitions()
        {
        }


    }

    public enum ElementCodeTypes
    {
        UNKNOWN,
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
        W,
        X
    }
    public enum PrintDirections
    {
        Degree0 = 0,
        Degree90 = 90,
        Degree180 = 180,
        Degree270 = 270
    }

}

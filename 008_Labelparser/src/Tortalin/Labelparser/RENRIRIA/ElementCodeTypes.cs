/*
 * Letter codes of label elements; each element class sets its own letter, and UNKNOWN is 0.
 */
namespace Tortalin.Labelparser.RENRIRIA
{
    public enum ElementCodeTypes
    {
        UNKNOWN=0,
        A=1,
        B=2,
        C=3,
        D=4,
        F=5,
        G=6,
        H=7,
        K=8,
        L=9,
        N=10,
        T=11,
        W=12,
        X=13
    }
}

/*
 * Counter padding modes, matched by number to the counter type field.
 */
namespace Labelparser
{
    public enum CounterTypes
    {
        Leading_Digits_Spaces = 0,
        Value_Cut_To_Length = 1,
        Leading_Digits_Zeros = 2
    }
}

/*
 * Counter types, stored as integers that DefinitionCounter parses and writes back.
 */
namespace Tortalin.Labelparser.RENRIRIA
{
    public enum CounterTypes
        {
            Leading_Digits_Spaces = 0,
            Value_Cut_To_Length = 1,
            Leading_Digits_Zeros = 2
    }
}

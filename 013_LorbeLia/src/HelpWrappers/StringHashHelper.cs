/*
 * Declares two enums: ChecksumMethods (Mod10, Mod13 or None) and InputBoxResultType, which names
 * Any plus boolean, character, date and numeric types.
 */
using System;

namespace LorbeLia.HelpWrappers
{
    public enum ChecksumMethods
    {
        Mod10,
        Mod13,
        None
    }
}
namespace LorbeLia.HelpWrappers
{
    public enum InputBoxResultType
    {
        Any,
        Boolean,
        Byte,
        Char,
        Date,
        Decimal,
        Double,
        Float,
        Int16,
        Int32,
        Int64,
        UInt16,
        UInt32,
        UInt64
    };
}

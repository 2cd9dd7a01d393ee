/*
 * Turns the comma-split content of one bracketed placeholder into a message symbol. The first
 * field names the symbol letter, case-insensitively, and for definition symbols the second field
 * is the element number looked up on the label. Any failure is swallowed, whether an unknown
 * letter, a missing field or a bad number, and null is returned. Callers must therefore expect
 * null rather than an exception.
 */
using System;
using Tortalin.Labelparser.RENRIRIA.DefinitionElement;

namespace Tortalin.Labelparser.RENRIRIA.MessageSymbols
{
    public static class MessageSymbolFactory
    {
        public static BaseMessageSymbol CreateMessageSymbol(string[] content, Label label)
        {
            MessageSymbolCharacterEnum symbolId = MessageSymbolCharacterEnum.UNDEFINED;
            try
            {
                // The ignoreCase flag makes "a" resolve to A. Numeric text is also accepted and
                // lands in default when no case matches. Empty or unknown text throws and ends in
                // null.
                symbolId = (MessageSymbolCharacterEnum)Enum.Parse(typeof(MessageSymbolCharacterEnum), content[0], true);
                switch (symbolId)
                {
                    case MessageSymbolCharacterEnum.V:
                        // Only V recovers from a bad number: "V,x" or a bare "V" gives common
                        // variable 0.
                        try
                        {
                            return new MessageSymbolCommonVariable(int.Parse(content[1]));
                        }
                        catch (Exception)
                        {
                            return new MessageSymbolCommonVariable(0);
                        }
                    case MessageSymbolCharacterEnum.A:
                        // A and N need four fields: letter, element number, title flag and prompt
                        // flag. For example, "A,2,1,0" references alphanumeric element 2 with
                        // Title true and Prompt false.
                        return new MessageSymbolDefinitionAlphaNumeric(label.GetADefinitionElement(ElementCodeTypes.A, int.Parse(content[1])) as DefinitionAlphaNumeric, content[2], content[3]);
                    case MessageSymbolCharacterEnum.N:
                        return new MessageSymbolDefinitionNumeric(label.GetADefinitionElement(ElementCodeTypes.N, int.Parse(content[1])) as DefinitionNumeric, content[2], content[3]);
                    case MessageSymbolCharacterEnum.C:
                        // The as-cast gives null when the lookup returns another type, and the
                        // symbol is still built with that null reference.
                        return
                            new MessageSymbolDefinitionCounter(
                                label.GetADefinitionElement(ElementCodeTypes.C, int.Parse(content[1])) as
                                DefinitionCounter);
                    case MessageSymbolCharacterEnum.D:
                        return
                            new MessageSymbolDefinitionOneDayBatch(
                                label.GetADefinitionElement(ElementCodeTypes.D, int.Parse(content[1])) as
                                DefinitionOneDayBatch);
                    case MessageSymbolCharacterEnum.H:
                        return
                            new MessageSymbolDefinitionSevenDayBatch(
                                label.GetADefinitionElement(ElementCodeTypes.H, int.Parse(content[1])) as
                                DefinitionSevenDayBatch);
                    case MessageSymbolCharacterEnum.F:
                        return
                            new MessageSymbolDefinitionVariableDateCalendar(
                                label.GetADefinitionElement(ElementCodeTypes.F, int.Parse(content[1])) as
                                DefinitionVariableDateCalendar);
                    case MessageSymbolCharacterEnum.W:
                        return
                            new MessageSymbolDefinitionTime(
                                label.GetADefinitionElement(ElementCodeTypes.W, int.Parse(content[1])) as
                                DefinitionTime);
                    // Y, Z and S read no fields beyond the letter.
                    case MessageSymbolCharacterEnum.Y:
                        return new MessageSymbolAuditCodeLine1();

                    case MessageSymbolCharacterEnum.Z:
                        return new MessageSymbolAuditCodeLine2();

                    case MessageSymbolCharacterEnum.K:
                        return new MessageSymbolDefinitionShiftCode(label.GetADefinitionElement(ElementCodeTypes.K, int.Parse(content[1])) as DefinitionShiftCode);
                    case MessageSymbolCharacterEnum.S:
                        return new MessageSymbolChecksum();
                    // Any parsed value without a case here falls through to return null.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
            // Reached for an unhandled letter or after any caught exception.
            return null;
        }
       
    }
}

/*
 * Turns one already split format specifier into a message symbol object. The first field names the
 * symbol letter. For V and every definition-backed letter, the second field is an index. For A and
 * N, the third and fourth fields carry the title and prompt flags. Definition-backed symbols look
 * up their element on the given Label, so that label's definitions must be loaded before this
 * runs.
 */
using System;

using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public static class MessageSymbolFactory
    {

        /// <summary>
        /// Creates various message symbols depending on the symbol declared in the foramt specifier in a string "content".
        /// </summary>
        public static BaseMessageSymbol CreateMessageSymbol(string[] content, Label label)
        {

            // Starts as UNDEFINED and stays so if parsing fails, because the empty catch swallows
            // any error from Enum.Parse or from reading content[0] on an empty array. The switch
            // then falls to its default. Matching ignores case, so "a" selects A.
            MessageSymbolCharacterEnum symbol = MessageSymbolCharacterEnum.UNDEFINED;
            try
            {
                symbol = (MessageSymbolCharacterEnum)Enum.Parse(typeof(MessageSymbolCharacterEnum), content[0], true);
            }
            catch (Exception)
            {

            }
            switch (symbol)
            {
                case MessageSymbolCharacterEnum.V:
                    {
                        return new MessageSymbolCommonVariable(int.Parse(content[1]));
                    }
                case MessageSymbolCharacterEnum.A:
                    {
                        // The lookup uses the letter's element code and the index in content[1].
                        // The as cast yields null when the found element has another type, and
                        // that reference is passed on as is. A non-integer index throws from
                        // int.Parse, which is not caught here.
                        DefinitionAlphaNumeric definitionAlphaNumeric = label.GetADefinitionElement(ElementCodeTypes.A, int.Parse(content[1])) as DefinitionAlphaNumeric;
                        // For example, content {"A","1","1","0"} gives the symbol for A element 1
                        // with Title true and Prompt false.
                        return new MessageSymbolDefinitionAlphaNumeric(definitionAlphaNumeric, content[2], content[3]);
                    }
                case MessageSymbolCharacterEnum.N:
                    {
                        DefinitionNumeric definitionNumeric = label.GetADefinitionElement(ElementCodeTypes.N, int.Parse(content[1])) as DefinitionNumeric;
                        return new MessageSymbolDefinitionNumeric(definitionNumeric, content[2], content[3]);
                    }
                case MessageSymbolCharacterEnum.C:
                    {
                        DefinitionCounter definitionCounter = label.GetADefinitionElement(ElementCodeTypes.C, int.Parse(content[1])) as DefinitionCounter;
                        return new MessageSymbolDefinitionCounter(definitionCounter);
                    }
                case MessageSymbolCharacterEnum.D:
                    {
                        DefinitionOneDayBatch definitionOneDayBatch = label.GetADefinitionElement(ElementCodeTypes.D, int.Parse(content[1])) as DefinitionOneDayBatch;
                        return new MessageSymbolDefinitionOneDayBatch(definitionOneDayBatch);
                    }
                case MessageSymbolCharacterEnum.H:
                    {
                        DefinitionSevenDayBatch definitionSevenDayBatch = label.GetADefinitionElement(ElementCodeTypes.H, int.Parse(content[1])) as DefinitionSevenDayBatch;
                        return new MessageSymbolDefinitionSevenDayBatch(definitionSevenDayBatch);
                    }
                case MessageSymbolCharacterEnum.F:
                    {
                        DefinitionVariableDateCalendar definitionVariableDateCalendar = label.GetADefinitionElement(ElementCodeTypes.F, int.Parse(content[1])) as DefinitionVariableDateCalendar;
                        return new MessageSymbolDefinitionVariableDateCalendar(definitionVariableDateCalendar);
                    }
                case MessageSymbolCharacterEnum.W:
                    {

                        DefinitionTime definitionTime = label.GetADefinitionElement(ElementCodeTypes.W, int.Parse(content[1])) as DefinitionTime;
                        return new MessageSymbolDefinitionTime(definitionTime);
                    }
                // Y, Z and S need no definition element or index, so only content[0] is read for
                // them.
                case MessageSymbolCharacterEnum.Y:
                    {
                        return new MessageSymbolAuditCodeLine1();
                    }
                case MessageSymbolCharacterEnum.Z:
                    {
                        return new MessageSymbolAuditCodeLine2();
                    }
                case MessageSymbolCharacterEnum.K:
                    {

                        DefinitionShiftCode definitionShiftCode = label.GetADefinitionElement(ElementCodeTypes.K, int.Parse(content[1])) as DefinitionShiftCode;
                        return new MessageSymbolDefinitionShiftCode(definitionShiftCode);
                    }
                case MessageSymbolCharacterEnum.S:
                    {
                        return new MessageSymbolChecksum();
                    }
                // UNDEFINED and any letter without a case here give null, so callers must check
                // the result.
                default:
                    return null;
            }
        }
    }
}

/*
 * Turns the comma-split content of one placeholder into a typed message symbol. Field 0 names the
 * symbol letter, case-insensitively. For letters that refer to a definition, field 1 is the
 * element number looked up on the label. For A and N, fields 2 and 3 are also the title and prompt
 * flags. Every failure ends in a null return rather than an exception: an unknown letter, a
 * missing field, a bad number or a throwing constructor.
 */
using System;
using Labelparser.DefinitionElement;

namespace Labelparser.MessageSymbols
{
    public static class MessageSymbolFactory
    {
        public static BaseMessageSymbol CreateMessageSymbol(string[] content, Label label)
        {
            var curSymbol = MessageSymbolCharacterEnum.UNDEFINED;

            try
            {
                // With ignoreCase true, "a" and "A" both select A; a name that is not in
                // MessageSymbolCharacterEnum throws and leads to the null return.
                curSymbol = (MessageSymbolCharacterEnum) Enum.Parse(typeof (MessageSymbolCharacterEnum), content[0], true);

                switch (curSymbol)
                {
                    case MessageSymbolCharacterEnum.V:
                        {
                            try
                            {
                                // A missing or non-numeric variable number falls back to variable
                                // 0 instead of failing the whole placeholder.
                                return new MessageSymbolCommonVariable(int.Parse(content[1]));
                            }
                            catch (Exception)
                            {
                                return new MessageSymbolCommonVariable(0);
                                    
                            }
                        }
                    case MessageSymbolCharacterEnum.A:
                        {
                            // The element is looked up by code A and number; the as cast yields
                            // null if the returned element has another type, and the symbol then
                            // holds null.
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.A, int.Parse(content[1])) as
                                    DefinitionAlphaNumeric;

                            // Fields 2 and 3 must exist; for example "A,3,1,0" gives element 3
                            // with Title true and Prompt false.
                            return new MessageSymbolDefinitionAlphaNumeric(aDefinitionElement, content[2],
                                content[3]);
                        }
                    case MessageSymbolCharacterEnum.N:
                        {
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.N, int.Parse(content[1])) as
                                    DefinitionNumeric;

                            return new MessageSymbolDefinitionNumeric(aDefinitionElement, content[2],
                                content[3]);
                        }
                    // For C, D, H, F, W and K, only the element number in field 1 is read, and any
                    // further fields are ignored.
                    case MessageSymbolCharacterEnum.C:
                        {
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.C, int.Parse(content[1])) as
                                    DefinitionCounter;

                            return new MessageSymbolDefinitionCounter(aDefinitionElement);
                        }
                    case MessageSymbolCharacterEnum.D:
                        {
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.D, int.Parse(content[1])) as
                                    DefinitionOneDayBatch;

                            return new MessageSymbolDefinitionOneDayBatch(aDefinitionElement);
                        }
                    case MessageSymbolCharacterEnum.H:
                        {
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.H, int.Parse(content[1])) as
                                    DefinitionSevenDayBatch;

                            return new MessageSymbolDefinitionSevenDayBatch(aDefinitionElement);
                        }
                    case MessageSymbolCharacterEnum.F:
                        {
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.F, int.Parse(content[1])) as
                                    DefinitionVariableDateCalendar;

                            return new MessageSymbolDefinitionVariableDateCalendar(aDefinitionElement);
                        }
                    case MessageSymbolCharacterEnum.W:
                        {
                            var aDefinitionElement =
                                label.GetADefinitionElement(ElementCodeTypes.W, int.Parse(content[1])) as
                                    DefinitionTime;

                            return new MessageSymbolDefinitionTime(aDefinitionElement);
                        }
                    // Audit line and checksum symbols need no field beyond the letter.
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
                            var aDefinitionElement =
                             label.GetADefinitionElement(ElementCodeTypes.K, int.Parse(content[1])) as
                                 DefinitionShiftCode;

                            return new MessageSymbolDefinitionShiftCode(aDefinitionElement);
                        }
                    case MessageSymbolCharacterEnum.S:
                        {
                            return new MessageSymbolChecksum();
                        }
                }
            }
            catch (Exception)
            {
                
            }
            // Reached when the parsed letter has no case above, or when anything in the try block
            // threw.
            return null;
        }
    }
}

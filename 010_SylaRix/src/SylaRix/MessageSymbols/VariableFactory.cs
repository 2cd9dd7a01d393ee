/*
 * Turns a message reference into a symbol object. The two-letter prefix of the reference selects
 * the definition type, and the rest of the text is the key used to look that definition up in the
 * label.
 */
using System;
using SylaRix.DefinitionElement;

namespace SylaRix.MessageSymbols
{
    public static class VariableFactory
    {
        public static BaseMessageSymbol CreateMessageSymbol(string[] content, Label label)
        {
            MessageSymbol ms = MessageSymbol.UNDEFINED;
            try{
                // The first two characters of content[0] are matched against MessageSymbol,
                // ignoring case. Text that Enum.Parse rejects, or text shorter than two
                // characters, leaves ms as UNDEFINED.
                ms = (MessageSymbol)Enum.Parse(typeof(MessageSymbol), 
                (content[0].Substring(0,2)), true);
            }catch(Exception){}
            switch (ms)
            {

                case MessageSymbol.VI:
                    // For "VIabc", "abc" is passed to label.GetDefinitionElement with code VI. If
                    // that call returns something other than a DefinitionVariable, the as cast
                    // yields null and the symbol holds a null reference.
                    DefinitionVariable definitionVariable = label.GetDefinitionElement(ElementCodeTypes.VI, content[0].Substring(2)) as DefinitionVariable;
                    return new Variable_VI_Input(definitionVariable);
                case MessageSymbol.VC:
                    DefinitionCounter definitionCounter = label.GetDefinitionElement(ElementCodeTypes.VC, content[0].Substring(2)) as DefinitionCounter;
                    return new Variable_VC_Counter(definitionCounter);
                case MessageSymbol.VD:
                    DefinitionDate definitionDate = label.GetDefinitionElement(ElementCodeTypes.VD, content[0].Substring(2)) as DefinitionDate;
                    return new Variable_VD_Date(definitionDate);
                case MessageSymbol.VF:
                    DefinitionFormula definitionFormula = label.GetDefinitionElement(ElementCodeTypes.VF, content[0].Substring(2)) as DefinitionFormula;
                    return new Variable_VF_Formula(definitionFormula);
                case MessageSymbol.VX:
                    DefinitionFreeVariable definitionFreeVariable = label.GetDefinitionElement(ElementCodeTypes.VX, content[0].Substring(2)) as DefinitionFreeVariable;
                    return new Variable_VX_Free(definitionFreeVariable);
                // Unknown prefixes return null, and callers must check for it. Elements after
                // content[0] are never read.
                default:
                    return null;
            }
        }
    }
}

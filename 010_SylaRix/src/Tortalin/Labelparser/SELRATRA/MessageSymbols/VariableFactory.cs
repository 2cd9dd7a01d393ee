/*
 * Maps a reference string such as "VIname" to a message symbol. The first two characters select
 * the variable kind, and the rest names the definition element to look up in the label. Each
 * supported kind wraps the matching definition, and anything else yields null.
 */
using System;
using Tortalin.Labelparser.SELRATRA;
using Tortalin.Labelparser.SELRATRA.DefinitionElement;

namespace Tortalin.Labelparser.SELRATRA.MessageSymbols
{
    public static class VariableFactory
    {
        public static BaseMessageSymbol CreateMessageSymbol(string[] content, Label label)
        {
            // Stays UNDEFINED when parsing fails, for example when content[0] is shorter than two
            // characters or its prefix names no enum member.
            var messageSymbol = MessageSymbol.UNDEFINED;

            try
            {
                messageSymbol = (MessageSymbol) Enum.Parse(typeof(MessageSymbol), content[0].Substring(0, 2), true);
            }
            catch (Exception)
            {

            }
            
            switch (messageSymbol)
            {
                case MessageSymbol.VI:
                    // The `as` cast leaves a null reference inside the symbol when the element
                    // found under that name is of another type.
                    return new Variable_VI_Input(
                        label.GetDefinitionElement(ElementCodeTypes.VI, content[0].Substring(2)) as DefinitionVariable);
                case MessageSymbol.VC:
                    return new Variable_VC_Counter(
                        label.GetDefinitionElement(ElementCodeTypes.VC, content[0].Substring(2)) as DefinitionCounter);
                case MessageSymbol.VD:
                    return new Variable_VD_Date(
                        label.GetDefinitionElement(ElementCodeTypes.VD, content[0].Substring(2)) as DefinitionDate);
                case MessageSymbol.VF:
                    return new Variable_VF_Formula(
                        label.GetDefinitionElement(ElementCodeTypes.VF, content[0].Substring(2)) as DefinitionFormula);
                case MessageSymbol.VX:
                    return new Variable_VX_Free(
                        label.GetDefinitionElement(ElementCodeTypes.VX, content[0].Substring(2)) as
                        DefinitionFreeVariable);
                default:
                    break;
            }
            return null;
        }
    }
}

namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// Represents the source for elements H
    /// After Reading this description from kernal :
    /// Has the same form as the D element but this element uses a keyboard overlay giving access to seven 
    /// consecutive days commencing with the system day, with dates in standard format: mm-dd-yy.
    /// 
    /// UI Prompt as :
    /// H1=[!]
    /// </summary>
    public sealed class DefinitionSevenDayBatch : BaseDefinitionDate
    {
        public DefinitionSevenDayBatch(
            string properties,
            string data,
            byte[] elementBytes
            ) : base(properties, data, elementBytes)
        {
            ElementCode = ElementCodeTypes.H;
        }
    }
}

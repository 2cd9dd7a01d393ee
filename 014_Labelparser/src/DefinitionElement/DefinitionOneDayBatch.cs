namespace Labelparser.DefinitionElement
{
    /// <summary>
    /// Represents the source for elements D
    /// After Reading this description from kernal :
    /// Contains a 1-22 character data string enclosed within [] border characters. The character
    /// ‘!’ is printed as the date.-Prompt
    /// ‘/’ is printed as thebatch number. – Content
    /// Data is used as default input fordate (format [dd/mm/yy]) followed by batch number(hh:mm).-Properties
    /// On a keyboard, the D element takes the place of the A element.
    /// 
    /// UI Prompt as :
    /// D1=[!/##:##]
    /// </summary>
    public sealed class DefinitionOneDayBatch : BaseDefinitionDate
    {
        public DefinitionOneDayBatch(
            string properties, 
            string data,
            byte[] elementBytes
            ) : base(properties, data, elementBytes)
        {
            ElementCode = ElementCodeTypes.D;
        }
    }
}

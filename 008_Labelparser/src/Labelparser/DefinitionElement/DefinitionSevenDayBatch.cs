/*
 * Seven-day batch date definition; BaseDefinitionDate does all the parsing, and this constructor
 * only sets code H.
 */
namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionSevenDayBatch : BaseDefinitionDate
    {
        public DefinitionSevenDayBatch(string properties, string data, byte[] elementBytes)
            : base(properties, data, elementBytes)
        {
            ElementCode = ElementCodeTypes.H;
        }
    }
}

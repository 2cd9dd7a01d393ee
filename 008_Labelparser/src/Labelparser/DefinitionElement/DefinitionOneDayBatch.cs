/*
 * One-day batch date definition; BaseDefinitionDate does all the parsing, and this constructor
 * only sets code D.
 */
namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionOneDayBatch : BaseDefinitionDate
    {
        public DefinitionOneDayBatch(string properties, string data, byte[] elementBytes)
            : base(properties,data, elementBytes)
        {
            ElementCode = ElementCodeTypes.D;
        }
    }
}

/*
 * Date-batch element tagged with code D; parsing and output are inherited from BaseDefinitionDate.
 */
namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionOneDayBatch : BaseDefinitionDate
    {
    public DefinitionOneDayBatch(string properties, string data, byte[] elementBytes)
        :base(properties,data,elementBytes)
        {
            ElementCode = ElementCodeTypes.D;
        }
    }
}

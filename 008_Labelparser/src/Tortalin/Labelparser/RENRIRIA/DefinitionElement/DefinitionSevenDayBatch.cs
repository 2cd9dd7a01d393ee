/*
 * Date-batch element tagged with code H; all parsing and output come unchanged from
 * BaseDefinitionDate.
 */
namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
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

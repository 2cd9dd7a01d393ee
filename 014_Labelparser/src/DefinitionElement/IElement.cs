/*
 * Contract for label elements: a type code, raw bytes, a data length and byte assembly.
 */
namespace Labelparser.DefinitionElement
{
    public interface IElement
    {
        ElementCodeTypes ElementCode { get; set; }
        int ElementDataLength { get; }
        byte[] ElementBytes { get; set; }

        byte[] AssembleString();
    }
}

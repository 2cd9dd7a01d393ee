namespace Tortalin.Labelparser.SELRATRA.DefinitionElement
{
    /// <summary>
    ///     Minimum interface for all Definition- and Command-Elements.
    /// </summary>
    public interface IElement
    {
        /// <summary>Gets the length of the element data.</summary>
        /// <value>The length of the element data.</value>
        int ElementDataLength { get; }

        /// <summary>Gets the element code.</summary>
        /// <value>The element code.</value>
        ElementCodeTypes ElementCode { get; }
    }
}

using System;
using SylaRix;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    /// IElement interface
    /// </summary>
    public interface IElement
    {
        /// <summary>
        /// Gets/sets the element type as contained in the label
        /// </summary>
        ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        /// Gets the length of data bytes of the element without inner code and EOL
        /// </summary>
        Int32 ElementDataLength { get; }

        /// <summary>
        /// Gets the bytes that define this element (including the code)
        /// </summary>
        Byte[] ElementBytes { get; set; }

        /// <summary>
        /// Reassemble the whole element into bytes
        /// </summary>
        /// <returns></returns>
        Byte[] AssembleString();
    }
}

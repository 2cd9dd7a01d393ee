/*
 * Defines the contract shared by every definition element in the parser.
 */
using System.Linq;

namespace Labelparser.DefinitionElement
{
   /// <summary>
   /// Data length has only a getter, while bytes can either be set directly or be rebuilt through
   /// AssembleString.
   /// </summary>
   public interface IElement
   {
      #region properties /////////////////////////////////////////////////////////////
      // Element Code
      ElementCodeTypes ElementCode { get; set; }

      // Element Data Length
      int ElementDataLength { get; }

      // Element Bytes
      byte[] ElementBytes { get; set; }

      // Write byte[] from class properties
      byte[] AssembleString();
      #endregion

   }
}

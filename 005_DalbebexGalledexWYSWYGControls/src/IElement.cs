/*
 * Raw printer line of an element, kept as text and bytes with its code type.
 */
#region


#endregion

namespace Dalbebex.Galledex.WYSWYGControls
{
	public interface IElement
	{
		string Content { get; }
		byte[] ContentArray { get; }
		string ContentUTF8 { get; }
		Enumerations.ElementCodeTypes ElementCodeType { get; }
	}
}

/*
 * An entry in the definition list used by text fields: Is tells whether it matches a key such as
 * "V,3", and GetValue produces the text shown for it, optionally shaped by extra properties.
 */
#region

using System.Globalization;

#endregion

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
	public interface IDefinitionElement : IElement
	{
		/// <summary>
		/// Default culture is seting in the host application. This culture seems to use for printing price. Not every time!
		/// </summary>
		CultureInfo DefaultCulture { get; }

		/// <summary>
		/// Format string. 
		/// If a V-Command has an array definition, this field has his own format. Otherwise it is empty and the format from calling printable will be use.
		/// </summary>
		string Format { get; }

		int Number { get; }
		string GetValue();
		string GetValue(string[] properties);
		bool Is(string definition);
	}
}

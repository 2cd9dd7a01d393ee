/*
 * Abstract base for label definition elements. Subclass constructors fill the protected-set
 * properties, and the base adds two things: matching by type code and number, and a UTF-8 view of
 * the raw content bytes. GetValue is left to each subclass, with an overload that receives extra
 * property tokens.
 */
using System;
using System.Globalization;
using System.Text;

namespace Dalbebex.Galledex.WYSWYGControls.Definitions
{
    public abstract class DefinitionBase : IDefinitionElement
    {
        #region Constructors
        public DefinitionBase()
        {
            DefaultCulture = new CultureInfo("en-US");
        }
        #endregion

        #region Interface Properties
        public LabelViewer Parent { get; protected set; }

        public string Value { get; protected set; }

        public string Content { get; protected set; }

        public byte[] ContentArray { get; protected set; }

        /// <summary>
        /// Decodes ContentArray as UTF-8 on every read, so ContentArray must already be set,
        /// because its Length is read directly.
        /// </summary>
        public string ContentUTF8 { get { return Encoding.UTF8.GetString(ContentArray, 0, ContentArray.Length); } }

        public CultureInfo DefaultCulture { get; set; }

        public Enumerations.ElementCodeTypes ElementCodeType { get; protected set; }

        public string Format { get; protected set; }

        public int Number { get; protected set; }
        #endregion

        public bool Is(string definition)
        {
            // Matches a key of the form "code,number" without regard to case, so "c,3" and "C,3"
            // both match a counter whose Number is 3. The comparison is exact, so a space after
            // the comma prevents a match.
            return definition.ToLower(CultureInfo.InvariantCulture).CompareTo(string.Format("{0},{1}", ElementCodeType.ToString().ToLower(CultureInfo.InvariantCulture), Number)) == 0;
        }

        public abstract string GetValue();

        public abstract string GetValue(string[] extraProperties);
    }
}

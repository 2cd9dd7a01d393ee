/*
 * Base for label definition elements: holds the code letter, the element number and the raw bytes.
 * Equality uses only code and number, so two elements of one class with the same code and number
 * are equal whatever their bytes.
 */
namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public abstract class BaseDefinitionElement : IElement
    {
        #region Equals

        protected bool Equals(BaseDefinitionElement other)
        {
            return ElementCode == other.ElementCode && ElementNumber == other.ElementNumber;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes number and code using 397; unchecked lets the multiplication wrap instead
                // of throwing.
                return (ElementNumber.GetHashCode() * 397) ^ ElementCode.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type must match, so elements of different classes never compare equal.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((BaseDefinitionElement)obj);
        }
        #endregion
        #region Properties

        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        /// Read from the bytes' length, so this throws while ElementBytes is null.
        /// </summary>
        public int ElementDataLength { get { return ElementBytes.Length; } }

        public byte[] ElementBytes { get; set; }

        public int ElementNumber { get; set; }
        #endregion

        public abstract byte[] AssembleString();
    }
}

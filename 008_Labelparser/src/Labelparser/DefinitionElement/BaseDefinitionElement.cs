/*
 * Common base for definition elements. An element's identity is the pair of element code and
 * element number, which Equals and GetHashCode both use. Each element keeps its script bytes and
 * can return or rebuild them through AssembleString. BaseVariableDefinitionElement adds a typed
 * value and a prompt text, which editable elements map onto their own fields, plus the label that
 * owns them.
 */
namespace Labelparser.DefinitionElement
{
    public abstract class BaseDefinitionElement : IElement
    {
        public int ElementNumber { get; set; }

        protected bool Equals(BaseDefinitionElement other)
        {
            return ElementCode == other.ElementCode && ElementNumber == other.ElementNumber;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap around instead of throwing when the build
            // checks for overflow.
            unchecked
            {
                int hashCode = ElementNumber.GetHashCode();
                hashCode = (hashCode*397) ^ ElementCode.GetHashCode();
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime types must match exactly, so two different subclasses with equal code
            // and number are not equal.
            if (obj.GetType() != GetType())
                return false;

            return Equals((BaseDefinitionElement) obj);

        }

        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        /// Computed from ElementBytes on every read, so it follows each rebuild by AssembleString;
        /// it throws if ElementBytes is null.
        /// </summary>
        public int ElementDataLength { get => ElementBytes.Length; }

        public byte[] ElementBytes { get; set; }

        public abstract byte[] AssembleString();
    }

    public abstract class BaseVariableDefinitionElement<T> : BaseDefinitionElement
    {
        public virtual T VariableContent { get; set; }

        public virtual string VariablePrompt { get; set; }

        public Label ParentLabel { get; set; }
    }
}

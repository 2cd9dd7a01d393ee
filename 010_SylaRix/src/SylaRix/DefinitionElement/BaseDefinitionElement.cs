using System;
using System.Text;

namespace SylaRix.DefinitionElement
{
    /// <summary>
    ///     A helper class for all definitions elements
    /// </summary>
    public abstract class BaseDefinitionElement : IElement
    {
        /// <summary>
        ///     Gets or sets the element code.
        /// </summary>
        /// <value>
        ///     The element code.
        /// </value>
        public ElementCodeTypes ElementCode { get; set; }

        /// <summary>
        ///     Gets the length of the element data.
        /// </summary>
        /// <value>
        ///     The length of the element data.
        /// </value>
        public int ElementDataLength
        {
            // Throws if ElementBytes is null.
            get { return ElementBytes.Length; }
        }

        /// <summary>
        ///     Gets or sets the bytes of the definition element.
        /// </summary>
        /// <value>
        ///     The bytes of the element.
        /// </value>
        public byte[] ElementBytes { get; set; }

        /// <summary>
        ///     Gets the element string.
        /// </summary>
        /// <value>
        ///     The element string.
        /// </value>
        public string ElementString
        {
            get { return Encoding.GetEncoding(1252).GetString(ElementBytes); }
        }

        /// <summary>
        ///     Assembles the string.
        /// </summary>
        /// <returns></returns>
        public abstract byte[] AssembleString();

        /// <summary>
        ///     Name of the definition element.
        ///     <para>In most cases this is a name for referencing the definition element</para>
        /// </summary>
        /// <value>
        ///     The name of the element.
        /// </value>
        public string ElementName { get; set; }

        /// <summary>
        ///     Gets or sets the label.
        /// </summary>
        /// <value>
        ///     The label.
        /// </value>
        public Label Label { get; set; }

        ///<inheritdoc />
        protected bool Equals(BaseDefinitionElement other)
        {
            // Identity is the code plus the name only, so two definitions with the same name and
            // code but different content compare equal.
            return ElementCode == other.ElementCode && string.Equals(ElementName, other.ElementName);
        }

        /// <summary>
        ///     Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        ///     A hash code for the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Throws if ElementName is null, although Equals accepts null names.
                return (ElementName.GetHashCode() * 397) ^ ElementCode.GetHashCode();
            }
        }

        ///<inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact runtime types must match; a subclass never equals its base.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((BaseDefinitionElement) obj);
        }

        /// <summary>
        /// Evaluates the definitions.
        /// </summary>
        internal abstract void EvaluateDefinitions();

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns></returns>
        internal abstract string GetValue();
    }



    /// <summary>
    ///     An abstract helper class for all definition elements
    /// </summary>
    public abstract class BaseVariableDefinitionElement<T> : BaseDefinitionElement
    {
        /// <summary>
        ///     Gets or sets the content.
        /// </summary>
        /// <value>
        ///     The content.
        /// </value>
        public virtual T VariableContent { get; set; }

        /// <summary>
        ///     Gets or sets the title.
        /// </summary>
        /// <value>
        ///     The title.
        /// </value>
        public virtual string VariablePrompt { get; set; }
    }
}

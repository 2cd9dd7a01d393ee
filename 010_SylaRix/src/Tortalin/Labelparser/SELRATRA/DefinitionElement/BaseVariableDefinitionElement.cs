namespace Tortalin.Labelparser.SELRATRA.DefinitionElement
{
    /// <summary>
    ///     Base class for all variable definitions.
    /// </summary>
    /// <typeparam name="T">Data type of the variable.</typeparam>
    public abstract class BaseVariableDefinitionElement<T> : BaseDefinitionElement
    {
        /// <summary>Gets or sets the content.</summary>
        /// <value>The content.</value>
        public virtual T VariableContent { get; set; }

        /// <summary>
        ///     Gets the value.
        /// </summary>
        /// <returns>
        ///     The value of this variable.
        /// </returns>
        internal abstract string GetValue();
    }
}

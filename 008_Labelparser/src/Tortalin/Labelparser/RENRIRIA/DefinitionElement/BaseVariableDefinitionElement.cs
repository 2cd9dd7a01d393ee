/*
 * Adds a typed editable value, a prompt string and the owning label to definition elements.
 */
namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public abstract class BaseVariableDefinitionElement<T> : BaseDefinitionElement
    {
        public virtual T VariableContent { get; set; }
        public virtual string VariablePrompt { get; set; }

        public Label ParentLabel { get; set; }
    }
}

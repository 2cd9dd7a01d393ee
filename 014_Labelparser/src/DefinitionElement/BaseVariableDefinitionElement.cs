/*
 * Abstract base for definition elements that hold a typed content value of type T, a prompt string
 * and a link back to the owning Label; content and prompt are overridable properties.
 */
namespace Labelparser.DefinitionElement
{
    public abstract class BaseVariableDefinitionElement<T> : BaseDefinitionElement
    {
        private T variableContent;
        private string variablePrompt; 
        private Label parentLabel;
        public virtual T VariableContent
        {
            get { return variableContent; }
            set { variableContent = value; }
        }
        public virtual string VariablePrompt
        {
            get { return variablePrompt; }
            set { variablePrompt = value; }
        }
        public Label ParentLabel
        {
            get { return parentLabel; }
            set { parentLabel = value; }
        }
    }
}

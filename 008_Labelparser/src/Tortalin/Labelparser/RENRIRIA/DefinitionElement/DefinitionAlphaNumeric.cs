/*
 * Text element of code A. The constructor parses "number,title,default" from the property text,
 * and validation runs through Title (at most 60 UTF-8 bytes) and DefaultValue (at most 40
 * characters). VariableContent and VariablePrompt map onto the default value and title, so edits
 * through them pass the same checks. AssembleString rebuilds "A,number,title,content" as UTF-8 and
 * replaces ElementBytes with it.
 */
using System;
using System.Linq;
using System.Text;

namespace Tortalin.Labelparser.RENRIRIA.DefinitionElement
{
    public sealed class DefinitionAlphaNumeric : BaseVariableDefinitionElement<string>
    {
        /// <summary>
        /// Backing store of DefaultValue; writing this field directly skips the 40-character check.
        /// </summary>
        public string defaultValue;
        private string title;

        public DefinitionAlphaNumeric(string properties, byte[] elementBytes, Label parentLabel)
        {
            ParentLabel = parentLabel;
            ElementCode = ElementCodeTypes.A;
            ElementBytes = elementBytes;
            parseProperties(properties);
        }

        private void parseProperties(string properties)
        {
            try
            {
                string[] splittedProperties = properties.Split(',');

                ElementNumber = int.Parse(splittedProperties[0]);
                Title = splittedProperties[1];
                DefaultValue = "";
                // Every field after the title is joined back with commas, so a default containing
                // commas survives. For example, "2,Name,a,b" gives Title "Name" and DefaultValue
                // "a,b". The length check runs on each append and throws once the text passes 40
                // characters.
                for (int i = 2; i < splittedProperties.Length; i++)
                {
                    if (i > 2)
                        DefaultValue += ",";
                    DefaultValue += splittedProperties[i];
                }
            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing an alphanumeric element: " + properties, e);
            }
        }

        public override byte[] AssembleString()
        {
            StringBuilder builder = new StringBuilder(100);
            // ElementCode is appended as its enum name, so the output starts with "A".
            builder.Append(ElementCode).Append(",").Append(ElementNumber).Append(",").Append(Title).Append(",").Append(VariableContent);
            var array = Encoding.UTF8.GetBytes(builder.ToString());
            ElementBytes = array;
            return array;
        }

        #region Properties

        public string Title
        {
            get { return title; }
            set
            {
                // Counts UTF-8 bytes, so 30 two-byte characters already reach the limit of 60.
                if (Encoding.UTF8.GetByteCount(value) > 60)
                    throw new LabelException("The Title of an alphanumeric element cannot have more than 60 utf-8 bytes");
                title = value;
            }
        }

        public string DefaultValue
        {
            get { return defaultValue; }
            set
            {
                // This limit counts UTF-16 characters, unlike Title, which counts UTF-8 bytes.
                if (Convert.ToString(value).Length > 40)
                    throw new LabelException(" The defaulValue of an alphanumeric element cannot have more than 40 characters");
                defaultValue = value;
            }
        }

        public override string VariableContent { get { return defaultValue; } set { DefaultValue = value; } }
        public override string VariablePrompt { get { return Title; } set { Title = value; } }
        #endregion
    }
}

/*
 * Editable alphanumeric definition. It parses the element number, title and default value from the
 * property string, and rebuilds its script entry from the current values. VariablePrompt and
 * VariableContent are routed to Title and DefaultValue, so writes through the base type pass the
 * same length checks. AssembleString also replaces ElementBytes, so ElementDataLength follows the
 * last rebuild.
 */
using System;
using System.Text;

namespace Labelparser.DefinitionElement
{
    public sealed class DefinitionAlphaNumeric : BaseVariableDefinitionElement<string>
    {
        private string title;
        public string defaultValue;
      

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

                var splittedProperties = properties.Split(',');
                ElementNumber = int.Parse(splittedProperties[0]);
                // A title longer than 60 UTF-8 bytes throws LabelException here, and the catch
                // below wraps it in another LabelException.
                Title = splittedProperties[1];
                // The default value may itself contain commas, so every field from index 2 on is
                // rejoined. For example "1,Lot,AB,C" gives "AB,C".
                DefaultValue = string.Join(",", splittedProperties, 2, splittedProperties.Length - 2);
            }
            catch (Exception e)
            {
                throw new LabelException("Error while parsing an alphanumeric element: " + properties, e);
            }
        }

        public override byte[] AssembleString()
        {
            var content = new StringBuilder(100);
            // Writes the enum name of the code as the leading letter; for example element 3, title
            // "Lot" and content "ABC" give "A,3,Lot,ABC".
            content.Append(ElementCode).Append(",").Append(ElementNumber).Append(",").Append(Title).Append(",").Append(VariableContent);
            var csvdatastring = Encoding.UTF8.GetBytes(content.ToString());
            ElementBytes = csvdatastring;
            return csvdatastring;
        }


        public string Title
        {
            get { return title ; }
            set
            {
                // The limit counts bytes, not characters: thirty characters that take two bytes
                // each reach it exactly.
                if (Encoding.UTF8.GetByteCount(value) > 60)
                    throw new LabelException("The Title of an alphanumeric element cannot have more than 60 utf-8 bytes");

                this.title = value;
            }
        }

        public string DefaultValue
        {
            get { return defaultValue; }
            set
            {
                if ( Convert.ToString(value).Length > 40 )
                    throw new LabelException(" The defaulValue of an alphanumeric element cannot have more than 40 characters");

                this.defaultValue = value;
            }
        }

         
        public override string VariableContent
        {
            // Reads the field directly but writes through DefaultValue, so the 40-character limit
            // also applies to VariableContent.
            get { return defaultValue; }
            set { DefaultValue = value; }
        }

        public override string VariablePrompt
        {
            get { return Title; }
            set { Title = value; }
        }

        
    }
}

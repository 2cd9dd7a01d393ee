namespace SylaRix.DefinitionElement
{
    using System;
    using System.Text;
    using System.Collections.Generic;

    /// <summary>
    ///     Defines a formula. This formula can contain constant and/or variables. Allowed operators: +,-,*,\,&
    /// </summary>
    public sealed class DefinitionFormula : BaseVariableDefinitionElement<string>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DefinitionFormula" /> class.
        /// </summary>
        /// <param name="label">The label.</param>
        /// <param name="elementBytes">The byte array of this element.</param>
        /// <param name="properties">The properties of this element.</param>
        public DefinitionFormula(Label label, string properties, byte[] elementBytes)
        {
            this.Label = label;

            this.ElementCode = ElementCodeTypes.VF;
            this.ElementBytes = elementBytes;
            // Parts: [0] element name, [1] precision, decimal char, padding data and the first
            // formula token, then one formula token per further part.
            string[] parts = properties.Split(Label.cTAB);
            this.ParseProperties(parts);
        }

        /// <summary>
        ///     Gets or sets the precision.
        /// </summary>
        /// <value>
        ///     The precision.
        /// </value>
        public int Precision { get; set; }

        /// <summary>
        ///     Gets or sets the decimal char.
        /// </summary>
        /// <value>
        ///     The decimal char.
        /// </value>
        public char DecimalChar { get; set; } = '.';

        /// <summary>
        ///     Gets or sets the padding.
        /// </summary>
        /// <value>
        ///     The padding.
        /// </value>
        public Padding Padding { get; set; }

        /// <summary>
        ///     Gets or sets the length of the pad.
        /// </summary>
        /// <value>
        ///     The length of the pad.
        /// </value>
        public int PadLength { get; set; }

        /// <summary>
        /// Tokens as stored in the file, e.g. "VC..." for an element reference, "F..." for free
        /// text, or either prefixed by an operator. EvaluateDefinitions turns them into Formula.
        /// </summary>
        private List<string> FormulaContent { get; set; } = new List<string>();

        /// <summary>
        ///     Gets or sets the formula.
        /// </summary>
        /// <value>
        ///     The formula.
        /// </value>
        public List<object> Formula { get; set; } = new List<object>();

        /// <summary>
        ///     Gets or sets the padding char.
        /// </summary>
        /// <value>
        ///     The padded character.
        /// </value>
        public char PadChar { get; set; } = ' ';

        /// <summary>
        ///     Gets the value.
        /// </summary>
        /// <value>
        ///     The value of this formula.
        /// </value>
        public string Value => this.GetValue();

        /// <summary>
        ///     Assembles the string.
        /// </summary>
        /// <returns>
        ///     The formula element as array of bytes.
        /// </returns>
        public override byte[] AssembleString()
        {
            StringBuilder formula = new StringBuilder();

            // -----------------------------------------------
            //  02 - Variable Formula Field
            // -----------------------------------------------
            //  Format  :  <ESC><VC><SEL><VC11 ... VC26><TAB><nn><d><?><VCP1...VCP4><formula>
            //  <ESC>       1
            //  <SEL>       2
            //  <VC11 ..    12-25
            //  .. VC26>
            //  <TAB>       26
            //  <nn>        27-28
            //  <d>         29
            //  <@>         30 =  0  Intervening spaces (<SP>) in the field name are not permitted.
            //  <@> + <P>   30 =  L  The shorter content string is padded with the specified characters (include leading spaces in the field name) on the left hand side.
            //  <@> + <P>   30 =  R  The shorter content string is padded with the specified characters (include leading spaces in the field name) on the right hand side.
            //  <P>         31
            //  <VCP ..     32-35
            //  .. VCP6>
            //  <Pre ..     35 - ?
            //  .. fix>
            //  <TAB>
            // -----------------------------------------------
            formula.Append(Label.cESC.ToString() + this.ElementCode.ToString()).Append(this.ElementName).Append(Label.cTAB).Append(this.Precision.ToString("00"));
            // Precision is written as two digits and the decimal char as one, matching
            // Substring(0, 2) and Substring(2, 1) in ParseProperties.
            formula.Append(this.DecimalChar.ToString());
            if (this.Padding == Padding.PadToMinLengthOnLeftSideOfContent)
            {
                formula.Append("L");
            }
            else if (this.Padding == Padding.PadToMinLengthOnRightSideOfContent)
            {
                formula.Append("R");
            }
            else
            {
                formula.Append("0");
            }

            // Formula is rebuilt into stored tokens. An operator is not written alone; it is kept
            // and prefixed to every following operand until another operator replaces it, so [a,
            // "+", b, c] gives a, +b, +c.
            List<string> formulaContent = new List<string>();
            string op = "";
            foreach (object obj in this.Formula)
            {
                var element = obj as BaseDefinitionElement;
                // Definition elements are written as element code plus name, the key GetElement
                // matches on when reading back.
                if (element != null)
                {
                    // it's a BaseDefinitionElement Type
                    formulaContent.Add(op + element.ElementCode.ToString() + element.ElementName);
                }
                else if (IsOperator(obj.ToString()))
                {
                    // it's an operator
                    op = obj.ToString();
                }
                else
                {
                    // it's a freevariable
                    formulaContent.Add(op + "F" + obj?.ToString());
                }
            }

            this.FormulaContent = formulaContent;

            var content = "";
            foreach (string element in this.FormulaContent)
            {
                // Each token is followed by a tab, so a trailing tab sits before the closing tab
                // added below.
                content += element + Label.cTAB;
            }

            this.VariableContent = content;
            formula.Append(this.PadChar).Append(this.PadLength.ToString("0000")).Append(this.VariableContent).Append(Label.cTAB);

            string buffer = this.ElementString;
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(formula.ToString());
            this.ElementBytes = bytes;
            return bytes;
        }

        /// <summary>
        ///     Evaluates the definitions.
        /// </summary>
        internal override void EvaluateDefinitions()
        {
            // Formula is rebuilt from FormulaContent, so this must run after every element of the
            // label is parsed, or references to later elements are not found.
            this.Formula = new List<object>();
            foreach (string item in this.FormulaContent)
            {
                // Only a token starting with F is free text; "&F..." is handled below as an
                // operator followed by free text.
                if (item.StartsWith("F"))
                {
                    // free variables
                    this.Formula.Add(item.Substring(1));
                }
                else
                {
                    // normal variables
                    string tempItem = item;

                    // An operator followed by F is tested first so that in "&Fxyz" the F marker is also stripped.
                    if (tempItem.Length > 1 && IsOperator(tempItem.Substring(0, 1)) && tempItem[1] == 'F')
                    {
                        this.Formula.Add(tempItem.Substring(0, 1));
                        tempItem = item.Substring(2);
                    }
                    else if (tempItem.Length > 0 && IsOperator(tempItem.Substring(0, 1)))
                    {
                        this.Formula.Add(tempItem.Substring(0, 1));
                        tempItem = item.Substring(1);
                    }

                    // Only codes that are exactly two letters can match; the one-letter and
                    // three-letter cases in TryToGetElementCodeType never match because it always
                    // compares two characters.
                    switch (TryToGetElementCodeType(tempItem))
                    {
                        case ElementCodeTypes.VI:
                        case ElementCodeTypes.VC:
                        case ElementCodeTypes.VD:
                        case ElementCodeTypes.VF:
                        case ElementCodeTypes.VX:
                            var element = this.GetElement(tempItem);
                            // A reference that matches no element of the label is dropped from
                            // Formula.
                            if (element != null)
                            {
                                this.Formula.Add(element);
                            }

                            break;
                        default:
                            this.Formula.Add(tempItem);
                            break;
                    }
                }
            }
        }

        /// <summary>
        ///     Gets the value.
        /// </summary>
        /// <returns>
        ///     The value of this formula;
        /// </returns>
        internal override string GetValue()
        {
            string stringValue = "";
            foreach (object obj in this.Formula)
            {
                if (obj is DefinitionVariable)
                {
                    var variable = obj as DefinitionVariable;
                    // Definition elements appear by name, operators bare and everything else
                    // quoted, e.g. [a, "&", "x"] becomes a & "x".
                    stringValue += " " + variable.ElementName;
                }
                else if (obj is DefinitionFreeVariable)
                {
                    var variable = obj as DefinitionFreeVariable;
                    stringValue += " " + variable.ElementName;
                }
                else if (obj is DefinitionCounter)
                {
                    var variable = obj as DefinitionCounter;
                    stringValue += " " + variable.ElementName;
                }
                else if (obj is DefinitionDate)
                {
                    var variable = obj as DefinitionDate;
                    stringValue += " " + variable.ElementName;
                }
                else if (obj is DefinitionFormula)
                {
                    var variable = obj as DefinitionFormula;
                    stringValue += " " + variable.ElementName;
                }
                else if (obj.ToString() == "+" || obj.ToString() == "-" || obj.ToString() == "*" || obj.ToString() == "\\" || obj.ToString() == "&")
                {
                    // an operator without quote chars
                    stringValue += " " + obj.ToString();
                }
                else
                {
                    stringValue += " \"" + obj + "\"";
                }
            }

            // Line breaks and barcode function markers are turned into brace tokens, and quotes
            // around a lone token are then removed, so a free text that is only a CR shows as {CR}
            // and not as "{CR}".
            stringValue = stringValue.Replace("\r", "{CR}");
            stringValue = stringValue.Replace("\n", "{LF}");

            stringValue = stringValue.Replace("\\<FNC1>", "{FNC1}");
            stringValue = stringValue.Replace("\\<C128_FNC1>", "{FNC2}");
            stringValue = stringValue.Replace("\\<C128_FNC3>", "{FNC3}");
            stringValue = stringValue.Replace("\\<C128_FNC4>", "{FNC4}");

            stringValue = stringValue.Replace("\"{CR}\"", "{CR}");
            stringValue = stringValue.Replace("\"{LF}\"", "{LF}");

            stringValue = stringValue.Replace("\"{FNC1}\"", "{FNC1}");
            stringValue = stringValue.Replace("\"{FNC2}\"", "{FNC2}");
            stringValue = stringValue.Replace("\"{FNC3}\"", "{FNC3}");
            stringValue = stringValue.Replace("\"{FNC4}\"", "{FNC4}");
            // Every part starts with a space, so the first character is removed. With an empty
            // Formula the string is empty and is returned as is.
            stringValue = stringValue.Length > 0 ? stringValue.Substring(1) : stringValue;

            return stringValue;
        }

        /// <summary>
        ///     Gets the element with the specified item.
        /// </summary>
        /// <param name="item">The item's id.</param>
        /// <returns>
        ///     The <see cref="BaseDefinitionElement"/>, if it's contained in the <see cref="Label"/>.
        /// </returns>
        private BaseDefinitionElement GetElement(string item)
        {
            // The first element whose code plus name equals the item wins.
            foreach (BaseDefinitionElement element in this.Label.DefinitionElements)
            {
                if (element.ElementCode + element.ElementName == item)
                {
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        ///     Try to get element code type.
        /// </summary>
        /// <param name="elementCodeCharacter">The element code character.</param>
        /// <returns>
        ///     The element code type if found. Otherwise <see cref="ElementCodeTypes.UNKNOWN">UNKNOWN</see>.
        /// </returns>
        private static ElementCodeTypes TryToGetElementCodeType(string elementCodeCharacter)
        {
            // Shorter strings give UNKNOWN, and the caller then keeps them as plain text.
            if (elementCodeCharacter.Length > 1)
            {
                string twoLetters = elementCodeCharacter.Substring(0, 2);
                switch (twoLetters)
                {
                    case "VI":
                        return ElementCodeTypes.VI;
                    case "VC":
                        return ElementCodeTypes.VC;
                    case "VD":
                        return ElementCodeTypes.VD;
                    case "VF":
                        return ElementCodeTypes.VF;
                    case "VX":
                        return ElementCodeTypes.VX;
                    case "T":
                        return ElementCodeTypes.T;
                    case "B":
                        return ElementCodeTypes.B;
                    case "G":
                        return ElementCodeTypes.G;
                    case "L":
                        return ElementCodeTypes.L;
                    case "X07":
                    case "S":
                        return ElementCodeTypes.X;
                    case "Q":
                        return ElementCodeTypes.Q;
                }
            }

            return ElementCodeTypes.UNKNOWN;
        }

        /// <summary>
        ///     Parses the properties.
        /// </summary>
        /// <param name="properties">The properties string.</param>
        /// <exception cref="LabelException">If an error occur by parsing.</exception>
        private void ParseProperties(string[] properties)
        {
            try
            {
                //  106UNI1500 2 .2S0000214
                // A 06 UNI1500 02 .2S0000214  {CR}
                // variabler freier Text
                // 06 = Nummer der Variablen
                // LenofStr.........              <003  max. 3 Stellen
                // = 02
                // DecimalChar...... TAB.         <002 2 Stellen
                // = .2
                // -------------------------------------------------------
                // VarSetPos.........              <003  max. 3 Stellen
                // = S00008
                // variabler Counter
                // 14 = Nummer der Variablen
                // LenofStr.........  00 9
                // WriteDir......... 0
                // FillChar......... TAB        <001 1 Stelle
                // = {TAB}
                // VarSetPos ............          <003  max. 3 Stellen
                // ="000C0002" 0002
                this.ElementName = properties[0];

                // pn - precision: 0...36
                this.Precision = Convert.ToInt32(properties[1].Substring(0, 2));

                // '.' or ...
                this.DecimalChar = properties[1].Substring(2, 1)[0];

                // Holds the padding letter at 0, pad char at 1, four-digit length at 2 to 5, and
                // from 6 the first formula token.
                string paddingArea = properties[1].Substring(3);

                // 0 - no padding
                // L - Prefix on the left
                // R - Prefix on the right
                if (paddingArea.StartsWith("0"))
                {
                    this.Padding = Padding.AssertMinLength;
                }
                else if (paddingArea.StartsWith("L"))
                {
                    this.Padding = Padding.PadToMinLengthOnLeftSideOfContent;
                }
                else if (paddingArea.StartsWith("R"))
                {
                    this.Padding = Padding.PadToMinLengthOnRightSideOfContent;
                }

                //    n = Length for Display (01...40)
                this.PadChar = paddingArea.Substring(1, 1)[0];
                this.PadLength = Convert.ToInt32(paddingArea.Substring(2, 4));

                // formula
                this.FormulaContent.Add(Functions.DeUnicode(paddingArea.Substring(6)));

                // Empty parts, such as the one after the trailing tab written by AssembleString,
                // are skipped.
                for (int i = 2; i < properties.Length; i++)
                {
                    if (properties[i] != "")
                    {
                        this.FormulaContent.Add(Functions.DeUnicode(properties[i]));
                    }
                }

                foreach (string s in this.FormulaContent)
                {
                    // VariableContent holds the tokens joined without separators; AssembleString
                    // replaces it with the tab-separated form.
                    this.VariableContent += s;
                }
            }
            catch (Exception exception)
            {
                // The message holds the properties, joined by TAB.
                throw new LabelException("Error while parsing an alphanumeric element: " + string.Join(Label.cTAB.ToString(), properties), exception);
            }
        }

        private bool IsOperator(string op)
        {
            return op == "&" || op == "+" || op == "-" || op == "*" || op == "\\";
        }
    }
}

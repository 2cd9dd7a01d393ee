/*
 * Evaluates a text expression of numbers, double-quoted text, variable names, parenthesized
 * groups, the operators + - * / & and the prefix function mod10, and returns the result as a
 * string. GetResult tokenizes through SplitExpression, which evaluates each group by a recursive
 * GetResult and swaps variable names for their VariableList values. It then collapses operators
 * pass by pass through CalculateOperatorPairs, which hands each pair to Calculate. Operands that
 * name a data source of Formula are kept as text around the operator instead of being computed.
 * Nested runs share VariableList, Formula and both status flags, and any exception makes a run
 * return "0".
 */
using Tortalin.Common.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace PrinterDriverDLL.DataSources.Sources.Helpers
{
    /// <summary>
    /// Este es el Contenido para la Clase (CalcExecuter).
    /// </summary>
    public class CalcExecuter
    {
        private bool _lastActionOk = false;
        /// <summary>
        /// Set true by every run that fails, also a nested one for a group in parentheses whose
        /// "0" the outer run goes on with; IsExpressionValid clears it before its run.
        /// </summary>
        private bool _anyRunFailed = false;
        /// <summary>
        /// GetResult runs one CalculateOperatorPairs pass per name here, before any arithmetic. A
        /// name must be its own token, and the token after it is its only argument: in mod10(123)
        /// the group has already become 123.
        /// </summary>
        private readonly string[] FUNCTION_NAMES = { "mod10" };
        private char _commaChar = '.';
        private string _outputString = "0.#####";
        private int _precision = 2;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="expression"></param>
        public CalcExecuter(string expression)
        {
            Expression = expression;
            InitVariables();
            RefreshFormatSequence();
        }

        /// <summary>
        /// Creates an empty VariableList, as the expression constructor also does; it can be
        /// replaced through the property.
        /// </summary>
        public CalcExecuter()
        {
            Expression = string.Empty;
            InitVariables();
            RefreshFormatSequence();
        }

        /// <summary>
        /// Searched by exact, case-sensitive Name while tokenizing and again for each operand in
        /// Calculate; when a name repeats, the last entry wins.
        /// </summary>
        public List<CalcVariable> VariableList { get; set; }

        /// <summary>
        /// Calc Precision
        /// </summary>
        public int Precision
        {
            get { return _precision; }
            set
            {
                _precision = value;
                RefreshFormatSequence();
            }
        }

        /// <summary>
        /// Calc Expression
        /// </summary>
        public string Expression { get; set; }
        /// <summary>
        /// Caracter que representa la coma de los decimales segun la cultura del sistema
        /// </summary>
        public char CommaChar
        {
            get { return _commaChar; }
            set
            {
                _commaChar = value;
                RefreshFormatSequence();
            }
        }

        /// <summary>
        /// Verifica si la expresion es valida
        /// </summary>
        public bool IsExpressionValid
        {
            get
            {
                _lastActionOk = false;
                _anyRunFailed = false;
                // Reading this property runs a full evaluation of Expression every time and throws
                // the text away, so it also logs whatever exceptions GetResult would.
                GetResult();
                return _lastActionOk && !_anyRunFailed;
            }
        }

        public Formula Formula { get; set; }

        private void InitVariables()
        {
            VariableList = new List<CalcVariable>();
        }

        private void RefreshFormatSequence()
        {
            // Rounds and pads to exactly _precision decimals: at 2, 2/3 gives 0.67 and 5 gives
            // 5.00. A negative precision throws here, because a string cannot be built with a
            // negative count.
            _outputString = "0." + new string('0', _precision);
        }

        public string GetResult()
        {
            return GetResult(Expression);
        }

        /// <summary>
        /// Evaluates by repeatedly collapsing operator tokens in a fixed order: functions, then
        /// "*", "/", "+", "-", and "&amp;" last, so joining text happens after all arithmetic. Each
        /// pair "*" and "/" is reduced together from left to right, as are "+" and "-";
        /// "8/2*2" gives 8.
        /// </summary>
        public string GetResult(string p)
        {
            var n = 0;
            var res = string.Empty;
            var expA = new List<string>(15);

            _lastActionOk = false;

            try
            {
                // Tokenizing already evaluates every parenthesized group and substitutes variable
                // values, so the passes below see only flat tokens such as 2, +, 3, *, 4.
                expA.AddRange(SplitExpression(p));

                //  ---------------------------> FUNCTIONS <----------------------------
                //Recorremos en todos los formatos
                for (var i = 0; FUNCTION_NAMES.Length > i; i++)
                    CalculateOperatorPairs(FUNCTION_NAMES[i], expA);
                
                // ---------------------------> MULT AND DIVIDE <----------------------------
                // Buscamos multiplicaciones/divisiones
                CalculateOperatorPairs("*", expA);
                // "*" above already reduced every "/" in left-to-right order.
                CalculateOperatorPairs("/", expA);

                // ---------------------------> ADD AND SUBTRACT <----------------------------
                // Buscamos sumas y restas
                CalculateOperatorPairs("+", expA);
                // Likewise "+" above already reduced every "-" in left-to-right order.
                CalculateOperatorPairs("-", expA);

                // ---------------------------> COMPOSE <----------------------------
                // Buscamos concatenacion
                CalculateOperatorPairs("&", expA);

                // ---------------------------> GET RESULT <----------------------------
                //Vemos que tenemos
                res = string.Empty;

                // Whatever is left is joined with no separator. Normally that is one token, but
                // operands with no operator between them also end up here, so a quoted a followed
                // by b gives ab.
                for (n = 0; n < expA.Count; n++)
                {
                    res += expA[n];
                }

                _lastActionOk = true;
            }
            catch(Exception ex)
            {
                // Every failure is logged and reported as "0", the same text that the valid
                // expression 0 returns, so only IsExpressionValid tells the two apart. A trailing
                // operator such as 1+ fails this way, because it indexes past the token list.
                Logger.Log(ex, "", this);
                _lastActionOk = false;
                _anyRunFailed = true;
                res = "0";
            }

            // Quote handling runs after the join, and also on a failed run's "0". A
            // backslash-quote pair survives as a plain quote through the placeholder, every other
            // double quote is dropped, and the outer blanks are trimmed, so a quoted abc gives
            // abc.
            res = res.Replace("\\\"", "%BEGINCHAR%");
            res = res.Replace("\"", "");
            return res.Replace("%BEGINCHAR%", "\"").Trim();
        }

        /// <summary>
        /// Finds the leftmost token equal to nOperator or its pair and replaces the left operand,
        /// operator and right operand with Calculate's result. It then restarts the scan from the
        /// beginning, so reductions happen left to right: with * on 2, +, 3, *, 4 the list becomes
        /// 2, +, 12.00. A function name has no left operand, so only the name and its argument are
        /// replaced.
        /// </summary>
        private void CalculateOperatorPairs(string nOperator, List<string> express)
        {
            int i;
            var auxRes = string.Empty;

            for (i = 0; i < express.Count; i++)
                // Buscamos el simbolo
                if (express[i] == nOperator || express[i] == PairedOperator(nOperator))
                {
                    // Adopting the matched token keeps both members of the pair matching for the
                    // rest of the scan, because PairedOperator maps each one back to the other.
                    nOperator = express[i];
                    if (i > 0 && IsFunction(nOperator) == false)
                    {
                        auxRes = Calculate(express[i - 1], nOperator, express[i + 1]);

                        express.RemoveAt(i + 1);
                        express.RemoveAt(i);
                        express.RemoveAt(i - 1);
                        express.Insert(i - 1, auxRes);
                    }
                    else
                    {
                        //function
                        auxRes = Calculate(string.Empty, nOperator, express[i + 1]);

                        express.RemoveAt(i + 1);
                        express.RemoveAt(i);
                        express.Insert(i, auxRes);
                    }

                    //si se hizo algun cambio regresamos al principio
                    i = -1;
                }
        }

        /// <summary>
        /// Each operand is first replaced by its VariableList value if it names one. In the
        /// arithmetic cases, two numbers not marked by n1IsDate or n2IsDate are computed as float
        /// and formatted with _outputString. If one side is marked, the pair is written back as
        /// text, with the numeric side re-read and printed using float's default current-culture
        /// format. With no number and no mark, result stays empty, so a quoted x plus 1 gives an
        /// empty string.
        /// </summary>
        private string Calculate(string n1, string nOperator, string n2)
        {
            // Character code 11 goes between a marked operand and the operator in the text kept
            // for data sources.
            char white = Convert.ToChar(11);

            n1 = getVarValue(n1.Trim());
            n2 = getVarValue(n2.Trim());

            bool n1IsDate = false;
            bool n2IsDate = false;

            // An operand equal to a data source's Name is marked and replaced by the driver's
            // prefixed form of that name. Every entry in the list is checked; the loop does not
            // stop at the first match.
            if (this.Formula != null && this.Formula.DataSourceList != null)
            {
                foreach (DataSourceProxy dataSource in this.Formula.DataSourceList)
                {
                    if (dataSource != null && n1 == dataSource.Name)
                    {
                        n1IsDate = true;
                        n1 = PrinterDriver.CurrentDriver.GetVariablePrefix(dataSource, n1);
                    }

                    if (dataSource != null && n2 == dataSource.Name)
                    {
                        n2IsDate = true;
                        n2 = PrinterDriver.CurrentDriver.GetVariablePrefix(dataSource, n2);
                    }
                }
            }

            nOperator = nOperator.Trim();
            var result = string.Empty;

            switch (nOperator)
            {
                // A zero divisor does not throw: float division yields infinity, and the format
                // writes it as the invariant infinity text.
                case "/":
                    // Numbers are parsed with the invariant culture, so "." is always the decimal
                    // separator in input; output uses _outputString, so 1/3 at precision 2 gives
                    // "0.33" (also formatted with the invariant culture).
                    if ((IsNumeric(n1) && IsNumeric(n2)) && n1IsDate == false && n2IsDate == false)
                        result = (float.Parse(n1, CultureInfo.InvariantCulture) /
                                 float.Parse(n2, CultureInfo.InvariantCulture)).ToString(_outputString, CultureInfo.InvariantCulture);
                    else if ((n1IsDate == false && IsNumeric(n1)) && n2IsDate)
                        result = float.Parse(n1, CultureInfo.InvariantCulture) + white.ToString() + "/" + n2;
                    else if ((n2IsDate == false && IsNumeric(n2)) && n1IsDate)
                        result = n1 + white.ToString() + "/" + float.Parse(n2, CultureInfo.InvariantCulture);
                    else if (n1IsDate && n2IsDate)
                        result = n1 + white.ToString() + "/" + n2;
                    break;

                case "*":
                    if ((IsNumeric(n1) && IsNumeric(n2)) && n1IsDate == false && n2IsDate == false)
                        result = (float.Parse(n1, CultureInfo.InvariantCulture) *
                                 float.Parse(n2, CultureInfo.InvariantCulture)).ToString(_outputString, CultureInfo.InvariantCulture);
                    else if ((n1IsDate == false && IsNumeric(n1)) && n2IsDate)
                        result = float.Parse(n1, CultureInfo.InvariantCulture) + white.ToString() + "*" + n2;
                    else if ((n2IsDate == false && IsNumeric(n2)) && n1IsDate)
                        result = n1 + white.ToString() + "*" + float.Parse(n2, CultureInfo.InvariantCulture);
                    else if (n1IsDate && n2IsDate)
                        result = n1 + white.ToString() + "*" + n2;
                    break;

                case "+":
                    if ((IsNumeric(n1) && IsNumeric(n2)) && n1IsDate == false && n2IsDate == false)
                        result = (float.Parse(n1, CultureInfo.InvariantCulture) +
                                 float.Parse(n2, CultureInfo.InvariantCulture)).ToString(_outputString, CultureInfo.InvariantCulture);
                    else if ((n1IsDate == false && IsNumeric(n1)) && n2IsDate)
                        result = float.Parse(n1, CultureInfo.InvariantCulture) + white.ToString() + "+" + n2;
                    else if ((n2IsDate == false && IsNumeric(n2)) && n1IsDate)
                        result = n1 + white.ToString() + "+" + float.Parse(n2, CultureInfo.InvariantCulture);
                    else if (n1IsDate && n2IsDate)
                        result = n1 + white.ToString() + "+" + n2;
                    break;

                case "-":
                    if ((IsNumeric(n1) && IsNumeric(n2)) && n1IsDate == false && n2IsDate == false)
                        result = (float.Parse(n1, CultureInfo.InvariantCulture) -
                                 float.Parse(n2, CultureInfo.InvariantCulture)).ToString(_outputString, CultureInfo.InvariantCulture);
                    else if ((n1IsDate == false && IsNumeric(n1)) && n2IsDate)
                        result = float.Parse(n1, CultureInfo.InvariantCulture) + white.ToString() + "-" + n2;
                    else if ((n2IsDate == false && IsNumeric(n2)) && n1IsDate)
                        result = n1 + white.ToString() + "-" + float.Parse(n2, CultureInfo.InvariantCulture);
                    else if (n1IsDate && n2IsDate)
                        result = n1 + white.ToString() + "-" + n2;
                    break;

                // Plain concatenation of the operands' text. Because & is reduced last, a quoted n
                // followed by &1+1 gives n2.00.
                case "&":
                    result = n1 + n2;
                    break;

                case "mod10":
                    // The argument is evaluated once more before its check digit is computed.
                    result = calculateMod10(GetResult(cleanFunctionArgs(n2)));
                    break;

                case "substr":
                    
                    result = CalculateSubstr(cleanFunctionArgs(n2));
                    break;

                case "replace":
                    result = calculateReplace(cleanFunctionArgs(n2));
                    break;

                case "toupper":
                    result = GetResult(cleanFunctionArgs(n2)).ToUpper();
                    break;
                case "tolower":
                    result = GetResult(cleanFunctionArgs(n2)).ToLower();
                    break;

                // Any other operator text collapses the pair to an empty string.
                default:
                    result = string.Empty;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Numeric value types and bool count as numeric. Strings are tried with double.Parse under
        /// the current culture, unlike the invariant-culture parsing in Calculate, so " 12 " and
        /// 1e3 pass while blank text, null and DateTime do not.
        /// </summary>
        public static bool IsNumeric(object expression)
        {
            if (expression == null || expression is DateTime)
                return false;

            if (expression is short || expression is int || expression is long || expression is decimal ||
                expression is float || expression is double || expression is bool)
                return true;

            try
            {
                if (expression is string && (expression.ToString().Trim().Length == 0))
                    return false;

                if (expression is string)
                    double.Parse(expression as string);
                else
                    double.Parse(expression.ToString());

                return true;
            }
            catch
            { } // just dismiss errors but return false

            return false;
        }

        /// <summary>
        /// Strips leading and trailing '(' and blanks, then one trailing ')': (1,2,3) becomes
        /// 1,2,3.
        /// </summary>
        private string cleanFunctionArgs(string s)
        {
            s = s.Trim(new[] { '(', ' ' });

            if (s.EndsWith(")"))
                s = s.Substring(0, s.Length - 1);

            return s;
        }

        /// <summary>
        /// Needs exactly three comma-separated parts and returns an empty string otherwise. Only
        /// the first part is evaluated; the other two are used as written, blanks included, and an
        /// empty search part makes String.Replace throw.
        /// </summary>
        private string calculateReplace(string inp)
        {
            var args = inp.Split(",".ToCharArray());

            if (args.Length == 3)
            {
                var inpV = GetResult(args[0]);
                var s1 = (args[1]);
                var s2 = (args[2]);

                return inpV.Replace(s1, s2);
            }

            return "";
        }

        /// <summary>
        /// Takes text, a 1-based start and a length, reading the last two through Val. With a
        /// quoted ABCDE, 2 and 3 it gives BCD. A range that falls outside the text, a start of 0,
        /// or a count other than three parts gives an empty string.
        /// </summary>
        private string CalculateSubstr(string inp)
        {
            var result = string.Empty;
            var args = inp.Split(",".ToCharArray());

            if (args.Length == 3)
            {
                var inpV = GetResult(args[0]);
                var start = Val(args[1]);
                var length = Val(args[2]);

                if (start > 0 && length > 0 && ((start - 1 + length <= inpV.Length)))
                    return (inpV.Substring(start - 1, length));
            }

            return result;
        }

        /// <summary>
        /// Joins every run of digits and parses the result, ignoring signs and all other
        /// characters. So a1b2 gives 12, -3 gives 3, text without digits gives 0, and more digits
        /// than an int can hold throws OverflowException.
        /// </summary>
        public static int Val(string value)
        {
            var output = string.Empty;

            foreach (Match match in Regex.Matches(value, @"\d+"))
            {
                output += match.ToString();
            }

            if (output == "")
                output = "0";

            return Int32.Parse(output);
        }

        /// <summary>
        /// Weights the digits 3 and 1 alternately, starting with 3 on the rightmost, then returns
        /// what brings the sum up to a multiple of ten. For 123 the sum is 3*3 + 2*1 + 1*3 = 14,
        /// which gives 6; a sum ending in 0 gives 0.
        /// </summary>
        private string calculateMod10(string sin)
        {
            var i = 0;
            var r = 0L;
            var f = new byte[] { 1, 3 };

            i = sin.Length - 1;

            for (; i > -1; i--)
            {
                r += (sin[i] - '0') * f[((sin.Length - i) % 2)];
            }

            r = (10 - (r % 10));

            if (r == 10)
                r = 0;

            // The check digit is returned as a single digit, without decimals.
            return r.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the Value of the last entry whose Name equals varName exactly, or varName itself
        /// when none does, so unknown names and literals pass through unchanged.
        /// </summary>
        private string getVarValue(string varName)
        {
            var i = 0;
            var result = varName;

            for (; i < VariableList.Count; i++)
            {
                if (VariableList[i].Name == varName)
                    result = VariableList[i].Value;
            }

            return result;
        }

        public bool IsOperator(char c)
        {
            switch (c)
            {
                case '+':
                case '-':
                case '*':
                case '/':
                case '&':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares while ignoring case. It only decides whether a matched token is reduced without
        /// a left operand.
        /// </summary>
        private bool IsFunction(string sfnc)
        {
            var i = 0;
            while (i < FUNCTION_NAMES.Length)
                if (sfnc.Equals(FUNCTION_NAMES[i++], StringComparison.OrdinalIgnoreCase))
                    return true;

            return false;
        }

        private bool IsPlusMinusOperator(char c)
        {
            return c == '+' || c == '-';
        }

        /// <summary>
        /// Pairs multiplication with division and addition with subtraction, so one pass reduces
        /// both in reading order; &amp; and function names pair with themselves.
        /// </summary>
        private static string PairedOperator(string op)
        {
            switch (op)
            {
                case "*": return "/";
                case "/": return "*";
                case "+": return "-";
                case "-": return "+";
                default: return op;
            }
        }


        /// <summary>
        /// Runs SplitTokens twice: the first pass resolves groups and variables, and the second
        /// splits any operators those values contain. A value is spliced in as tokens, not as a
        /// group, so with X set to 2+3, X*2 gives 8.00, not 10.00.
        /// </summary>
        public IEnumerable<string> SplitExpression(string s)
        {
            var tokens = new List<string>();

            foreach (var st in SplitTokens(s))
            {
                tokens.AddRange(SplitTokens(st));
            }

            return tokens;
        }

        /// <summary>
        /// Scans s once and cuts it at operators that follow an operand. Each double-quoted literal
        /// and each balanced parenthesized group stays whole as one token, with its quotes or
        /// parentheses. For example, -5+(1+2) yields -5, + and the group, which are then resolved
        /// below.
        /// </summary>
        private IEnumerable<string> SplitTokens(string s)
        {
            var i = 0;
            var parenDepth = 0;
            var quoteDepth = 0;
            var output = new List<string>();
            var sTmp = string.Empty;
            var afterOperator = true;

            for (; i < s.Length; i++)
            {
                //-----------------------------------------------------------------------
                if (s[i] == '"')
                {
                    if (sTmp.Trim().Length > 0)
                        output.Add(sTmp.Trim());

                    sTmp = string.Empty;

                    // Copies up to the matching closing quote. A literal with no closing quote
                    // reads past the end of s and throws, which GetResult reports as "0".
                    do
                    {
                        sTmp += s[i];

                        if (s[i] == '\"')
                            quoteDepth++;
                        else if (s[i+1] == '\"')
                            quoteDepth--;

                        i++;
                    } while (s[i] != '\"' || quoteDepth > 0);
                    afterOperator = false;

                    var ssTmp = sTmp + s[i].ToString();

                    if (ssTmp.Trim().Length > 0)
                        output.Add(ssTmp);

                    sTmp = string.Empty;
                }

                //-----------------------------------------------------------------------
                else if (!afterOperator && IsOperator(s[i]))
                {
                    if (sTmp.Trim().Length > 0)
                        output.Add(sTmp.Trim());

                    if (s[i].ToString(CultureInfo.InvariantCulture).Length > 0)
                        output.Add(s[i].ToString(CultureInfo.InvariantCulture));

                    sTmp = string.Empty;
                    afterOperator = true;

                }
                    //-----------------------------------------------------------------------
                else if (s[i] == '(')
                {
                    if (sTmp.Trim().Length > 0)
                        output.Add(sTmp.Trim());

                    sTmp = string.Empty;

                    // Copies through the matching closing parenthesis, counting depth so that
                    // ((1)) stays one token. An unbalanced group reads past the end and throws.
                    do
                    {
                        sTmp += s[i];

                        if (s[i] == '(')
                            parenDepth++;
                        else if (s[i + 1] == ')')
                            parenDepth--;

                        i++;

                    } while (s[i] != ')' || parenDepth > 0);

                    afterOperator = false;

                    var sTmp1 = sTmp.Trim() + s[i].ToString();

                    if (sTmp1.Length > 0)
                        output.Add(sTmp1);

                    sTmp = string.Empty;
                }

                else
                {
                    // Only blanks keep the "after an operator" state, so a sign is accepted only
                    // at the start or directly after an operator.
                    afterOperator &= (s[i] == ' ');
                    sTmp += s[i];
                }

            }

            if (sTmp != string.Empty)
                output.Add(sTmp.Trim());

            // Significado de var value y la expresion dentro de los parentesis
            i = 0;
            // Each token is resolved in place: a group is replaced by the result of a nested
            // GetResult on its inner text, and then any token is replaced by its variable value,
            // so (1+2) becomes 3.00.
            for (; i < output.Count; i++)
            {
                sTmp = output[i];
                output.RemoveAt(i);


                if (sTmp.StartsWith("(") && sTmp.EndsWith(")"))
                    sTmp = GetResult(sTmp.Substring(1, sTmp.Length - 2).Trim());

                if (sTmp.Length > 0)
                    output.Insert(i, GetVarValue(sTmp.Trim()));
            }

            return output.ToArray();
        }

        private string GetVarValue(string varName)
        {
            int i = 0;
            string result = varName;

            for (; i < VariableList.Count; i++)
            {
                if (VariableList[i].Name == varName)
                    result = VariableList[i].Value;
            }

            return result;
        }
        

    }
}

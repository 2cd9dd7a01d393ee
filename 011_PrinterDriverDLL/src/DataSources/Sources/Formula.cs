using PrinterDriverDLL.DataSources.Sources.Helpers;
using System.Collections.Generic;

namespace PrinterDriverDLL.DataSources.Sources
{
    /// <summary>
    /// Computed value source. The executer keeps a back-reference to this formula.
    /// </summary>
    public class Formula : DataSourceProxy
    {
        private CalcExecuter _formulaExecuter;

        public Formula()
        {
            // '.' is the default decimal separator.
            DecimalChar = '.';
            FormulaExpression = "";
            DataSourceList = new List<DataSourceProxy>();
            // If FormulaExecuter is replaced, the new executer does not get this back-reference
            // automatically.
            FormulaExecuter = new CalcExecuter();
            FormulaExecuter.Formula = this;
        }

        public CalcExecuter FormulaExecuter { get; set; }

        public string FormulaExpression { get; set; }

        public char DecimalChar { get; set; }

        public int MaxPadCharCount { get; set; }

        public int Precision { get; set; }

        public List<DataSourceProxy> DataSourceList { get; set; }

        public override string ToString()
        {
            return "Formula";
        }
    }
}

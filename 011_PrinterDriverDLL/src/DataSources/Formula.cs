/*
 * Holds a formula expression, its decimal character (default '.'), precision and the data sources
 * it draws on. The constructor creates a CalcExecuter whose Formula points back at this object, so
 * the formula and its executer reference each other.
 */
using System.Collections.Generic;
using PrinterDriverDLL.DataSources.Sources.Helpers;

namespace PrinterDriverDLL.DataSources
{
	public class Formula : DataSourceProxy
	{
		private CalcExecuter _formulaExecuter;

		public CalcExecuter FormulaExecuter { get; set; }

		public string FormulaExpression { get; set; }

		public char DecimalChar { get; set; }

		public int MaxPadCharCount { get; set; }

		public int Precision { get; set; }

		public List<DataSourceProxy> DataSourceList { get; set; }

		public Formula()
		{
			DecimalChar = '.';
			FormulaExpression = "";
			DataSourceList = new List<DataSourceProxy>();
			FormulaExecuter = new CalcExecuter
			{
				Formula = this
			};
		}

		public override string ToString()
		{
			return "Formula";
		}
	}
}

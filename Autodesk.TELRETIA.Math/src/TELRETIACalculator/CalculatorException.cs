/*
 * Thrown by Calculator.CountExpression when an expression cannot be evaluated.
 */
using System;

namespace Autodesk.TELRETIA.Math.TELRETIACalculator
{
	public class CalculatorException:Exception
	{
		public CalculatorException () : base()
		{
		}
	}
}

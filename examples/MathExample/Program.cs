/*
 * Evaluates an arithmetic expression and formats one value in three styles, taking both from the
 * command line or from defaults.
 */
using System;
using System.Globalization;
using Autodesk.TELRETIA.Math;
using Autodesk.TELRETIA.Math.TELRETIACalculator;
using Autodesk.TELRETIA.Math.TELRETIAFormat;

// The Math library's example: MathExample "expression" value-in-inches
class Program
{
    static void Main(string[] args)
    {
        var expression = args.Length > 0 ? args[0] : "(-5+2)*1.5";
        // The invariant culture makes "63.3125" and any value typed on the command line parse with
        // a dot, whatever the machine's culture. The expression itself is evaluated with "."
        // passed as its decimal separator.
        var value = double.Parse(args.Length > 1 ? args[1] : "63.3125", CultureInfo.InvariantCulture);

        Console.WriteLine("{0} = {1}", expression, Calculator.CountExpression(expression, "."));
        Console.WriteLine("decimal (0.01):      " + TELRETIAConversion.Format(value, 0.01, TELRETIAFormat.DECIMAL));
        Console.WriteLine("feet-inches (1/16\"): " + TELRETIAConversion.Format(value, 1.0 / 192, TELRETIAFormat.FEET));
        Console.WriteLine("inches (1/16\"):      " + TELRETIAConversion.Format(value, 1.0 / 192, TELRETIAFormat.INCHES));
    }
}

using System;
using System.Collections;
using System.Text.RegularExpressions;
using Autodesk.TELRETIA.Math.TELRETIACalculator;

namespace Autodesk.TELRETIA.Math.TELRETIAFormat
{
    /// <summary>
    /// Represents the instance of a base class used in the conversion of strings to number and vice versa for any measurement units of the imperial standards.
    /// </summary>
    /// <remarks>A base class used in the conversion of strings to number and vice versa for any measurement units of the imperial standards.</remarks>
    public class Imperial: TELRETIAFormat
    {
        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        protected ImperialDesign Design;
        
        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        public static string FeetChar = "'";

        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        public static string InchChar = "\"";

        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        public Imperial()
        {
            // Round in the Inches and Feet subclasses overwrites this object on every call, and
            // their Format methods read it back afterwards.
            Design = new ImperialDesign();
        }

        /// <summary>
        /// Converts the specified number to its equivalent string representation using the specified rounding increment.
        /// </summary>
        /// <remarks>
        /// Format value to the proper measurement unit based on document settings and precision passed in by the user.
        /// </remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="RoundingIncrement">The specified rounding increment.</param>
        /// <returns>
        /// A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.
        /// </returns>
        public override string Format(double val, double RoundingIncrement)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the number closest to the specified value and with a specified rounding increment.
        /// </summary>
        /// <remarks>
        /// Round value to a percision.
        /// </remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="RoundingIncrement">The specified rounding increment.</param>
        /// <returns>
        /// The double-precision floating-point number nearest val that is evenly divisible by rounding increment.
        /// </returns>
        public override double Round(double val, double RoundingIncrement)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Rearranges implicit elements and ensures that the output will parse correctly when entered by a user.
        /// </summary>
        /// <remarks>
        /// Core method that contains logic to return properly formatted Feet/Inch Strings. ALL OTHER functions call this function.
        /// </remarks>
        /// <param name="infix">Data in the needed representation for unformatting value.</param>
        /// <returns>
        /// A new <see cref="System.String"/>.
        /// </returns>
        public static string BuildString(string infix)
        {
            // Splits on whitespace and drops the empty pieces, so a run of spaces or a tab counts
            // as one gap. Input that is empty or all spaces leaves nothing to join, and the
            // first-character check further down then throws.
            var equationElements = infix.Split();
            var feetAndInchesDataSet = new ArrayList();

            foreach (var elem in equationElements)
            {
                if (elem != "")
                {
                    feetAndInchesDataSet.Add(elem);
                }
            }

            var parsedFeetInches = new ArrayList();

            for (var i = 0; i < feetAndInchesDataSet.Count; i++)
            {
                var current = (string) feetAndInchesDataSet[i];
                parsedFeetInches.Add(current);

                // The calculator skips spaces, so "12*12 6" would evaluate as "12*126". A "+" goes
                // between a piece ending in a digit and a piece starting with one: "1*12 6"
                // becomes "1*12+6", which is 18. Pieces are never empty here, so reading the last
                // character is in range.
                if (char.IsDigit(current[current.Length - 1]) && i < feetAndInchesDataSet.Count - 1)
                {
                    var next = (string) feetAndInchesDataSet[i + 1];

                    if (char.IsDigit(next[0]))
                    {
                        parsedFeetInches.Add("+");
                    }
                }
            }

            var parsedFlat = "";

            foreach (var el in parsedFeetInches)
            {
                parsedFlat = parsedFlat + el;
            }

            // A leading minus negates the whole sum rather than only the first term: "-1*12+6"
            // becomes "-(1*12+6)", giving -18 instead of -6.
            if (parsedFlat[0] == '-')
            {
                parsedFlat = parsedFlat.Insert(1, "(");
                parsedFlat = parsedFlat.Insert(parsedFlat.Length, ")");
            }

            return parsedFlat;
        }

        /// <summary>
        /// Explicitly show the feet and inch symbols in a string.
        /// </summary>
        /// <remarks>
        /// Removes the foot symbols and turns the inch symbols into a division by 12, so that the expression evaluates to feet.
        /// </remarks>
        /// <example>
        /// (12' 6") => (12+6/12)
        /// </example>
        /// <param name="infix">Data in the needed representation for unformatting value.</param>
        /// <returns>
        /// A new <see cref="System.String"/> in feet.
        /// </returns>
        public static string GetStringInFeet(string infix)
        {
            infix = infix.Trim();
            // Example: "12' 6\"" becomes "12 6/12", and BuildString makes it "12+6/12", which is
            // 12.5 feet.
            infix = infix.Replace("'", " ");
            infix = infix.Replace("\"", "/12");

            return BuildString(infix);
        }

        /// <summary>
        /// Explicitly show the feet and inch symbols in a string.
        /// </summary>
        /// <remarks>
        /// Turns the foot symbols into a multiplication by 12 and removes the inch symbols, so that the expression evaluates to inches.
        /// </remarks>
        /// <example>
        /// Foot-only Input(12') => (12*12) or 144, Inch-only Input(12) => 12
        /// </example>
        /// <param name="infix">Data in the needed representation for unformatting value.</param>
        /// <returns>
        /// A new <see cref="System.String"/> in inches.
        /// </returns>
        public static string GetStringInInches(string infix)
        {
            infix = infix.Trim();
            // Example: "12' 6 1/2\"" becomes "12*12 6 1/2", and BuildString makes it
            // "12*12+6+1/2", which is 150.5 inches. A leading "=" stays in the string, because the
            // calculator skips characters it has no case for.
            infix = infix.Replace("'", "*12 ");
            infix = infix.Replace("\"", "");

            return BuildString(infix);
        }

        /// <summary>
        /// Converts a string to its equivalent double representation using the specified measurement unit.
        /// </summary>
        /// <remarks>
        /// Converts a formatted string back to a double.
        /// </remarks>
        /// <param name="str">A <see cref="System.String"/> that contains a number to convert.</param>
        /// <returns>
        /// A double-precision floating-point number that used the specified measurement unit to convert the given string into a number format this class could understand.
        /// </returns>
        public override double ToDouble(string str)
        {
            // Evaluate a desgin/linear equation
            if (str.StartsWith("="))
            {
                // Text starting with "=" is evaluated as an expression with foot marks turned into
                // "*12", so the result is in inches. An empty string matches no pattern below and
                // throws MathUnitException.
                string equation = GetStringInInches(str);
                return Calculator.CountExpression(equation, ".");
            }
            
            // Proper Feet and Inch
            var telretiaFeetInches = new Regex(@"^-?(\d+)'\s(\d+)\s(\d+)/(\d+)""\s*$");

            // Every pattern takes whole numbers only, with exactly one whitespace between parts
            // and optional trailing whitespace, so "1.5'" matches none. Each match is converted to
            // inches: "5' 3 1/4\"" gives 5*12+3+1/4 = 63.25, and "-5' 3 1/4\"" gives -63.25.
            if (telretiaFeetInches.IsMatch(str))
            {
                telretiaFeetInches.Match(str);

                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Feet and Inch
            var telretiaFeetInchesNoFraction = new Regex(@"^-?(\d+)'\s(\d+)""\s*$");

            if (telretiaFeetInchesNoFraction.IsMatch(str))
            {
                telretiaFeetInchesNoFraction.Match(str);
                
                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }
            
            // Feet and Fractional Inch
            var telretiaFeetAndFractionalInch = new Regex(@"^-?(\d+)\s(\d+)\/(\d+)""\s*$");
            
            // No foot mark follows the whole number, so it is summed as inches: "5 1/4\"" gives
            // 5.25.
            if (telretiaFeetAndFractionalInch.IsMatch(str))
            {
                telretiaFeetAndFractionalInch.Match(str);
                
                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Feet and Fractional Inch
            var telretiaFeetFractionalInch = new Regex(@"^-?(\d+)'\s(\d+)/(\d+)""\s*$");
            
            if (telretiaFeetFractionalInch.IsMatch(str))
            {
                telretiaFeetFractionalInch.Match(str);
                
                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Fractional Inch
            var telretiaFractionalInchOnly = new Regex(@"^-?(\d+)/(\d+)""\s*$");

            if (telretiaFractionalInchOnly.IsMatch(str))
            {
                telretiaFractionalInchOnly.Match(str);
                
                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Feet Only
            var telretiaFeetOnly = new Regex(@"^-?(\d+)'\s*$");

            if (telretiaFeetOnly.IsMatch(str))
            {
                telretiaFeetOnly.Match(str);
                
                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }
            
            // Inch Only
            var telretiaInchOnly = new Regex(@"^-?(\d+)""\s*$");

            if (telretiaInchOnly.IsMatch(str))
            {
                telretiaInchOnly.Match(str);

                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Number without suffix
            var telretiaNoSuffixForInches = new Regex(@"^-?(\d+)\s*$");

            // In this class a bare number is inches, so "7" gives 7. Feet reads the same text as
            // feet.
            if (telretiaNoSuffixForInches.IsMatch(str))
            {
                telretiaNoSuffixForInches.Match(str);

                string correctedEquation = GetStringInInches(str);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Text matching no pattern throws MathUnitException. Two bare numbers such as "5 3"
            // also end here, unlike in Feet.
            if (str.Contains(" "))
            {
                throw new MathUnitException();
            }
            
            throw new MathUnitException();
        }

        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        public class ImperialDesign
        {
            /// <summary>
            /// Implementation detail - do not use.
            /// </summary>
            public double Feet;

            /// <summary>
            /// Implementation detail - do not use.
            /// </summary>
            public double Inches;

            /// <summary>
            /// Implementation detail - do not use.
            /// </summary>
            public double Numer;

            /// <summary>
            /// Implementation detail - do not use.
            /// </summary>
            public double Denom;

            /// <summary>
            /// Implementation detail - do not use.
            /// </summary>
            public ImperialDesign()
            {
                // A zero Numer makes the subclasses' Format leave out the fraction.
                Feet = 0;
                Inches = 0;
                Numer = 0;
                Denom = 0;
            }
        }
    }
}

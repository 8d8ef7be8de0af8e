using System;
using System.Collections;
using System.Text.RegularExpressions;
using Autodesk.TELRETIA.Math.TELRETIACalculator;

namespace Autodesk.TELRETIA.Math.TELRETIAFormat
{
    /// <summary>
    /// Represents the instance of the measurement unit values and the functions of the foot format type.
    /// </summary>
    /// <remarks>
    /// A class that inherits the Imperial class and is used in the conversion of strings to number and vice versa for the foot format type.
    /// </remarks>
    internal class Feet : Imperial
    {
       /// <summary>
        /// Converts the specified number to its equivalent string representation using the specified rounding increment.
        /// </summary>
        /// <remarks>
        /// Implementation detail - do not use.
        /// </remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="RoundingIncrement">The specified rounding increment.</param>
        /// <returns>
        /// A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.
        /// </returns>
        public override string Format(double val, double RoundingIncrement)
        {
            // Round fills Design with absolute values, so the sign comes from val. Round's return
            // value is not used.
            Round(val, RoundingIncrement);

            // Example output: "5' - 3 5/16\"", or "5' - 3\"" when there is no fraction.
            return (long) Design.Numer != 0
                       ? string.Format((val < 0 ? "-" : "") + "{0:D}' - {1:D} {2:D}/{3:D}\"", (long) Design.Feet,
                                       (long) Design.Inches, (long)Design.Numer, (long)Design.Denom)
                       : string.Format((val < 0 ? "-" : "") + "{0:D}' - {1:D}\"", (long) Design.Feet, (long)Design.Inches);
        }

        /// <summary>
        /// Returns the number closest to the specified value and with a specified rounding increment.
        /// </summary>
        /// <remarks>
        /// Implementation detail - do not use.
        /// </remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="RoundingIncrement">The specified rounding increment.</param>
        /// <returns>
        /// The double-precision floating-point number nearest val that is evenly divisible by rounding increment.
        /// </returns>
        public override double Round(double val, double RoundingIncrement)
        {
            // Check for out of bounds error
            if (val > long.MaxValue)
            {
                return double.NaN;
            }
            
            if (val < -long.MaxValue)
            {
                return double.NaN;
            }
			
            // RoundingIncrement is in feet and val is in inches, so Denom is parts per inch. With
            // 1/192, Denom is 16, and 63.3 becomes round(63.3*16) = 1013 sixteenths.
            Design.Denom = 1/(RoundingIncrement*12);

            var increment = 1/Design.Denom;
            var parts = System.Math.Abs((long)System.Math.Round(val/increment));

            // 1013 sixteenths give 63 whole inches, so Feet is 5, Numer is 1013-1008 = 5 and
            // Inches is 3.
            Design.Inches = (long)System.Math.Floor(parts/Design.Denom);
            Design.Feet = System.Math.Floor(Design.Inches/12);
            // Numer must be taken before Inches is reduced to 0-11, because it subtracts the full
            // inch count.
            Design.Numer = System.Math.Abs(parts - Design.Inches*Design.Denom);
            Design.Inches = Design.Inches % 12;

            return System.Math.Round(val/increment)*increment;
        }

       /// <summary>
        /// Converts a string to its equivalent double representation using the specified measurement unit.
        /// </summary>
        /// <remarks>
        /// Implementation detail - do not use.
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
                // Foot marks are dropped and inch marks divide by 12, so this evaluates in feet.
                // The result is multiplied by 12 so this branch also returns inches: "=1' 6\""
                // gives 1.5, so 18.
                string equation = GetStringInFeet(str);
                return Calculator.CountExpression(equation, ".")*12;
            }

            // Proper Feet and Inch
            var telretiaFeetInches = new Regex(@"^-?(\d+)'\s(\d+)\s(\d+)/(\d+)""\s*$");

            if (telretiaFeetInches.IsMatch(str))
            {
                var feetData = new ArrayList();
                // The text is rebuilt with an inch mark after the whole inches. "5' 3 1/4\""
                // splits into "5'", "3" and "1/4\"", becomes "5' 3\" 1/4\"", and evaluates to
                // 5*12+3+1/4 = 63.25 inches.
                var feetDataSet = str.Split(' ');
                
                foreach (var data in feetDataSet)
                {
                    feetData.Add(data);
                }
                
                var reconstructPart1 = (string)feetData[0];
                var reconstructPart2 = (string)feetData[1];
                var reconstructPart3 = (string)feetData[2];

                telretiaFeetInches.Match(str);
                var equation = reconstructPart1 + " " + reconstructPart2 + "\" " + reconstructPart3;

                string correctedEquation = GetStringInInches(equation);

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

            // As in Imperial, the leading number has no foot mark and is summed as inches: "5
            // 1/4\"" gives 5.25.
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

            // Number without suffix is taken as feet
            var telretiaNoSuffixForInches = new Regex(@"^-?(\d+)\s*$");

            if (telretiaNoSuffixForInches.IsMatch(str))
            {
                telretiaNoSuffixForInches.Match(str);
                
                // A bare number is feet here, unlike in Imperial: "5" becomes "5'" and gives 60.
                string correctedEquation = GetStringInInches(str + "'");
                return Calculator.CountExpression(correctedEquation, ".");
            }
            
            // Two bare numbers are read as feet then inches: "5 3" becomes "5' 3\"" and gives 63.
            // Only the first two space-separated pieces are used.
            var telretiaInterpretMultipleNumbersSeparatedAsAdding = new Regex(@"^-?(\d+\s+\d+)+$");
            
            if (telretiaInterpretMultipleNumbersSeparatedAsAdding.IsMatch(str))
            {
                var feetData = new ArrayList();
                telretiaInterpretMultipleNumbersSeparatedAsAdding.Match(str);

                var feetDataSet = str.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);

                foreach (var data in feetDataSet)
                {
                    feetData.Add(data);
                }

                var feetNumber = (string)feetData[0];
                var inchNumber = (string)feetData[1];

                var equation = feetNumber + "' " + inchNumber + "\"";

                string correctedEquation = GetStringInInches(equation);
                return Calculator.CountExpression(correctedEquation, ".");
            }

            // Anything else throws MathUnitException.
            if (str.Contains(" "))
            {
                throw new MathUnitException();
            }
            throw new MathUnitException();
        }
    } // class Feet
} // namespace Autodesk.TELRETIA.Math.TELRETIAFormat

using System;

namespace Autodesk.TELRETIA.Math.TELRETIAFormat
{
    /// <summary>
    /// Represents the instance of the measurement unit values and the functions of the inch format type.
    /// </summary>
    /// <remarks>
    /// A class that inherits the Imperial class and is used in the conversion of strings to number and vice versa for the inch format type.
    /// </remarks>
    public class Inches : Imperial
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
            // Round is called only to fill Design, and its return value is not used. Design holds
            // absolute values, so the sign is taken from val.
            Round(val, RoundingIncrement);

            return (long) Design.Numer != 0
                       ? string.Format((val < 0 ? "-" : "") + "{0:D} {1:D}/{2:D}\"", (long) Design.Inches,
                                       (long) Design.Numer, (long)Design.Denom)
                       : string.Format((val < 0 ? "-" : "") + "{0:D}\"", (long) Design.Inches);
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
            // Check for out of bounds errors
            if (val > long.MaxValue)
            {
                // Values outside the long range return NaN before Design is written, so Design
                // keeps whatever the previous call left.
                return double.NaN;
            }

            if (val < -long.MaxValue)
            {
                return double.NaN;
            }

            // RoundingIncrement is in feet, so Denom is the number of parts per inch: 1/192 gives
            // 16. Then 6.3 becomes round(6.3*16) = 101 sixteenths, which is Inches 6 and Numer 5,
            // formatted as "6 5/16\"". The fraction is not reduced, so 8/16 stays 8/16.
            Design.Denom = 1/(RoundingIncrement*12);

            var increment = 1/Design.Denom;
            var parts = System.Math.Abs((long) System.Math.Round(val/increment));
            Design.Inches = (long)System.Math.Floor(parts/Design.Denom);
            Design.Numer = parts - (Design.Inches*Design.Denom);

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
            return base.ToDouble(str);
        }
    }
}

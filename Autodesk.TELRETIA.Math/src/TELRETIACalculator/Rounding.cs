using System;

namespace Autodesk.TELRETIA.Math.TELRETIACalculator
{
    /// <summary>
    /// Provides rounding of numbers.
    /// </summary>
    public class Rounding
    {
        /// <summary>
        /// Rounds a value to the nearest multiple of the specified rounding format.
        /// </summary>
        /// <remarks>
        /// Implementation detail - do not use.
        /// </remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="round_format">The specified rounding format.</param>
        /// <returns>The multiple of the rounding format nearest to the value.</returns>
        public static double RoundDecimal(double val, double round_format)
        {
            // Example: 7.3 with 0.5 gives 14.6, which rounds to 15, so 7.5. Halves go to even:
            // 7.25 gives 14.5, then 14, so 7.0.
            var round_floating = val / round_format;
            var round_integral = (long)System.Math.Round(round_floating);
            val = round_integral * round_format;
            return val;
        }
    }
}

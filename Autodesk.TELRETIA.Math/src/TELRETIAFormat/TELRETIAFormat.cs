namespace Autodesk.TELRETIA.Math.TELRETIAFormat
{
    /// <summary>
    /// Represents the instance of the measurement unit values and the functions of the format type.
    /// </summary>
    /// <remarks>
    /// This is the interface for the conversion of strings to number and vice versa.
    /// </remarks>
    public abstract class TELRETIAFormat
    {
        /// <summary>
        /// Indicates the measurement unit's format type, feet.
        /// </summary>
        public const int FEET = 0;

        /// <summary>
        /// Indicates the measurement unit's format type, inches.
        /// </summary>
        public const int INCHES = 1;

        /// <summary>
        /// Indicates the measurement unit's format type, decimal.
        /// </summary>
        public const int DECIMAL = 2;

        /// <summary>
        /// Indicates the measurement unit's format type, minutes.
        /// </summary>
        public const int MINUTES = 3;

        /// <summary>
        /// When overridden in a derived class, converts the specified number to its equivalent string representation using the specified rounding increment. 
        /// </summary>
        /// <remarks>Format value to the proper measurement unit based on document settings and precision passed in by the user.</remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="prec">The specified rounding increment.</param>
        /// <returns>A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.</returns>
        public abstract string Format(double val, double prec);

        /// <summary>
        /// When overridden in a derived class, returns the number closest to the specified value and with a specified rounding increment.
        /// </summary>
        /// <remarks>Round value to a percision.</remarks>
        /// <param name="val">The value to convert.</param>
        /// <param name="prec">The specified rounding increment.</param>
        /// <returns>The double-precision floating-point number nearest val that is evenly divisible by rounding increment.</returns>
        public abstract double Round(double val, double prec);

        /// <summary>
        /// When overridden in a derived class, converts a string to its equivalent double representation using the specified measurement unit.
        /// </summary>
        /// <remarks>Converts a formatted string back to a double.</remarks>
        /// <param name="str">A <see cref="System.String"/> that contains a number to convert.</param>
        /// <returns>A double-precision floating-point number that used the specified measurement unit to convert the given string into a number format this class could understand.</returns>
        public abstract double ToDouble(string str);
    }
}

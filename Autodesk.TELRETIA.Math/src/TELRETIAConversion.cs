using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.TELRETIA.Math.TELRETIAFormat;

namespace Autodesk.TELRETIA.Math
{
    /// <summary>
    /// Provides conversion functions between and formats of numbers and strings.
    /// </summary>
    /// <remarks>
    /// Handles interpretation of Feet, Inch, Decimal, and Minute(Angle) formatted mathematical units.
    /// </remarks>
    public class TELRETIAConversion
    {
        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetSystemDefaultLCID();

        /// <summary>
        /// Gets the culture information instance that represents the culture used by the current thread to format the UI.
        /// </summary>
        /// <remarks>
        /// Effects the decimal seperator used for display values throughout the conversion process.
        /// </remarks>
        private static CultureInfo UserCurrentUICulture
        {
            get
            {
                if (CurrentUICultureRef == null)
                {
                    try
                    {
                        // Uses the system default locale rather than the thread's UI culture, and
                        // falls back to the thread's UI culture if CultureInfo rejects the id. The
                        // result is cached for the life of the process, so later locale changes
                        // are not seen.
                        CurrentUICultureRef = new CultureInfo((int)GetSystemDefaultLCID());
                    }
                    catch (Exception)
                    {
                        CurrentUICultureRef = Thread.CurrentThread.CurrentUICulture;
                    }
                }

                return CurrentUICultureRef;
            }
        }

        /// <summary>
        /// Null until UserCurrentUICulture is first read. FormatPrecisionString prints up to 29
        /// decimals with no trailing zeros, so 0.010 prints as "0.01".
        /// </summary>
        private static CultureInfo CurrentUICultureRef = null;
        /// <summary>
        /// Implementation detail - do not use.
        /// </summary>
        private static string FormatPrecisionString = "{0:0.#############################}";

        /// <summary>
        /// Gets the decimal separator for this current culture used for conversion.
        /// </summary>
        /// <remarks>
        /// This holds the user's culture information at the time of conversion.
        /// </remarks>
        public static string DecimalSeparatorConversion
        {
            get
            {
                // Follows the current thread's culture, while DecimalSeparatorDisplay follows the
                // cached system locale. The two can differ, for example "." here and "," for
                // display.
                return NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            }
        }

        /// <summary>
        /// Gets the decimal separator for this current culture used for display.
        /// </summary>
        /// <remarks>
        /// This holds the user's culture information at the time of display.
        /// </remarks>
        public static string DecimalSeparatorDisplay
        {
            get
            {
                return UserCurrentUICulture.NumberFormat.NumberDecimalSeparator;
            }
        }

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation.
        /// </summary>
        public static string ValueToString(double Value)
        {
            return ValueToString(Value, false);
        }
        
        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation.
        /// </summary>
        /// <param name="Value">The value to convert</param>
        /// <param name="DisplaySeparator">Whether the decimal or comma values in the string should be converted to the system-indended value.</param>
        /// <returns>The string representation the value of this instance, consisting of a sequence of digits ranging from 0 to 9 with no leading zeroes.</returns>
        public static string ValueToString(double Value, bool DisplaySeparator)
        {
            if (DisplaySeparator)
            {
                return Value.ToString().Replace(DecimalSeparatorConversion, DecimalSeparatorDisplay);
            }

            return Value.ToString();
        }
        
        /// <summary>
        /// Converts the string representation of a number to an equivalent double-precision floating-point number.
        /// </summary>
        /// <param name="Value">A string that contains a number to convert.</param>
        /// <returns>A double-precision floating-point number that is equivalent to the numeric value of the specified string.</returns>
        public static double StringToValue(string Value)
        {
            return StringToValue(Value, false);
        }
        
        /// <summary>
        /// Converts the string representation of a number to an equivalent double-precision floating-point number.
        /// </summary>
        /// <param name="Value">A string that contains a number to convert.</param>
        /// <param name="ContainsDisplaySeparator">Whether the decimal or comma values in the string are the display seperators.</param>
        /// <returns>A double-precision floating-point number that is equivalent to the numeric value of the specified string.</returns>
        public static double StringToValue(string Value, bool ContainsDisplaySeparator)
        {
            if (ContainsDisplaySeparator)
            {
                Value = Value.Replace(DecimalSeparatorDisplay, DecimalSeparatorConversion);
            }
            
            double result;
            
            // Parsing uses the current thread culture. Text that does not parse, including null,
            // returns 0, the same result as "0" itself.
            if (double.TryParse(Value, out result))
            {
                return result;
            }
            
            return 0;
        }

        /// <summary>
        /// Converts the specified number to its equivalent string representation using the specified rounding increment. 
        /// </summary>
        /// <remarks>
        /// Format value to the proper measurement unit based on document settings and precision passed in by the user.
        /// </remarks>
        /// <param name="Value">The value to convert.</param>
        /// <param name="Precision">The specified rounding increment.</param>
        /// <param name="fmt">The format class to use to format the specified value 'Value'.</param>
        /// <returns>A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.</returns>
        public static string Format(double Value, double Precision, TELRETIAFormat.TELRETIAFormat fmt)
        {
            if (fmt != null)
            {
                return fmt.Format(Value, Precision);
            }

            // A null format yields an empty string.
            return "";
        }

        /// <summary>
        /// Converts the specified number to its equivalent string representation using the specified rounding increment and unit format type. 
        /// </summary>
        /// <remarks>
        /// Format value to the proper measurement unit based on document settings, precision passed in by the user, and the type of unit used.
        /// </remarks>
        /// <param name="Value">The value to convert.</param>
        /// <param name="Precision">The specified rounding increment.</param>
        /// <param name="type">The unit format type of the value to convert.</param>
        /// <returns>A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.</returns>
        public static string Format(double Value, double Precision, int type)
        {
            TELRETIAFormat.TELRETIAFormat fmt;

            switch (type)
            {
                case TELRETIAFormat.TELRETIAFormat.FEET:
                    fmt = new Feet();
                    return Format(Value, Precision, fmt);
                case TELRETIAFormat.TELRETIAFormat.INCHES:
                    fmt = new Inches();
                    return Format(Value, Precision, fmt);
                case TELRETIAFormat.TELRETIAFormat.DECIMAL:
                    // DECIMAL bypasses the format classes and uses plain decimal rounding without
                    // an exponent.
                    return Format(Value, Precision, false);
                // MINUTES and any unknown type go to the Imperial base class.
                default:
                    // Imperial
                    fmt = new Imperial();
                    return Format(Value, Precision, fmt);
            }
        }

        /// <summary>
        /// Converts the specified number to its equivalent string representation using the specified rounding increment. 
        /// </summary>
        /// <param name="Value">The value to convert.</param>
        /// <param name="Precision">The specified rounding increment.</param>
        /// <param name="Exponential">Whether the value should be formatted as an exponential value. This only applies to the scientific format type.</param>
        /// <returns>A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.</returns>
        public static string Format(double Value, double Precision, bool Exponential)
        {
            return Format(Value, Precision, Exponential, false);
        }

        /// <summary>
        /// Converts the specified number to its equivalent string representation using the specified rounding increment. 
        /// </summary>
        /// <remarks>
        /// Format value to the proper measurement unit based on document settings and precision passed in by the user.
        /// </remarks>
        /// <param name="Value">The value to convert.</param>
        /// <param name="Precision">The specified rounding increment.</param>
        /// <param name="Exponential">Whether the value should be formatted as an exponential value. This only applies to the scientific format type.</param>
        /// <param name="DisplaySeparator">Whether the separator value (period vs. comma) should be replaced using the user's system-indended culture.</param>
        /// <returns>A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.</returns>
        public static string Format(double Value, double Precision, bool Exponential, bool DisplaySeparator)
        {
            string data;

            // A negative precision skips rounding and prints the default representation.
            if (Precision < 0) // We shouldn't have been passed a negative precision
            {
                data = Value.ToString();
            }
            else
            {
                var groupingSeparator = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
                var decimalSeparator = DecimalSeparatorConversion;

                // Builds a digit mask from Precision. For 0.01: "0.01", drop the last character
                // and append "0" to get "0.00", then turn every digit into "0". Only the count of
                // decimal places survives, so 0.25 also gives "0.00". The culture's separator
                // becomes "." because the mask is read as a custom format string.
                var strData = string.Format(FormatPrecisionString, Precision);
                strData = strData.Replace(decimalSeparator, ".").Remove(strData.Length - 1) + "0";
                strData = System.Text.RegularExpressions.Regex.Replace(strData, "[1-9]", "0");

                if (Exponential)
                {
                    if (strData.IndexOf(".") > 0)
                    {
                        // The exponent digits equal the mask's decimals, so "0.00" gives "{0:e2}".
                        // Precisions with no decimal part use three digits.
                        strData = "{0:e" + (strData.Length - strData.IndexOf(".") - 1).ToString() + "}";
                    }
                    else
                    {
                        strData = "{0:e3}";
                    }

                    data = string.Format(strData, Value);
                }
                else
                {
                    if (strData.IndexOf(".") > 0)
                    {
                        // For "0.00" this builds "{0:#,##0.00}", which groups the integer part and
                        // prints exactly two decimals. Under a culture using "," and ".", 1234.567
                        // prints as "1,234.57".
                        strData = "{0:" + strData.Replace("0", "#").Replace(".", ",") + strData + "}";
                        data = string.Format(strData, Value);
                    }
                    else
                    {
                        strData = "{0:0}";
                        // Whole precisions round to a multiple of the integer part of Precision:
                        // 1234 with Precision 10 gives 1230. Math.Round sends halves to even, so
                        // 1225 gives 1220. Precision 0 rounds to whole numbers.
                        var multiple = System.Math.Max((int)Precision, 1);
                        data = string.Format(strData, (long)System.Math.Round(Value / multiple, 0) * multiple);
                    }
                }

                // Group separators added by the mask are removed from the integer part, so
                // "1,234.57" becomes "1234.57". Output with no decimal separator keeps them.
                if (data.IndexOf(groupingSeparator) >= 0)
                {
                    var sepPos = data.LastIndexOf(DecimalSeparatorConversion);

                    if (sepPos > 0)
                    {
                        data = data.Substring(0, sepPos).Replace(groupingSeparator, "") +
                               data.Substring(sepPos, data.Length - sepPos);
                    }
                }
            }

            if (DisplaySeparator)
            {
                data = data.Replace(DecimalSeparatorConversion, DecimalSeparatorDisplay);
            }

            return data;
        }

        /// <summary>
        /// Converts a string to its equivalent double representation using the specified measurement unit.
        /// </summary>
        /// <remarks>Converts a formatted string back to a double.</remarks>
        /// <param name="str">A <see cref="System.String"/> that contains a number to convert.</param>
        /// <param name="fmt">The format class to use to convert the specified string 'str'.</param>
        /// <returns>A double-precision floating-point number that used the specified measurement unit to convert the given string into a number format this class could understand.</returns>
        public static double ToDouble(string str, TELRETIAFormat.TELRETIAFormat fmt)
        {
            if (fmt != null)
            {
                return fmt.ToDouble(str);
            }

            return double.NegativeInfinity;
        }

        /// <summary>
        /// Converts the numeric counterpart from an equivalent string representation to double-precision floating-point number using the unit format type.
        /// </summary>
        /// <remarks>Converts a formatted string back to a double.</remarks>
        /// <param name="str">A <see cref="System.String"/> that contains a number to convert.</param>
        /// <param name="type">The unit format type of the value to convert.</param>
        /// <returns>A <see cref="System.String"/> that represents the converted equivalent value in the specified measurement unit.</returns>
        public static double ToDouble(string str, int type)
        {
            TELRETIAFormat.TELRETIAFormat fmt;

            switch (type)
            {
                case TELRETIAFormat.TELRETIAFormat.FEET:
                    fmt = new Feet();
                    return ToDouble(str, fmt);
                case TELRETIAFormat.TELRETIAFormat.INCHES:
                    fmt = new Inches();
                    return ToDouble(str, fmt);
                case TELRETIAFormat.TELRETIAFormat.DECIMAL:
                    // Unparsable decimal text returns 0 rather than throwing.
                    return StringToValue(str);
                default:
                    // MINUTES and any other type return negative infinity.
                    return double.NegativeInfinity;
            }
        }
    }
}

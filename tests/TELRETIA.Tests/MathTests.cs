/*
 * Tests the math library: the expression calculator, decimal and imperial formatting and parsing,
 * culture-dependent value conversion, rounding, and turning imperial strings into expressions.
 * Thread cultures are global to the test thread, so the fixture saves both cultures, sets "en-US"
 * for every test and restores the saved pair in Dispose, which xUnit calls after each test.
 */
using System;
using System.Globalization;
using System.Threading;
using Autodesk.TELRETIA.Math;
using Autodesk.TELRETIA.Math.TELRETIACalculator;
using Autodesk.TELRETIA.Math.TELRETIAFormat;
using Xunit;

namespace TELRETIA.Tests
{
    public class MathTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the cultures from
        /// before SetCultures changes them.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;

        public MathTests()
        {
            SetCultures("en-US", "en-US");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
        }

        static void SetCultures(string culture, string uiCulture)
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(uiCulture);
        }

        [Fact]
        public void CountExpressionKeepsPrecedenceAndUnaryMinus()
        {
            Assert.Equal(14, Calculator.CountExpression("2+3*4", "."));
            // Subtraction groups left to right: (8-3)-2 gives 3.
            Assert.Equal(3, Calculator.CountExpression("8-3-2", "."));
            Assert.Equal(-2, Calculator.CountExpression("-5+3", "."));
            Assert.Equal(-3, Calculator.CountExpression("(-5+2)", "."));
            Assert.Equal(-6, Calculator.CountExpression("2*(-3)", "."));
            Assert.Equal(1, Calculator.CountExpression("(3-2)", "."));
            Assert.Equal(2.5, Calculator.CountExpression("(7-2)/2", "."));
            // The minus after "*" binds to the 3, so 2 * -3 + 1 gives -6 + 1 = -5.
            Assert.Equal(-5, Calculator.CountExpression("2 * -3+1", "."));
        }

        [Fact]
        public void CountExpressionParsesWithTheThreadCulture()
        {
            // Only the thread's CurrentCulture governs parsing; a Polish UI culture leaves "1.5"
            // readable.
            SetCultures("en-US", "pl-PL");
            Assert.Equal(3, Calculator.CountExpression("1.5*2", "."));
            SetCultures("pl-PL", "en-US");
            Assert.Equal(3, Calculator.CountExpression("1,5*2", ","));
        }

        [Fact]
        public void CountExpressionWrapsFailures()
        {
            // An unbalanced parenthesis and a lone operator both surface as CalculatorException.
            Assert.Throws<CalculatorException>(() => Calculator.CountExpression("2)", "."));
            Assert.Throws<CalculatorException>(() => Calculator.CountExpression("*", "."));
        }

        [Fact]
        public void FormatDecimalUsesEveryPrecisionDigitAsAPlace()
        {
            Assert.Equal("1234.57", TELRETIAConversion.Format(1234.567, 0.01, TELRETIAFormat.DECIMAL));
            // The number of digits in the precision sets the decimal places, not its value: 0.25
            // gives two places, just as 0.01 does.
            Assert.Equal("1234.57", TELRETIAConversion.Format(1234.567, 0.25, TELRETIAFormat.DECIMAL));
            // A precision of 10 rounds to tens; 0 rounds to a whole number, e.g. 1234.567 gives
            // "1235".
            Assert.Equal("1230", TELRETIAConversion.Format(1234, 10, TELRETIAFormat.DECIMAL));
            Assert.Equal("1235", TELRETIAConversion.Format(1234.567, 0, TELRETIAFormat.DECIMAL));
            // Passing true switches to scientific notation with a three-digit exponent.
            Assert.Equal("1.23e+003", TELRETIAConversion.Format(1234.567, 0.01, true));
        }

        [Fact]
        public void FormatImperialWritesFeetInchesAndFractions()
        {
            // 63.3 inches is 5 feet 3.3 inches, and 0.3 inch rounds to the nearest sixteenth,
            // 5/16.
            Assert.Equal("5' - 3 5/16\"", TELRETIAConversion.Format(63.3, 1.0 / 192, TELRETIAFormat.FEET));
            // The sign is written once, in front, and a zero fraction is left out.
            Assert.Equal("-5' - 3\"", TELRETIAConversion.Format(-63, 1.0 / 192, TELRETIAFormat.FEET));
            Assert.Equal("6 5/16\"", TELRETIAConversion.Format(6.3, 1.0 / 192, TELRETIAFormat.INCHES));
            // 6.3 × 16 = 100.8 rounds to 101, and 101/16 = 6.3125, i.e. 6 5/16.
            Assert.Equal(6.3125, new Inches().Round(6.3, 1.0 / 192));
        }

        [Fact]
        public void ToDoubleReadsDecimalFeetAndInches()
        {
            Assert.Equal(2.5, TELRETIAConversion.ToDouble("2.5", TELRETIAFormat.DECIMAL));
            Assert.Equal(63.3125, TELRETIAConversion.ToDouble("5' 3 5/16\"", TELRETIAFormat.FEET));
            // Results are in inches. In FEET format a bare number counts as feet (5 gives 60), and
            // "5 3" means 5 feet 3 inches.
            Assert.Equal(60, TELRETIAConversion.ToDouble("5", TELRETIAFormat.FEET));
            Assert.Equal(63, TELRETIAConversion.ToDouble("5 3", TELRETIAFormat.FEET));
            // A leading "=" is accepted, with or without a space between the feet and inch parts.
            Assert.Equal(18, TELRETIAConversion.ToDouble("=1' 6\"", TELRETIAFormat.FEET));
            Assert.Equal(18, TELRETIAConversion.ToDouble("=1'6\"", TELRETIAFormat.FEET));
            Assert.Equal(18, TELRETIAConversion.ToDouble("=1'6\"", TELRETIAFormat.INCHES));
            Assert.Equal(7, TELRETIAConversion.ToDouble("7", TELRETIAFormat.INCHES));
            Assert.Equal(-63.25, TELRETIAConversion.ToDouble("-5' 3 1/4\"", TELRETIAFormat.INCHES));
            // INCHES format reads explicit feet marks but refuses the unmarked pair "5 3".
            Assert.Throws<MathUnitException>(() => TELRETIAConversion.ToDouble("5 3", TELRETIAFormat.INCHES));
            // A format with no length reading gives negative infinity instead of throwing.
            Assert.Equal(double.NegativeInfinity, TELRETIAConversion.ToDouble("5", TELRETIAFormat.MINUTES));
        }

        [Fact]
        public void ValueAndStringConvertWithTheThreadCulture()
        {
            SetCultures("pl-PL", "pl-PL");
            // Under pl-PL the decimal separator is a comma, both for writing and reading values.
            Assert.Equal(",", TELRETIAConversion.DecimalSeparatorConversion);
            Assert.Equal("1,5", TELRETIAConversion.ValueToString(1.5));
            Assert.Equal(1.5, TELRETIAConversion.StringToValue("1,5"));
            // Unparsable text reads as 0 rather than throwing.
            Assert.Equal(0, TELRETIAConversion.StringToValue("abc"));
            var display = TELRETIAConversion.DecimalSeparatorDisplay;
            // With true, the display separator is used instead of the culture's separator.
            Assert.Equal("1" + display + "5", TELRETIAConversion.ValueToString(1.5, true));
            Assert.Equal(1.5, TELRETIAConversion.StringToValue("1" + display + "5", true));
        }

        [Fact]
        public void RoundDecimalGoesToTheNearestMultiple()
        {
            Assert.Equal(7.5, Rounding.RoundDecimal(7.3, 0.5));
            // 7.25 lies exactly halfway between 7.0 and 7.5, and the result goes down to 7.0.
            Assert.Equal(7.0, Rounding.RoundDecimal(7.25, 0.5));
        }

        [Fact]
        public void ImperialStringsBecomeExpressions()
        {
            // Feet become a "*12" product and the parts are joined with "+": 12' 6 1/2" gives
            // 12*12+6+1/2 inches.
            Assert.Equal("12*12+6+1/2", Imperial.GetStringInInches("12' 6 1/2\""));
            Assert.Equal("12+6/12", Imperial.GetStringInFeet("12' 6\""));
            // A leading minus wraps the whole sum in parentheses, and the space becomes "+".
            Assert.Equal("-(1*12+6)", Imperial.BuildString("-1*12 6"));
        }
    }
}

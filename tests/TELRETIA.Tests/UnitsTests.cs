/*
 * Checks the unit engine that loading the engine places in the context. It covers conversion
 * between base and display values in the metric and imperial systems, formula units such as
 * temperature, interface unit sets chosen by type or by name, names, formatting, per-category
 * settings, and loading extra or broken unit files. Each test loads the engine again in its own
 * constructor. Missing sets and unreadable files are reported to the event log and read back with
 * Sandbox.LastEntry.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Autodesk.TELRETIA.Common;
using Xunit;

namespace TELRETIA.Tests
{
    public class UnitsTests
    {
        readonly IREXUnits units;

        /// <summary>
        /// The units engine as LoadEngine hands it to extensions.
        /// </summary>
        public UnitsTests()
        {
            Sandbox.Init();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            TELRETIAContext context = new TELRETIAContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            Assert.True(new TELRETIAEnvironment("2009").LoadEngine(ref context));
            units = context.Engine.Units;
        }

        [Fact]
        public void DisplayAndBaseConvertInEachUnitSystem()
        {
            // Base length is metres and metric display is millimetres, so 1.6 m shows as 1600 and
            // 1600 returns to 1.6. The power argument applies the factor that many times, so 2.5
            // m² shows as 2 500 000 mm². Moment displays unchanged in this system.
            Assert.Equal(1600, units.Display(1.6, "length"), 9);
            Assert.Equal(1.6, units.Base(1600, "length"), 9);
            Assert.Equal(2500000, units.Display(2.5, "length", 2), 6);
            Assert.Equal(10, units.Display(10, "moment"), 9);
            units.UnitsSystem = TELRETIAUnitsSystemType.Imperial;
            // Imperial length displays in inches (1.6 / 0.0254 ≈ 62.99), area in square feet, and
            // moment through 4.4482216 kN per kip and 0.3048 m per foot. Base(1) returns 0.0254 m.
            Assert.Equal(1.6 / 0.0254, units.Display(1.6, "length"), 9);
            Assert.Equal(2.5 / (0.3048 * 0.3048), units.Display(2.5, "area"), 9);
            Assert.Equal(10 / (4.4482216 * 0.3048), units.Display(10, "moment"), 9);
            Assert.Equal(0.0254, units.Base(1, "length"), 9);
        }

        [Fact]
        public void FormulaUnitsConvertThroughTheCalculator()
        {
            units.UnitsSystem = TELRETIAUnitsSystemType.Imperial;
            // Temperature is not a pure factor: 20 °C shows as 20 × 9/5 + 32 = 68. −40 maps to
            // itself in both directions, and 0.00001 gives 32.000018, so the offset is applied
            // after the scale.
            Assert.Equal(68, units.Display(20, "temperature"), 9);
            Assert.Equal(-40, units.Display(-40, "temperature"), 9);
            Assert.Equal(-40, units.Base(-40, "temperature"), 9);
            Assert.Equal(32.000018, units.Display(0.00001, "temperature"), 9);
        }

        [Fact]
        public void InterfaceUnitSetsConvertByTypeAndName()
        {
            // Interface conversion uses that interface's own unit set, feet here, so 1.6 m gives
            // 1.6 / 0.3048 ≈ 5.25; the type and name overloads agree. With power 2 the factor is
            // squared, so Base(1, power 2) returns 0.3048² ≈ 0.0929.
            Assert.Equal(1.6 / 0.3048, units.Interface(1.6, "length", TELRETIAInterfaceType.Revit), 9);
            Assert.Equal(1.6, units.Base(1.6 / 0.3048, "length", "Revit"), 9);
            Assert.Equal(2 / (0.3048 * 0.3048), units.Interface(2, "length", 2, "Revit"), 9);
            Assert.Equal(1, units.Base(1, "length", 2, TELRETIAInterfaceType.Revit) / (0.3048 * 0.3048), 9);
        }

        [Fact]
        public void MissingInterfaceSetIsLoggedAndLeavesValues()
        {
            if (System.Diagnostics.EventLog.Exists("Autodesk TELRETIA"))
                System.Diagnostics.EventLog.Delete("Autodesk TELRETIA");
            // This interface type has no unit set. The value comes back as given, the miss is
            // logged, and SetCategories with that name returns false.
            Assert.Equal(5, units.Interface(5, "length", TELRETIAInterfaceType.Robot));
            Assert.NotNull(Sandbox.LastEntry("Error loading interface units! TELRETIAUnitEngine.GetEngine : Robot / length"));
            Assert.False(units.SetCategories("Robot"));
        }

        [Fact]
        public void NamesComeFromTheDefinitions()
        {
            Assert.Equal("mm", units.DisplayName("length"));
            Assert.Equal("m", units.BaseName("length"));
            // With a power, the exponent is appended to the name, and a compound unit is bracketed
            // first: mm2 but (kN*m)2.
            Assert.Equal("mm2", units.DisplayName("length", 2));
            Assert.Equal("kN*m", units.DisplayName("moment"));
            Assert.Equal("(kN*m)2", units.BaseName("moment", 2));
            Assert.Equal("°C", units.DisplayName("temperature"));
            string angle = Path.Combine(Sandbox.Root, "angle-units.xml");
            // The display attribute is an escaped reference, so parsing yields the text &#176;,
            // which the engine turns into the degree sign.
            File.WriteAllText(angle, "<units><unitgroups><unitgroup name=\"angle\"><unit name=\"deg\" display=\"&amp;#176;\" coefficient=\"1\" /></unitgroup></unitgroups>"
                + "<categories><category name=\"angle\"><definition system=\"metric\"><unit group=\"angle\" unit=\"deg\" /></definition></category></categories></units>");
            Assert.True(units.SetCategories(angle, "Revit"));
            Assert.Equal("°", units.DisplayName("angle"));
            units.UnitsSystem = TELRETIAUnitsSystemType.Imperial;
            Assert.Equal("kip*ft", units.DisplayName("moment"));
            Assert.Equal("ft2", units.DisplayName("area"));
        }

        [Fact]
        public void FormatDisplayValueUsesPrecisionAndDisplayType()
        {
            // Precision 0.01 gives two decimals around the display separator. The exponential form
            // is 1.60e+003. In imperial, 62.99 in splits into 5 ft and 2.99 in, shown rounded as
            // 3; the fractional-inches type keeps it all in inches, 63.
            Assert.Equal("1600" + units.DecimalSeparatorDisplay + "00", units.FormatDisplayValue("length", 1.6));
            units.SetExponential("length", true);
            Assert.Equal("1" + units.DecimalSeparatorDisplay + "60e+003", units.FormatDisplayValue("length", 1.6));
            units.UnitsSystem = TELRETIAUnitsSystemType.Imperial;
            Assert.Equal("5' - 3\"", units.FormatDisplayValue("length", 1.6));
            Assert.True(units.SetDisplayType("length", TELRETIAUnitsDisplayTypes.ImperialFractionalInches));
            Assert.Equal("63\"", units.FormatDisplayValue("length", 1.6));
        }

        [Fact]
        public void SettingsChangeOnlyKnownCategories()
        {
            // The length defaults are precision 0.01, not exponential, and decimal display.
            // Precision 0.1 then leaves a single decimal in the formatted value.
            Assert.Equal(0.01, units.Precision("length"));
            Assert.False(units.Exponential("length"));
            Assert.Equal(TELRETIAUnitsDisplayTypes.Decimal, units.DisplayType("length"));
            Assert.True(units.SetPrecision("length", 0.1));
            Assert.Equal("1600" + units.DecimalSeparatorDisplay + "0", units.FormatDisplayValue("length", 1.6));
            Assert.True(units.SetDisplayName("length", "millimetre"));
            Assert.Equal("millimetre", units.DisplayName("length"));
            Assert.Equal(".", units.DecimalSeparatorConversion);
            Assert.Equal(TELRETIAUnitsDisplayTypes.Decimal, units.Settings.DisplayTypes);
        }

        [Fact]
        public void UnknownCategoryLeavesValuesAndRefusesSettings()
        {
            // An unknown category converts with no change, has an empty name, formats the value
            // plainly, and makes every setter return false.
            Assert.Equal(3, units.Display(3, "speed"));
            Assert.Equal(3, units.Base(3, "speed"));
            Assert.Equal("", units.DisplayName("speed"));
            Assert.Equal("3", units.FormatDisplayValue("speed", 3));
            Assert.False(units.SetPrecision("speed", 1));
            Assert.False(units.SetExponential("speed", true));
            Assert.False(units.SetDisplayName("speed", "x"));
            Assert.False(units.SetDisplayType("speed", TELRETIAUnitsDisplayTypes.Text));
        }

        [Fact]
        public void SetCategoriesLetsTheHostSetEachCategoryOfItsUnitSet()
        {
            int raised = 0;
            // The args arrive by ref, so the handler can change settings such as the 0.5 precision
            // for length. It is raised once per category: three times for the named interface's
            // built-in set, then once more for the single category in the extra file.
            units.CategoryEventHandler += delegate(object sender, ref TELRETIAUnitsCategorySettingsEventArgs e)
            {
                raised++;
                if (e.Name == "length")
                    e.Precision = 0.5;
            };
            Assert.True(units.SetCategories(TELRETIAInterfaceType.Revit));
            Assert.Equal(3, raised);

            string more = Path.Combine(Sandbox.Root, "more-units.xml");
            File.WriteAllText(more, "<units><unitset interface=\"Robot\"><category name=\"length\"><definition type=\"decimal\" precision=\"0.1\"><unit group=\"length\" unit=\"m\" /></definition></category></unitset></units>");
            Assert.True(units.SetCategories(more, "Robot"));
            Assert.Equal(4, raised);
            // That file's length unit is metres, the base unit, so interface values come back
            // unchanged.
            Assert.Equal(1.6, units.Interface(1.6, "length", "Robot"), 9);
        }

        [Fact]
        public void BrokenUnitsFileIsLoggedAndTheEngineStillComes()
        {
            string broken = Path.Combine(Sandbox.Root, "broken-units.xml");
            // The unclosed root makes the file unreadable, so SetCategories returns false and logs
            // the file path.
            File.WriteAllText(broken, "<units><categories>");
            Assert.False(units.SetCategories(broken, "Revit"));
            Assert.NotNull(Sandbox.LastEntry("Error loading units! (TELRETIAUnitEngine.LoadUnits) : " + broken));

            string file = Path.Combine(Path.Combine(Sandbox.Engine, "Configuration"), "units.xml");
            string saved = File.ReadAllText(file);
            // The engine's own units.xml is given the same broken text to show that creating
            // preferences still yields a units object, one without names. The finally restores the
            // file for later tests.
            File.WriteAllText(file, "<units><categories>");
            try
            {
                IREXPreferences preferences = (IREXPreferences)TELRETIAApplicationCaller.CreateAssemblyClass(
                    Path.Combine(Sandbox.Engine, "AREXPreferences.dll"), "TELRETIA.AREXPreferences.TELRETIAPreferences");
                Assert.NotNull(preferences.Units());
                Assert.Equal("", preferences.Units().DisplayName("length"));
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }
    }
}

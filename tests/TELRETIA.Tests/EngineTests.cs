/*
 * Tests the engine library against the sandboxed install: paths, version and language from the
 * registry, settings and product loading, engine loading, extension loading, context conversion,
 * assembly resolution, remoting and logging. Each test instance first calls Sandbox.Init, so the
 * registry and event log redirection and the install keys exist before any TELRETIAEnvironment
 * reads them. All tests share the registry, the event log, the engine folders and the static
 * TELRETIAApplicationCaller. That is why tests that delete registry keys rewrite them in a finally
 * block, and why Sandbox turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;
using Microsoft.Win32;
using Xunit;

namespace TELRETIA.Tests
{
    /// <summary>
    /// An extension of the newer kind, also found by LoadStandardExtension as module "Tests".
    /// </summary>
    public class Application : IREXApplication2
    {
        /// <summary>
        /// The only member that reports success: it marks the extension result Succeeded, which the
        /// module-folder test checks after calling Modal through LoadStandardExtension. The other
        /// members return false, null or nothing.
        /// </summary>
        public bool Modal(ref TELRETIAContext AppContext) { AppContext.Extension.Result = TELRETIAResultType.Succeeded; return true; }
        public bool Create(ref TELRETIAContext AppContext) { return false; }
        public bool Modal(ref TELRETIAApplicationContext AppContext) { return false; }
        public bool Create(ref TELRETIAApplicationContext AppContext) { return false; }
        public bool Show() { return false; }
        public void Close() { }
        public UserControl Control() { return null; }
        public object Event(ref TELRETIAEvent EventStruct) { return null; }
        public object Command(ref TELRETIACommand CommandStruct) { return null; }
    }

    public class EngineTests
    {
        /// <summary>
        /// xUnit builds a new EngineTests for every test, so each test gets an environment read
        /// from the registry as it stands at that moment.
        /// </summary>
        readonly TELRETIAEnvironment env;

        public EngineTests()
        {
            // Init is empty; calling it makes C# run Sandbox's static constructor first, which
            // redirects the registry and writes the install keys.
            Sandbox.Init();
            // The version name "2009" is the suffix that later appears in the "Robot 2009" and
            // "Modules 2009" folders.
            env = new TELRETIAEnvironment("2009");
        }

        static TELRETIAContext RobotContext()
        {
            TELRETIAContext context = new TELRETIAContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            return context;
        }

        [Fact]
        public void PathsAndLanguageComeFromTheInstallKeys()
        {
            // The engine version and language number come from the keys that WriteInstallKeys
            // wrote; language number 1 maps to the culture "en-US".
            Assert.Equal("1.0", env.GetEngineVersion());
            Assert.Equal("2009", env.GetVersionName());
            Assert.Equal(1, env.GetLanguage());
            Assert.Equal("en-US", env.GetCultureInfo());
            string engine = env.GetPath(TELRETIAEnvironment.PathType.Engine);
            // Engine and Bin paths end in a backslash, while Configuration, Resources and Graphics
            // paths are combined without one.
            Assert.Equal(Sandbox.Engine + "\\", engine);
            Assert.Equal(engine, env.GetPath(TELRETIAEnvironment.PathType.Bin));
            Assert.Equal(Path.Combine(Sandbox.Engine, "Configuration"), env.GetPath(TELRETIAEnvironment.PathType.Configuration));
            Assert.Equal(Path.Combine(Sandbox.Engine, "en-US"), env.GetPath(TELRETIAEnvironment.PathType.Resources));
            // A product folder is the product name plus the version name, e.g. "Robot" and "2009"
            // give "Robot 2009".
            Assert.Equal(Path.Combine(Sandbox.Engine, "Robot 2009") + "\\", env.GetPath(TELRETIAEnvironment.PathType.eProduct, "Robot"));
            Assert.Equal(Path.Combine(Path.Combine(Sandbox.Engine, "Robot 2009"), "Graphics"), env.GetPath(TELRETIAEnvironment.PathType.Graphics, "Robot"));
            // Replace folds a backslash followed by a slash into a single backslash, so the check
            // holds whichever separator the module path joins with.
            Assert.EndsWith("Frame\\Help", env.GetModulePath(TELRETIAEnvironment.PathType.Help, "Frame").Replace("\\/", "\\"));
            // An unknown product gives an empty path instead of an exception.
            Assert.Equal("", env.GetPath(TELRETIAEnvironment.PathType.Engine, "NoSuchProduct"));
        }

        [Fact]
        public void LatestVersionKeyServesWhenNoVersionIsSet()
        {
            using (RegistryKey main = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Autodesk\TELRETIA", true))
            {
                // With the Version value removed, the environment has to choose among the version
                // subkeys created next.
                main.DeleteValue("Version");
                main.CreateSubKey("1.2").Close();
                main.CreateSubKey("1.10").Close();
            }
            try
            {
                // "1.10" wins over "1.2", so versions are compared numerically: as plain strings
                // "1.2" would sort after "1.10".
                Assert.Equal("1.10", new TELRETIAEnvironment().GetEngineVersion());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\Autodesk\TELRETIA\1.2");
                Registry.LocalMachine.DeleteSubKey(@"SOFTWARE\Autodesk\TELRETIA\1.10");
                // Rewrites the install keys so that later tests still find the install.
                EngineHost.Program.WriteInstallKeys(Sandbox.Engine);
            }
        }

        [Fact]
        public void MissingEngineKeyGivesNoPathsAndFailsTheLoad()
        {
            // Removing the whole engine key simulates an engine that was never installed.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Autodesk\TELRETIA");
            try
            {
                TELRETIAEnvironment bare = new TELRETIAEnvironment();
                Assert.Equal("", bare.GetPath(TELRETIAEnvironment.PathType.Engine));
                Assert.Equal("", bare.GetVersionName());
                TELRETIAContext context = RobotContext();
                // With no key, LoadEngine fails and writes "No engine registry key!" to the
                // redirected event log, which LastEntry searches.
                Assert.False(bare.LoadEngine(ref context));
                Assert.NotNull(Sandbox.LastEntry("No engine registry key!"));
            }
            finally
            {
                EngineHost.Program.WriteInstallKeys(Sandbox.Engine);
            }
        }

        [Fact]
        public void LoadSettingsMergesConfigurationAndResources()
        {
            Assert.True(env.LoadSettings());
            // The languages list merges the configuration with the resource folders. LCID 1045 is
            // the Windows number for Polish, unlike the engine's own number 0x30 used in the
            // context test.
            Assert.Equal(new[] { "en-US", "pl-PL" }, env.Settings.Languages);
            TELRETIARegional polish = env.Settings.Regionals.Find(r => r.Name == "pl-PL");
            Assert.Equal(1045, polish.LCID);
            Assert.True(polish.Supported);
        }

        [Fact]
        public void LoadProductReadsProductXml()
        {
            TELRETIAApplicationContext context = new TELRETIAApplicationContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            // The application-context overload stores the product's data strings and resources,
            // and sets Product.Product to the environment itself.
            Assert.True(env.LoadProduct(ref context));
            Assert.Contains("http://localhost/", context.Product.Data);
            Assert.Contains("Robot.ico", context.Product.Resources);
            Assert.IsType<TELRETIAEnvironment>(context.Product.Product);

            TELRETIAContext inner = RobotContext();
            TELRETIAProductData data = new TELRETIAProductData();
            Assert.True(env.LoadProductData(ref inner, ref data));
            Assert.Equal(TELRETIAProductObjectType.Assembly, data.Object.Type);
            Assert.Equal("About.bmp", data.About);
            Assert.Equal("Robot", data.Data["TELRETIA_URLDescription"]);

            // With the Common type, the product is picked by the TELRETIA_ProductName entry
            // instead of by the type.
            TELRETIAContext named = new TELRETIAContext();
            named.Product.Type = TELRETIAInterfaceType.Common;
            named.Product.Data.Add("TELRETIA_ProductName", "Robot");
            Assert.True(env.LoadProduct(ref named));
        }

        [Fact]
        public void ProductWithoutProductXmlIsNotLoaded()
        {
            TELRETIAContext context = new TELRETIAContext();
            context.Product.Type = TELRETIAInterfaceType.Revit;
            // Revit has no product XML in the sandbox, so loading fails and the product name is
            // logged.
            Assert.False(env.LoadProduct(ref context));
            Assert.NotNull(Sandbox.LastEntry("Revit"));

            context.Product.Type = TELRETIAInterfaceType.Common;
            // Common with no product name entry has nothing to look up, so it fails too.
            Assert.False(env.LoadProduct(ref context));
        }

        [Fact]
        public void LoadEngineJoinsPreferencesUnitsSystemAndProduct()
        {
            TELRETIAApplicationContext context = new TELRETIAApplicationContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            context.UnitsSystem = TELRETIAUnitsSystemType.Imperial;
            Assert.True(env.LoadEngine(ref context));
            // After LoadEngine the preferences and the context share one System object, not two
            // copies.
            Assert.Same(context.System, context.Preferences.System);
            // The requested Imperial units system reaches the loaded units, and the language falls
            // back to the installed 1 ("en-US").
            Assert.Equal(TELRETIAUnitsSystemType.Imperial, context.Units.UnitsSystem);
            Assert.Equal(1, context.Language);
            Assert.Contains("http://localhost/", context.Product.Data);
            Assert.Equal("en-US", context.System.Context.Control.CultureInfoName);
        }

        [Fact]
        public void CallerLoadsAndCallsAnExtension()
        {
            string host = typeof(EngineHost.SampleExtension).Assembly.Location;
            // The caller is static, so the extension it loads here stays loaded as shared state
            // for later calls.
            Assert.True(TELRETIAApplicationCaller.LoadExtension(host, "EngineHost.SampleExtension"));
            TELRETIAApplicationContext context = new TELRETIAApplicationContext();
            Assert.True(TELRETIAApplicationCaller.Modal(ref context));
            Assert.Equal(TELRETIAResultType.Succeeded, context.Result);
            TELRETIACommand command = new TELRETIACommand(TELRETIACommandType.Run, "x");
            // The sample extension answers a Run command with argument "x" by returning "Run x".
            Assert.Equal("Run x", TELRETIAApplicationCaller.Command(ref command));
            TELRETIAContext newer = new TELRETIAContext();
            // The same loaded extension refuses the newer TELRETIAContext form of Modal.
            Assert.False(TELRETIAApplicationCaller.Modal(ref newer));
        }

        [Fact]
        public void ClassThatIsNotAnExtensionIsRefusedAndLogged()
        {
            string self = typeof(EngineTests).Assembly.Location;
            // A class that does not implement IREXApplication is refused whether it is named,
            // found without a name, or loaded through an instance.
            Assert.False(TELRETIAApplicationCaller.LoadExtension(self, "TELRETIA.Tests.EngineTests"));
            Assert.False(TELRETIAApplicationCaller.LoadExtension(self));
            Assert.False(new TELRETIAApplicationInstance().LoadExtension(self, "TELRETIA.Tests.EngineTests"));
            // Category 1 marks the refusal as a critical entry; the logger test shows warnings get
            // 0 and critical entries 1.
            Assert.Equal(1, Sandbox.LastEntry("does not implement IREXApplication").CategoryNumber);
        }

        [Fact]
        public void StandardExtensionLoadsFromItsModuleFolder()
        {
            string module = Path.Combine(Path.Combine(Sandbox.Engine, "Modules 2009"), "Tests");
            // Removing the module folder first makes the missing-module case return null whatever
            // a previous run left behind.
            if (Directory.Exists(module))
                Directory.Delete(module, true);
            Assert.Null(env.LoadStandardExtension("Tests"));
            Directory.CreateDirectory(module);
            // Copied as Tests.dll into "Modules 2009/Tests", this test assembly becomes the module
            // "Tests", found through its Application class.
            File.Copy(typeof(EngineTests).Assembly.Location, Path.Combine(module, "Tests.dll"), true);

            Assert.True(TELRETIAApplicationCaller.LoadExtension(Path.Combine(module, "Tests.dll")));
            Assert.True(new TELRETIAApplicationInstance().LoadExtension(Path.Combine(module, "Tests.dll")));
            TELRETIAApplicationInstance instance = env.LoadStandardExtension("Tests");
            TELRETIAContext context = new TELRETIAContext();
            Assert.True(instance.Extension.Modal(ref context));
            Assert.Equal(TELRETIAResultType.Succeeded, context.Extension.Result);
            // FreeExtension drops the loaded extension, leaving Extension null.
            instance.FreeExtension();
            Assert.Null(instance.Extension);
        }

        [Fact]
        public void ContextSetConvertsBetweenHostAndEngineForms()
        {
            TELRETIAApplicationContext host = new TELRETIAApplicationContext();
            host.Language = 0x30;
            host.Product.Name = "Robot";
            host.Product.Data = new[] { "a", "b" };
            host.Product.Product = "product";
            TELRETIAContext context = new TELRETIAContext();
            // Host-to-engine conversion: language 0x30 becomes the culture name "pl-PL".
            TELRETIAContext.Set(ref context, ref host);
            Assert.Equal("pl-PL", context.Control.CultureInfoName);
            // The data array becomes keyed entries: index "1" gives "b". The product name is added
            // under TELRETIA_ProductName, a missing key gives "" rather than null, and the product
            // object goes into References.
            Assert.Equal("b", TELRETIAContext.GetObject("1", ref context.Product.Data));
            Assert.Equal("Robot", TELRETIAContext.GetObject("TELRETIA_ProductName", ref context.Product.Data));
            Assert.Equal("", TELRETIAContext.GetObject("missing", ref context.Product.Data));
            Assert.Equal("product", TELRETIAContext.GetObject("TELRETIA_ProductObject", ref context.Product.References));

            TELRETIAContext copy = new TELRETIAContext();
            TELRETIAContext.Set(ref copy, ref context);
            // Clearing the copy leaves the original's three entries (a, b and the product name),
            // so Set copies the data instead of sharing it.
            copy.Product.Data.Clear();
            Assert.Equal(3, context.Product.Data.Count);

            context.Control.Language = -1;
            TELRETIAApplicationContext back = new TELRETIAApplicationContext();
            TELRETIAContext.Set(ref back, ref context);
            // Even with the language number reset to -1, converting back yields 0x30, which the
            // "pl-PL" culture name still carries.
            Assert.Equal(0x30, back.Language);
            // Converting back appends the product name after the original data items.
            Assert.Equal(new[] { "a", "b", "Robot" }, back.Product.Data);
            Assert.Equal("product", back.Product.Product);
        }

        [Fact]
        public void AssembliesResolveFromTheEngineFolders()
        {
            // Creates the engine's Modules/Shared and Assemblies folders and copies the math
            // library into Assemblies for the resolver to search.
            Directory.CreateDirectory(Path.Combine(Path.Combine(Sandbox.Engine, "Modules"), "Shared"));
            string assemblies = Directory.CreateDirectory(Path.Combine(Sandbox.Engine, "Assemblies")).FullName;
            Assembly library = typeof(Autodesk.TELRETIA.Math.TELRETIAConversion).Assembly;
            File.Copy(library.Location, Path.Combine(assemblies, Path.GetFileName(library.Location)), true);
            Assembly tests = typeof(EngineTests).Assembly;
            Assembly math = TELRETIAAssemblies.Resolve(null, new ResolveEventArgs(library.FullName), "", tests);
            Assert.Equal("Autodesk.TELRETIA.Math", math.GetName().Name);
            // A request for the requesting assembly itself returns that same assembly.
            Assert.Same(tests, TELRETIAAssemblies.Resolve(null, new ResolveEventArgs(tests.FullName), "", tests));
            Assert.Null(TELRETIAAssemblies.Resolve(null, new ResolveEventArgs("Unknown, Version=1.0.0.0"), "", tests));
            // A bare simple name gives back the very Assembly object resolved above, so the
            // library is not loaded a second time.
            Assert.Same(math, TELRETIAAssemblies.Resolve(null, new ResolveEventArgs("Autodesk.TELRETIA.Math"), "", tests));
        }

        [Fact]
        public void RemotingSharesObjectsThroughAREXNet()
        {
            // ConnectClient makes a server exist; DisConnectClient at the end makes it go away
            // again.
            TELRETIARemoting remoting = TELRETIARemoting.ConnectClient();
            Assert.True(TELRETIARemoting.ServerExists());
            Assert.True(remoting.RegisterObject("Project", "one"));
            // Registering a second object under the same name succeeds and replaces the first.
            Assert.True(remoting.RegisterObject("Project", "two"));
            Assert.Equal("two", remoting.GetObject("Project"));
            // A wait of 0 returns at once when the object is already registered.
            Assert.Equal("two", remoting.WaitForObject("Project", 0));
            Assert.True(remoting.UnRegisterObject("Project"));
            // A second unregister of the same name reports false.
            Assert.False(remoting.UnRegisterObject("Project"));
            Assert.Null(remoting.GetObject("Project"));
            TELRETIARemoting.DisConnectClient();
            Assert.False(TELRETIARemoting.ServerExists());
        }

        [Fact]
        public void RemotingWaitsEndWhenNothingAnswers()
        {
            // A process that runs as AREXNet.exe but never answers: bash waiting on its input.
            using (Process silent = Process.Start(new ProcessStartInfo("bash", "-c read AREXNet.exe") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                // Runs in a task so that a hang fails the 30-second wait instead of blocking the
                // whole run.
                Task<bool> exists = Task.Run(() => TELRETIARemoting.ServerExists());
                try
                {
                    Assert.True(exists.Wait(30000));
                    // A process named like the server that never answers is not counted as a
                    // running server.
                    Assert.False(exists.Result);
                }
                finally
                {
                    // Killing bash in finally keeps a failed assertion from leaving the process
                    // running.
                    silent.Kill();
                }
            }

            TELRETIARemoting remoting = TELRETIARemoting.ConnectClient();
            try
            {
                // Waiting 200 ms for a name nobody registers ends with null instead of blocking.
                Task<object> wait = Task.Run(() => remoting.WaitForObject("Missing", 200));
                Assert.True(wait.Wait(30000));
                Assert.Null(wait.Result);
            }
            finally
            {
                TELRETIARemoting.DisConnectClient();
            }
        }

        [Fact]
        public void LoggerFiltersByLevelAndMarksCriticalEntries()
        {
            // The logger is internal, so the test reaches it and its nested Level enum through
            // reflection.
            Type logger = typeof(TELRETIAEnvironment).Assembly.GetType("TELRETIA.Common.TELRETIALogger");
            Type level = logger.GetNestedType("Level");
            // Deleting the engine's log first means later lookups see only this test's entries.
            if (System.Diagnostics.EventLog.Exists("Autodesk TELRETIA"))
                System.Diagnostics.EventLog.Delete("Autodesk TELRETIA");
            string file = Path.Combine(Sandbox.Root, "engine.log");
            // Sets source "Test", a log file, a "{level} {message}" format and a WARNING
            // threshold.
            logger.GetMethod("Set", new[] { typeof(string), typeof(string), typeof(string), level })
                .Invoke(null, new object[] { "Test", file, "{level} {message}", Enum.Parse(level, "WARNING") });
            MethodInfo log = logger.GetMethod("Log", new[] { level, typeof(string) });
            // LOG is below the WARNING threshold, so this entry reaches neither the file nor the
            // event log.
            log.Invoke(null, new object[] { Enum.Parse(level, "LOG"), "hidden" });
            log.Invoke(null, new object[] { Enum.Parse(level, "WARNING"), "shown" });
            log.Invoke(null, new object[] { Enum.Parse(level, "CRITICAL"), "critical" });

            // In the file, {level} is written as a bracketed initial: WARNING becomes "[W]" and
            // CRITICAL becomes "[C]".
            Assert.Equal(new[] { "[W] shown", "[C] critical" }, File.ReadAllLines(file));
            // Event log messages are prefixed "AREX." plus the source; critical entries get
            // category 1, warnings 0.
            Assert.Equal(0, Sandbox.LastEntry("AREX.Test - shown").CategoryNumber);
            Assert.Equal(1, Sandbox.LastEntry("AREX.Test - critical").CategoryNumber);
            Assert.Null(Sandbox.LastEntry("hidden"));
            // Resets the logger to source "Engine" with no file, so later tests log as the engine
            // again.
            logger.GetMethod("Set", new[] { typeof(string), typeof(string) }).Invoke(null, new object[] { "Engine", "" });
        }
    }
}

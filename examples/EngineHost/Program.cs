/*
 * Plays the host program end to end: it writes registry keys under HKEY_LOCAL_MACHINE and then
 * drives the engine environment, the application caller and the remoting client, printing each
 * result. The keys are written before the environment object is created, and StartService and
 * StopService bracket every other engine call. One application context object, passed by ref,
 * flows through LoadEngine, LoadProduct and Modal. Units and system services are exercised only
 * when LoadEngine leaves them set. Dialogs opened along the way are closed by one-shot WinForms
 * timers, which tick inside each modal dialog's own message loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;
using Microsoft.Win32;

namespace EngineHost
{
    /// <summary>
    /// Plays the CAD host (Revit/Robot, not rebuilt here): writes the engine's install keys as the
    /// installer did, then loads the engine, its settings, a product and an extension, shares an
    /// object through AREXNet and starts the service, printing what each call returns.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Writing under HKEY_LOCAL_MACHINE usually needs an elevated process; otherwise
        /// CreateSubKey throws. CreateSubKey opens a key that already exists, so a second run
        /// overwrites the same values.
        /// </summary>
        public static void WriteInstallKeys(string engineFolder)
        {
            using (RegistryKey main = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Autodesk\TELRETIA"))
            {
                // The Version value and the name of the subkey created next are both "1.0"; keep
                // the two equal when changing either.
                main.SetValue("Version", "1.0");
                using (RegistryKey version = main.CreateSubKey("1.0"))
                {
                    version.SetValue("VersionName", "2009");
                    // An int passed to SetValue is stored as a DWORD, while the other values here
                    // are stored as strings.
                    version.SetValue("Language", 1);
                    version.SetValue("CultureInfo", "en-US");
                    using (RegistryKey dirs = version.CreateSubKey("Directories"))
                    {
                        dirs.SetValue("Engine", engineFolder);
                        dirs.SetValue("Documents", Path.Combine(engineFolder, "Documents"));
                    }
                }
                // This second Directories key sits directly under the main key, beside the version
                // subkey, unlike the one inside "1.0".
                using (RegistryKey dirs = main.CreateSubKey("Directories"))
                {
                    dirs.SetValue("Modules", Path.Combine(engineFolder, "Modules"));
                    dirs.SetValue("Robot", Path.Combine(engineFolder, "Robot"));
                }
            }
        }

        [STAThread]
        static void Main()
        {
            // The folder of the running executable stands as the engine folder, so every path
            // written to the registry points beside this program.
            WriteInstallKeys(AppDomain.CurrentDomain.BaseDirectory);
            // The engine's dedicated version name: product and module folders carry it ("Robot 2009").
            TELRETIAEnvironment env = new TELRETIAEnvironment("2009");
            env.StartService();
            Console.WriteLine("Engine version: {0} ({1})", env.GetEngineVersion(), env.GetVersionName());
            Console.WriteLine("Language: {0} / {1}", env.GetLanguage(), env.GetCultureInfo());
            Console.WriteLine("Engine folder: " + env.GetPath(TELRETIAEnvironment.PathType.Engine));
            Console.WriteLine("Configuration: " + env.GetPath(TELRETIAEnvironment.PathType.Configuration));
            Console.WriteLine("Resources: " + env.GetPath(TELRETIAEnvironment.PathType.Resources));
            Console.WriteLine("Robot graphics: " + env.GetPath(TELRETIAEnvironment.PathType.Graphics, "Robot"));
            Console.WriteLine("Documents: " + env.GetDocumentsLocation());

            // Product.Type is set before LoadEngine runs. The context is passed by ref, so
            // whatever LoadEngine assigns to it is what the later lines read.
            TELRETIAApplicationContext context = new TELRETIAApplicationContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            Console.WriteLine("LoadEngine: " + env.LoadEngine(ref context));
            if (context.Units != null)
                ShowUnits(context.Units);
            // LoadExtension is given this executable's own path, so the class names it receives
            // are looked up among the types defined in this file.
            string self = typeof(Program).Assembly.Location;
            Console.WriteLine("LoadExtension of a missing class (logged as critical): " + TELRETIAApplicationCaller.LoadExtension(self, "EngineHost.MissingExtension"));
            if (context.System != null)
                ShowSystem(context.System);
            // Arguments are evaluated left to right, so LoadSettings runs before
            // Settings.Languages and Settings.Regionals are read.
            Console.WriteLine("LoadSettings: {0} ({1} languages, {2} regionals)", env.LoadSettings(),
                env.Settings.Languages.Count, env.Settings.Regionals.Count);
            // LoadProduct likewise runs before Product.Data is read; a null Data prints as an
            // empty list through the ?? fallback.
            Console.WriteLine("LoadProduct: {0} (data: {1}; object: {2})", env.LoadProduct(ref context),
                string.Join(", ", context.Product.Data ?? new string[0]), context.Product.Product);

            Console.WriteLine("LoadExtension: " + TELRETIAApplicationCaller.LoadExtension(self, "EngineHost.SampleExtension"));
            // Result is read after Modal returns; SampleExtension.Modal below sets it to Succeeded
            // and returns true.
            Console.WriteLine("Modal: {0} ({1})", TELRETIAApplicationCaller.Modal(ref context), context.Result);
            TELRETIACommand command = new TELRETIACommand(TELRETIACommandType.Query, "length");
            Console.WriteLine("Command: " + TELRETIAApplicationCaller.Command(ref command));

            // ConnectClient hands back an instance for registering and reading objects, while the
            // static DisConnectClient ends that connection once the object has been read back.
            TELRETIARemoting remoting = TELRETIARemoting.ConnectClient();
            remoting.RegisterObject("Project", "Sample project");
            Console.WriteLine("Remoting object: " + remoting.GetObject("Project"));
            TELRETIARemoting.DisConnectClient();

            env.StopService();
            Console.WriteLine("Service started and stopped");
        }

        /// <summary>
        /// Each pass sets UnitsSystem first, Metric and then Imperial, so every Display,
        /// DisplayName and Base call in that pass uses that system. Placeholder {2} appears twice,
        /// because the last line converts one display length unit back to the base unit.
        /// </summary>
        static void ShowUnits(IREXUnits units)
        {
            foreach (TELRETIAUnitsSystemType system in new[] { TELRETIAUnitsSystemType.Metric, TELRETIAUnitsSystemType.Imperial })
            {
                units.UnitsSystem = system;
                Console.WriteLine("{0}: 1.6 m = {1} {2} = \"{3}\"; 2.5 m2 = {4} {5}; 10 kN*m = {6} {7} (base {8}); 20 C = {9} {10}; 1 {2} = {11} m",
                    system, units.Display(1.6, "length"), units.DisplayName("length"), units.FormatDisplayValue("length", 1.6),
                    units.Display(2.5, "area"), units.DisplayName("area"), units.Display(10, "moment"), units.DisplayName("moment"),
                    units.BaseName("moment"), units.Display(20, "temperature"), units.DisplayName("temperature"), units.Base(1, "length"));
            }
            // This runs after the loop, so UnitsSystem is still Imperial here.
            Console.WriteLine("Revit: 1.6 m = {0} ft", units.Interface(1.6, "length", TELRETIAInterfaceType.Revit));
        }

        /// <summary>
        /// The host's user: each dialog the example opens is closed after a moment.
        /// </summary>
        static void CloseDialogsSoon()
        {
            // A WinForms timer ticks only while a message loop runs. Main starts none, so the tick
            // fires inside the modal dialog that the next call opens, 1500 ms after that.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 1500 };
            timer.Tick += delegate
            {
                // Stopping the timer first makes it fire only once, so each dialog needs its own
                // call to this method.
                timer.Stop();
                // The open forms are copied to an array first because Close removes forms from
                // Application.OpenForms, and changing a collection while enumerating it throws.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    form.Close();
            };
            timer.Start();
        }

        static void ShowSystem(IREXSystem system)
        {
            // The timer is armed before About, since About blocks until its dialog closes.
            CloseDialogsSoon();
            system.Modules.About("@\tRobot\tRobot Extension\tSample");
            Console.WriteLine("About box shown; level of \"a\\tb\": " + system.Modules.Level("a\tb"));

            system.Errors.Caption = "Sample check";
            // One entry is added for each error level; Count is printed after the dialog has
            // closed.
            system.Errors.AddError("e1", "Bar too short", null, TELRETIAErrorLevel.Error);
            system.Errors.AddError("w1", "Cover below minimum", null, TELRETIAErrorLevel.Warning);
            system.Errors.AddError("i1", "Check finished", null, TELRETIAErrorLevel.Info);
            // The timer armed before About stopped itself, so the errors dialog needs a fresh one.
            CloseDialogsSoon();
            system.Errors.Show(true, null);
            Console.WriteLine("Errors dialog shown with {0} entries", system.Errors.Count);

            IREXProgress progress = system.Tools.Progress;
            // The five Step calls match the five steps given to Show, and the sleep keeps each
            // step visible.
            progress.Show(5);
            for (int i = 1; i <= 5; i++)
            {
                progress.Step("Sample", "Step " + i);
                Thread.Sleep(200);
            }
            Console.WriteLine("Progress reached {0} of {1}", progress.Position, progress.Steps);
            progress.Hide();

            Console.WriteLine("Resources: text \"{0}\", image {1}, icon {2}, engine icon {3}", system.Resources.Text("TELRETIAProgressLoad"),
                system.Resources.Image("Save").Size, system.Resources.Icon("TELRETIA").Size, system.Resources.EngineIcon().Size);
        }
    }

    /// <summary>
    /// A user's extension: what a host loads with TELRETIAApplicationCaller.
    /// </summary>
    public class SampleExtension : IREXApplication
    {
        /// <summary>
        /// The extension answers the context by setting Result to Succeeded and reporting success.
        /// Create reuses Modal, while Show, Control and Event return false or null.
        /// </summary>
        public bool Modal(ref TELRETIAApplicationContext AppContext)
        {
            AppContext.Result = TELRETIAResultType.Succeeded;
            return true;
        }

        public bool Create(ref TELRETIAApplicationContext AppContext)
        {
            return Modal(ref AppContext);
        }

        public bool Show()
        {
            return false;
        }

        public void Close()
        {
        }

        public UserControl Control()
        {
            return null;
        }

        public object Event(ref TELRETIAEvent EventStruct)
        {
            return null;
        }

        public object Command(ref TELRETIACommand CommandStruct)
        {
            // The reply joins the command's two fields with a space, which lets the host's printed
            // line show what reached the extension.
            return CommandStruct.Command + " " + CommandStruct.CommandObject;
        }
    }
}

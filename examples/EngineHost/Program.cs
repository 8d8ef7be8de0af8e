using System;
using System.IO;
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
        public static void WriteInstallKeys(string engineFolder)
        {
            using (RegistryKey main = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Autodesk\TELRETIA"))
            {
                main.SetValue("Version", "1.0");
                using (RegistryKey version = main.CreateSubKey("1.0"))
                {
                    version.SetValue("VersionName", "2009");
                    version.SetValue("Language", 1);
                    version.SetValue("CultureInfo", "en-US");
                    using (RegistryKey dirs = version.CreateSubKey("Directories"))
                    {
                        dirs.SetValue("Engine", engineFolder);
                        dirs.SetValue("Documents", Path.Combine(engineFolder, "Documents"));
                    }
                }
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
            WriteInstallKeys(AppDomain.CurrentDomain.BaseDirectory);
            // The engine's dedicated version name: product and module folders carry it ("Robot 2009").
            TELRETIAEnvironment env = new TELRETIAEnvironment("2009");
            Console.WriteLine("Engine version: {0} ({1})", env.GetEngineVersion(), env.GetVersionName());
            Console.WriteLine("Language: {0} / {1}", env.GetLanguage(), env.GetCultureInfo());
            Console.WriteLine("Engine folder: " + env.GetPath(TELRETIAEnvironment.PathType.Engine));
            Console.WriteLine("Configuration: " + env.GetPath(TELRETIAEnvironment.PathType.Configuration));
            Console.WriteLine("Resources: " + env.GetPath(TELRETIAEnvironment.PathType.Resources));
            Console.WriteLine("Robot graphics: " + env.GetPath(TELRETIAEnvironment.PathType.Graphics, "Robot"));
            Console.WriteLine("Documents: " + env.GetDocumentsLocation());

            TELRETIAApplicationContext context = new TELRETIAApplicationContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            Console.WriteLine("LoadEngine: " + env.LoadEngine(ref context));
            Console.WriteLine("LoadSettings: {0} ({1} languages, {2} regionals)", env.LoadSettings(),
                env.Settings.Languages.Count, env.Settings.Regionals.Count);
            Console.WriteLine("LoadProduct: {0} (data: {1}; object: {2})", env.LoadProduct(ref context),
                string.Join(", ", context.Product.Data ?? new string[0]), context.Product.Product);

            string self = typeof(Program).Assembly.Location;
            Console.WriteLine("LoadExtension: " + TELRETIAApplicationCaller.LoadExtension(self, "EngineHost.SampleExtension"));
            Console.WriteLine("Modal: {0} ({1})", TELRETIAApplicationCaller.Modal(ref context), context.Result);
            TELRETIACommand command = new TELRETIACommand(TELRETIACommandType.Query, "length");
            Console.WriteLine("Command: " + TELRETIAApplicationCaller.Command(ref command));

            TELRETIARemoting remoting = TELRETIARemoting.ConnectClient();
            remoting.RegisterObject("Project", "Sample project");
            Console.WriteLine("Remoting object: " + remoting.GetObject("Project"));
            TELRETIARemoting.DisConnectClient();

            env.StartService();
            env.StopService();
            Console.WriteLine("Service started and stopped");
        }
    }

    /// <summary>
    /// A user's extension: what a host loads with TELRETIAApplicationCaller.
    /// </summary>
    public class SampleExtension : IREXApplication
    {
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
            return CommandStruct.Command + " " + CommandStruct.CommandObject;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;
using Autodesk.TELRETIA.ProjectWizard;
using Microsoft.VisualStudio.TemplateWizard;
using Microsoft.Win32;

namespace WizardHost
{
    /// <summary>
    /// Plays Visual Studio creating a project from the extension template: the wizard's callbacks
    /// in Visual Studio's order on a copy of the sample template (beside this program), with the
    /// wizard's dialog answered by pressing Generate.
    /// </summary>
    public static class Program
    {
        public const string SdkVersion = "2009";

        /// <summary>
        /// The SDK's part of the install: its keys beside the engine's, and its reference folder.
        /// </summary>
        public static void WriteSdkKeys(string EngineFolder)
        {
            EngineHost.Program.WriteInstallKeys(EngineFolder);
            using (RegistryKey dirs = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Autodesk\TELRETIA\Directories"))
            {
                dirs.SetValue("SDK", Path.Combine(EngineFolder, "SDK"));
                dirs.SetValue("SDKSources", Path.Combine(EngineFolder, "SDKSources"));
            }
            string references = Path.Combine(EngineFolder, "SDKSources " + SdkVersion, "Extensions", "ref");
            Directory.CreateDirectory(references);
            File.Copy(typeof(TELRETIAEnvironment).Assembly.Location, Path.Combine(references, "Autodesk.TELRETIA.Common.dll"), true);
        }

        /// <summary>
        /// Creates project ProjectName in Folder as Visual Studio does: RunStarted, the template's
        /// parameters replaced, ProjectFinishedGenerating, RunFinished. Returns the project file.
        /// </summary>
        public static string Generate(VisualStudio VS, IWizard Wizard, string ProjectName, string Folder)
        {
            string projectFolder = Path.Combine(Folder, ProjectName);
            string projectFile = Expand(projectFolder, RunStarted(VS, Wizard, projectFolder, false));
            Wizard.ProjectFinishedGenerating(VS.Open(projectFile));
            Wizard.RunFinished();
            return projectFile;
        }

        /// <summary>
        /// Copies the template into ProjectFolder and calls RunStarted with Visual Studio's
        /// replacements; the user presses Generate (with the setup project checked) or closes the
        /// dialog (Cancel).
        /// </summary>
        public static Dictionary<string, string> RunStarted(VisualStudio VS, IWizard Wizard, string ProjectFolder, bool Cancel)
        {
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WizardTemplate");
            string name = Path.GetFileName(ProjectFolder);
            Directory.CreateDirectory(ProjectFolder);
            foreach (string file in Directory.GetFiles(template))
                File.Copy(file, Path.Combine(ProjectFolder, Path.GetExtension(file) == ".csproj" ? name + ".csproj" : Path.GetFileName(file)), true);
            Dictionary<string, string> replacements = new Dictionary<string, string>
            {
                { "$projectname$", name }, { "$safeprojectname$", name },
                { "$guid1$", Guid.NewGuid().ToString().ToUpper() }, { "$REXSDKVersion$", SdkVersion }
            };

            Timer user = new Timer { Interval = 500 };
            user.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "TELRETIAWizard");
                if (dialog == null)
                    return;
                user.Stop();
                if (Cancel)
                {
                    dialog.Close();
                    return;
                }
                dialog.Controls.OfType<CheckBox>().Single().Checked = true;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Generate").PerformClick();
            };
            user.Start();
            try
            {
                Wizard.RunStarted(VS.Dte, replacements, WizardRunKind.AsNewProject, new object[] { Path.Combine(template, "TELRETIAExtension.vstemplate") });
            }
            finally
            {
                user.Dispose();
            }
            return replacements;
        }

        /// <summary>
        /// Replaces the template's parameters in every file, as Visual Studio does after
        /// RunStarted. Returns the project file.
        /// </summary>
        public static string Expand(string ProjectFolder, Dictionary<string, string> Replacements)
        {
            foreach (string file in Directory.GetFiles(ProjectFolder))
            {
                string text = File.ReadAllText(file);
                foreach (KeyValuePair<string, string> replacement in Replacements)
                    text = text.Replace(replacement.Key, replacement.Value);
                File.WriteAllText(file, text);
            }
            return Path.Combine(ProjectFolder, Path.GetFileName(ProjectFolder) + ".csproj");
        }

        [STAThread]
        static void Main()
        {
            WriteSdkKeys(AppDomain.CurrentDomain.BaseDirectory);
            VisualStudio vs = new VisualStudio();
            string folder = Path.Combine(Path.GetTempPath(), "WizardHost-" + Guid.NewGuid().ToString("N"));
            string projectFile = Generate(vs, new Wizard(), "BeamCheck", folder);

            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(projectFile)).OrderBy(f => f))
                Console.WriteLine("==== " + Path.GetFileName(file) + Environment.NewLine + File.ReadAllText(file));
            Console.WriteLine("Toolbox items: " + string.Join(", ", vs.ToolboxItems));
            Console.WriteLine("Projects added to the solution: " + string.Join(", ", vs.AddedProjects));
        }
    }
}

/*
 * Runs the project wizard against a host object that records toolbox items, commands and added
 * projects. RunStarted fills the template replacements from the wizard dialog,
 * ProjectFinishedGenerating edits the expanded project file, and RunFinished renames, translates
 * and adds the setup project; the tests call them in that order. After a cancelled start, the
 * later two callbacks leave everything as it was. Each test gets a fresh host, wizard and project
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.TELRETIA.ProjectWizard;
using EnvDTE;
using WizardHost;
using Xunit;

namespace TELRETIA.Tests
{
    public class WizardTests
    {
        readonly VisualStudio vs = new VisualStudio();
        readonly Wizard wizard = new Wizard();
        /// <summary>
        /// A new GUID in N format for each instance keeps the output of each test apart, while the
        /// project folder is always named BeamCheck.
        /// </summary>
        readonly string folder = Path.Combine(Sandbox.Root, "wizard-" + Guid.NewGuid().ToString("N"), "BeamCheck");

        public WizardTests()
        {
            Sandbox.Init();
            WizardHost.Program.WriteSdkKeys(Sandbox.Engine);
        }

        [Fact]
        public void RunStartedFillsTheReplacementsFromTheDialogAndTheToolbox()
        {
            // Passing false accepts the dialog. The full description appends the project folder
            // name in parentheses.
            Dictionary<string, string> replacements = WizardHost.Program.RunStarted(vs, wizard, folder, false);
            Assert.Equal("My extension", replacements["$TELRETIAModuleDescription$"]);
            Assert.Equal("My extension (BeamCheck)", replacements["$TELRETIAModuleFullDescription$"]);
            Assert.Equal("TELRETIA_Structure", replacements["$TELRETIAModuleCategoryName$"]);
            Assert.Equal("Structure", replacements["$TELRETIAModuleCategoryDescription$"]);
            Assert.Equal("REVIT", replacements["$TELRETIACompillationConditionsDefines$"]);
            Assert.Equal("true", replacements["$TELRETIAUnits$"]);
            Assert.Equal("false", replacements["$TELRETIARobotSelection$"]);
            Assert.Equal("a:\\", replacements["$REXSDKQ$"]);
            // Starting the wizard also adds one toolbox item and runs the properties window
            // command.
            Assert.Equal(new[] { "TELRETIA/TELRETIA Units Box" }, vs.ToolboxItems);
            Assert.Contains("View.PropertiesWindow", vs.Commands);
        }

        [Fact]
        public void ProjectFinishedGeneratingDropsUncheckedContextsAndRepairsLinks()
        {
            string projectFile = WizardHost.Program.Expand(folder, WizardHost.Program.RunStarted(vs, wizard, folder, false));
            Project project = vs.Open(projectFile);
            // Unchecked contexts lose both their references and their source file, which is
            // removed from disk too. Reference and link paths point into the SDK folder, the a:\
            // prefix is gone, and the post-build event is empty.
            wizard.ProjectFinishedGenerating(project);
            project.Save(projectFile);

            string text = File.ReadAllText(projectFile);
            Assert.DoesNotContain("RobotOM", text);
            Assert.DoesNotContain("RobotCommand.cs", text);
            Assert.False(File.Exists(Path.Combine(folder, "RobotCommand.cs")));
            Assert.Contains("SDKSources 2009\\Extensions\\ref\\Autodesk.TELRETIA.Common.dll</HintPath>", text);
            Assert.Contains("SDKSources 2009\\Extensions\\src\\TELRETIAShared.cs\">", text);
            Assert.DoesNotContain("a:\\", text);
            Assert.Contains("<PostBuildEvent></PostBuildEvent>", text);
        }

        [Fact]
        public void RunFinishedTranslatesAndAddsTheSetupProject()
        {
            // Generate runs the whole sequence. The template's setup.vdproj is renamed after the
            // project and added, its product name and description are filled, its source project
            // is set to the generated project's GUID, and no TELRETIA_ placeholders remain.
            string projectFile = WizardHost.Program.Generate(vs, wizard, "BeamCheck", Path.GetDirectoryName(folder));
            string setup = Path.Combine(folder, "BeamCheckSetup.vdproj");
            Assert.Equal(new[] { setup }, vs.AddedProjects);
            Assert.False(File.Exists(Path.Combine(folder, "setup.vdproj")));
            string text = File.ReadAllText(setup);
            Assert.Contains("\"ProductName\" = \"8:BeamCheck\"", text);
            Assert.Contains("\"Description\" = \"8:My extension\"", text);
            string projectGuid = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(projectFile), "<ProjectGuid>(.*)</ProjectGuid>").Groups[1].Value;
            Assert.Contains("\"SourceProject\" = \"8:" + projectGuid + "\"", text);
            Assert.DoesNotContain("TELRETIA_", text);
            Assert.Contains("namespace BeamCheck", File.ReadAllText(Path.Combine(folder, "Application.cs")));
        }

        [Fact]
        public void CancelStopsRunStartedAndTheLaterCallbacks()
        {
            // Passing true cancels the dialog, and RunStarted throws a plain Exception with this
            // message. The two later callbacks then leave the project file, the unrenamed setup
            // file and the added-project list untouched.
            Exception aborted = Assert.Throws<Exception>(() => WizardHost.Program.RunStarted(vs, wizard, folder, true));
            Assert.Equal("Operation aborted by the user.", aborted.Message);
            string projectFile = Path.Combine(folder, "BeamCheck.csproj");
            string before = File.ReadAllText(projectFile);
            wizard.ProjectFinishedGenerating(vs.Open(projectFile));
            wizard.RunFinished();
            Assert.Equal(before, File.ReadAllText(projectFile));
            Assert.True(File.Exists(Path.Combine(folder, "setup.vdproj")));
            Assert.Empty(vs.AddedProjects);
        }
    }
}

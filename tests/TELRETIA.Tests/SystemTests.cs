/*
 * Exercises the system object that extensions receive: its error list and dialog, module about box
 * and level parsing, progress dialogs (on the test thread, on their own thread and through a
 * runner), and resource lookups. One system instance is created by class name from the engine
 * folder and kept static, because each test gets a new class instance while the setup needs a
 * loaded product. Dialog helpers poll the open forms while pumping messages, and modal calls are
 * driven by a timer that reads and closes the dialog from inside the modal loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;
using TELRETIA.AREXSystem;
using TELRETIA.AREXSystem.Resources.Dialogs;
using Progress = TELRETIA.AREXService.Resources.Dialogs.Progress;
using Xunit;

namespace TELRETIA.Tests
{
    public class SystemTests
    {
        /// <summary>
        /// Shared by every test in the class and built by the first constructor that finds it null.
        /// </summary>
        static IREXSystem system;

        /// <summary>
        /// The system as LoadEngine sets it up: created by class name, with the Robot product loaded
        /// into its context.
        /// </summary>
        public SystemTests()
        {
            Sandbox.Init();
            // Sandbox.Init still runs for each test; only the system setup is skipped once it is
            // done.
            if (system != null)
                return;
            TELRETIAEnvironment env = new TELRETIAEnvironment("2009");
            TELRETIAContext context = new TELRETIAContext();
            context.Product.Type = TELRETIAInterfaceType.Robot;
            Assert.True(env.LoadProduct(ref context));
            system = (IREXSystem)TELRETIAApplicationCaller.CreateAssemblyClass(
                System.IO.Path.Combine(Sandbox.Engine, "AREXSystem.dll"), "TELRETIA.AREXSystem.TELRETIASystem");
            context.Control.CultureInfoName = "en-US";
            system.Context = context;
        }

        /// <summary>
        /// Polls the open forms for the first one of type T for about 5 s (100 × 50 ms), pumping
        /// messages so that a dialog shown asynchronously can appear. Null means none opened.
        /// </summary>
        static T OpenForm<T>() where T : Form
        {
            for (int i = 0; i < 100; i++)
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null)
                    return form;
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
            return null;
        }

        /// <summary>
        /// Runs a modal call, reading and closing the dialog it opens once its loop runs.
        /// </summary>
        static void WhileModal<T>(Action Modal, Action<T> Read) where T : Form
        {
            // The timer ticks on this thread inside the loop that Modal starts, so Read and Close
            // run while Modal is still blocked; closing the form ends that loop and lets Modal
            // return.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                T form = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null)
                    return;
                // Stopping before Read keeps a later tick from handling the same form again while
                // it closes.
                timer.Stop();
                Read(form);
                form.Close();
            };
            timer.Start();
            Modal();
            timer.Dispose();
        }

        static IEnumerable<Control> AllControls(Control Parent)
        {
            // Flattens the control tree depth first, each control before its children, so controls
            // nested in the dialog can be searched as one sequence.
            return Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        [Fact]
        public void ErrorsCollectLevelsAndRaiseTheEventOnSelection()
        {
            IREXSystemErrors errors = system.Errors;
            errors.Clear();
            errors.Caption = "Check";
            // The six calls cover the AddError overloads: an int tag, a string tag, no tag, no
            // level, the critical level, and an own image instead of a level.
            errors.AddError("e1", "Broken bar", 7, TELRETIAErrorLevel.Error);
            errors.AddError("w1", "Short lap", "tag", TELRETIAErrorLevel.Warning);
            errors.AddError("i1", "Checked", null, TELRETIAErrorLevel.Info);
            errors.AddError("w2", "Image-less warning", null);
            errors.AddError("c1", "Crashed", null, TELRETIAErrorLevel.Critical);
            errors.AddError("x1", "Own image", null, new System.Drawing.Bitmap(16, 16));
            Assert.Equal(6, errors.Count);
            Assert.True(errors.Is);
            Assert.Equal(7, errors.GetTag("e1"));
            Assert.Equal("Short lap", errors.GetDescription("w1"));

            TELRETIAErrorsEventArgs selected = null;
            errors.ErrorsEventHandler += (sender, e) => selected = e;
            // Show(false, null) returns while the dialog stays open, so the form is found by
            // polling afterwards.
            errors.Show(false, null);
            ErrorsForm form = OpenForm<ErrorsForm>();
            Assert.Equal("Check", form.Text);
            ListView list = form.Controls.OfType<ListView>().Single();
            Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.Name == "x1");
            // Selecting the item raises ErrorsEventHandler with that item's name and tag, which
            // the next asserts read from the captured args.
            list.Items.Cast<ListViewItem>().Single(i => i.Name == "w1").Selected = true;
            Assert.Equal("w1", selected.Name);
            Assert.Equal("tag", selected.Tag);

            ToolStripItemCollection buttons = form.Controls.OfType<ToolStrip>().Single().Items;
            // The toolbar filters change the visible list. After the warnings button three items
            // remain, and after the errors button CountErrors reports two.
            buttons.OfType<ToolStripButton>().Single(b => b.Name == "TBWarnings").PerformClick();
            Assert.Equal(3, list.Items.Count);
            buttons.OfType<ToolStripButton>().Single(b => b.Name == "TBErrors").PerformClick();
            Assert.Equal(2, form.CountErrors());

            // The user types a name with the filter's extension in the save dialog.
            string report = Path.Combine(Sandbox.Root, "errors.txt");
            // The save dialog opened by TBSaveAs is modal, so a timer fills it from inside its
            // loop. The full path, already ending in .txt, goes into the first plain ComboBox with
            // empty text, and then Save is clicked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form save = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                if (save == null)
                    return;
                timer.Stop();
                AllControls(save).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = report;
                AllControls(save).OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            };
            timer.Start();
            buttons.OfType<ToolStripButton>().Single(b => b.Name == "TBSaveAs").PerformClick();
            timer.Dispose();
            Assert.Contains("Broken bar", File.ReadAllText(report));
            // A name typed with the filter's extension must not get that extension appended a
            // second time.
            Assert.False(File.Exists(report + ".txt"));
            Assert.Equal("", errors.GetDescription("w1"));
            errors.Close();

            errors.Clear();
            Assert.False(errors.Is);
        }

        [Fact]
        public void ModulesShowAboutRateLevelsAndLogHelp()
        {
            string caption = null, product = null;
            // The argument is tab separated. The asserts show that the third field becomes the
            // caption, and that the product label joins it with the environment's version name and
            // the fourth field in parentheses.
            WhileModal<AboutForm>(() => system.Modules.About("@\tx\tRobot Extension\tBeta"), about =>
            {
                caption = about.Text;
                product = about.Controls[0].Controls.OfType<Label>().Single(l => l.Name == "labelProduct").Text;
            });
            Assert.Equal("Robot Extension", caption);
            Assert.Equal("Robot Extension 2009   (Beta)", product);

            // For these inputs, a string with no tab gives Error and two fields give Warning.
            // After a leading @, the second field decides: 12 gives Warning and x gives Error.
            Assert.Equal(TELRETIALevel.Error, system.Modules.Level("single"));
            Assert.Equal(TELRETIALevel.Warning, system.Modules.Level("a\tb"));
            Assert.Equal(TELRETIALevel.Warning, system.Modules.Level("@\t12\tRobot"));
            Assert.Equal(TELRETIALevel.Error, system.Modules.Level("@\tx\tRobot"));

            // Help only has to return without throwing.
            system.Modules.Help("Robot", 0);
        }

        [Fact]
        public void ProgressStepsAndForwardsBreak()
        {
            IREXProgress progress = system.Tools.Progress;
            // Prograss and Progress return the same object.
            Assert.Same(progress, system.Tools.Prograss);
            TELRETIAProgressEventArgs broke = null;
            progress.ProgressEventHandler += (sender, e) => broke = e;
            progress.Buttons = (long)TELRETIAProgressButtons.Break;
            // Worked trace: Show(4) sets Steps to 4. Step with a header and text moves to 1,
            // Step() to 2, StepBack to 1, and Step("two") to 2 with Text "two".
            progress.Show(4);
            progress.Step("Header", "one");
            progress.Step();
            progress.StepBack();
            progress.Step("two");
            Assert.Equal(2, progress.Position);
            Assert.Equal(4, progress.Steps);
            Assert.Equal("two", progress.Text);
            Assert.True(progress.Visible);

            Progress dialog = OpenForm<Progress>();
            // Invoke runs the click on the thread that owns the dialog's handle. The only button
            // raises the event with Break set and carries this same progress object.
            dialog.Invoke((MethodInvoker)delegate { dialog.Controls.OfType<Button>().Single().PerformClick(); });
            Assert.True(broke.Break);
            Assert.Same(progress, broke.Progress);
            progress.Hide();
        }

        [Fact]
        public void ProgressTaskRunsOnItsOwnThreadAndForwardsBreak()
        {
            IREXProgress task = system.Tools.ProgressTask;
            TELRETIAProgressEventArgs broke = null;
            task.ProgressEventHandler += (sender, e) => broke = e;
            task.Header = "Task";
            task.Buttons = 1;
            // This progress runs its dialog on another thread, so the click below must also go
            // through Invoke.
            task.Show(3);
            task.Step("a");
            Assert.Equal(1, task.Position);
            Assert.Equal("Task", task.Header);

            Progress dialog = OpenForm<Progress>();
            dialog.Invoke((MethodInvoker)delegate { dialog.Controls.OfType<Button>().Single().PerformClick(); });
            Assert.True(broke.Break);
            task.Hide();
        }

        [Fact]
        public void ProgressThreadHandsAProgressToItsSubscriber()
        {
            IREXProgress given = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The subscriber may be called on the runner's thread, so the test waits up to 10 s on
            // an event instead of reading the field at once.
            system.Tools.ProgressThread.ProgressEventHandler += (sender, e) => { given = e.Progress; done.Set(); };
            system.Tools.PrograssThread.Run();
            Assert.True(done.WaitOne(10000));
            Assert.IsType<TELRETIAProgress>(given);
        }

        [Fact]
        public void ResourcesComeFromTheAssemblyAndTheProduct()
        {
            // Text and images come from the assembly's resources; EngineIcon must find an icon
            // both with and without a name.
            Assert.Equal("Loading...", system.Resources.Text("TELRETIAProgressLoad"));
            Assert.Equal(16, system.Resources.Image("ERR_Error").Width);
            Assert.NotNull(system.Resources.Icon("TELRETIA"));
            Assert.NotNull(system.Resources.EngineIcon());
            Assert.NotNull(system.Resources.EngineIcon("TELRETIA_URLDescription"));
        }
    }
}

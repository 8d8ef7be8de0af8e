/*
 * Drives the service executable and its event-log handler end to end: command-line switches create
 * and remove the event log, log entries fill the handler's dialog, the serialization helpers
 * round-trip a value, and the environment starts and stops the service process. Process checks
 * read /proc, and the waiting helper pumps the message loop between polls so that UI work posted
 * to the test thread can run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;
using TELRETIA.AREXService;
using Xunit;

namespace TELRETIA.Tests
{
    public class ServiceTests
    {
        const string LogName = "Autodesk TELRETIA";

        public ServiceTests()
        {
            Sandbox.Init();
        }

        static string Service
        {
            get { return Path.Combine(Sandbox.Engine, "AREXService.exe"); }
        }

        /// <summary>
        /// Runs the service under mono with the switch as its only argument, quoting the path so
        /// spaces survive; the 30 s limit fails the test instead of hanging if the service never
        /// exits.
        /// </summary>
        static void RunService(string Switch)
        {
            using (Process service = Process.Start(new ProcessStartInfo("mono", "\"" + Service + "\" " + Switch) { UseShellExecute = false }))
                Assert.True(service.WaitForExit(30000));
        }

        /// <summary>
        /// Looks for the name as a substring of each /proc entry's cmdline. Entries without a
        /// readable cmdline, or processes that exit mid-scan, throw and count as no match.
        /// </summary>
        static bool Running(string Program)
        {
            return Directory.GetDirectories("/proc").Any(p =>
            {
                try { return File.ReadAllText(Path.Combine(p, "cmdline")).Contains(Program); }
                catch (Exception) { return false; }
            });
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms, about 5 s, calling DoEvents so callbacks posted to this
        /// thread run between checks; a final check decides the result after the loop ends.
        /// </summary>
        static bool WaitFor(Func<bool> Condition)
        {
            for (int i = 0; i < 100 && !Condition(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
            return Condition();
        }

        static void Write(string Message, short Category)
        {
            using (EventLog log = new EventLog(LogName) { Source = "AREX" })
                log.WriteEntry(Message, EventLogEntryType.Error, 0, Category);
        }

        [Fact]
        public void SwitchesCreateAndDeleteTheEventLog()
        {
            if (EventLog.Exists(LogName))
                EventLog.Delete(LogName);
            RunService("CreateEventLog");
            Assert.True(EventLog.Exists(LogName));
            Assert.True(EventLog.SourceExists("AREX"));
            RunService("DeleteEventLog");
            Assert.False(EventLog.Exists(LogName));
        }

        [Fact]
        public void CriticalEntryFillsTheDialogOnTheUIThread()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            AREXEventLogHandler handler = new AREXEventLogHandler();
            handler.Install();
            TextBox details = handler.GetForm().detailBox;
            handler.GetForm().Show();
            try
            {
                // Category 0 entries, six earlier ones and one ordinary one, must never reach the
                // dialog, so WaitFor runs its full five seconds and returns false.
                for (int i = 0; i < 6; i++)
                    Write("AREX.Test - earlier " + i, 0);
                Write("AREX.Test - ordinary", 0);
                Assert.False(WaitFor(() => details.Text.Contains("ordinary")));

                Write("AREX.Test - broken", 1);
                // The sleep does not pump messages, so the text is still unchanged afterwards;
                // this shows the dialog update waits for this thread's message loop.
                Thread.Sleep(1500);
                Assert.DoesNotContain("broken", details.Text);
                Assert.True(WaitFor(() => details.Text.Contains("broken")));
                Assert.Contains("SOURCE: " + Environment.NewLine + "AREX", details.Text);
                Assert.Contains("Engine version: 1.0; Version name: 2009; Culture info: en-US", details.Text);
                Assert.Contains("AREXService, Version=0.0.0.0", details.Text);
                Assert.Contains("Autodesk.TELRETIA.Common - assembly does not exists!", details.Text);
                // Only the LAST ENTRIES section is checked: it holds exactly four numbered lines,
                // and the last of the six earlier entries is among them.
                string recent = details.Text.Substring(details.Text.IndexOf("LAST ENTRIES:"));
                Assert.Equal(4, Regex.Matches(recent, @"^\d+: \(", RegexOptions.Multiline).Count);
                Assert.Contains("earlier 5", recent);
                Assert.Equal("TELRETIA Service - AREX", handler.GetForm().Text);
            }
            finally
            {
                handler.GetForm().Close();
            }
        }

        [Fact]
        public void SerializationHandsTheReaderBack()
        {
            string[] text = null;
            BinaryWriter writer = TELRETIA.Common.TELRETIASerialization.CreateBinaryWriter();
            writer.Write(42);
            Assert.True(TELRETIA.Common.TELRETIASerialization.SaveToString(ref text, writer));
            BinaryReader reader = null;
            Assert.True(TELRETIA.Common.TELRETIASerialization.LoadFromString(ref text, ref reader));
            Assert.Equal(42, reader.ReadInt32());
        }

        [Fact]
        public void EngineStartsAndStopsTheService()
        {
            TELRETIAEnvironment env = new TELRETIAEnvironment();
            env.StartService();
            // Stopping in finally means a failed start check cannot leave the service running; the
            // last wait confirms the process is gone.
            try
            {
                Assert.True(WaitFor(() => Running("AREXService.exe")));
            }
            finally
            {
                env.StopService();
            }
            Assert.True(WaitFor(() => !Running("AREXService.exe")));
        }
    }
}

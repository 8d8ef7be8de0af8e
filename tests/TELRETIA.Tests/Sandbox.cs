using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELRETIA.Tests
{
    /// <summary>
    /// Points Mono's registry and event log at a temporary folder and installs the engine there as
    /// the EngineHost example does, with the test folder as the Engine folder.
    /// </summary>
    static class Sandbox
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "telretia-tests-" + Process.GetCurrentProcess().Id);
        public static readonly string Engine = AppDomain.CurrentDomain.BaseDirectory;

        static Sandbox()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Root, "eventlog"));
            Environment.SetEnvironmentVariable("MONO_PATH", Engine);
            EngineHost.Program.WriteInstallKeys(Engine);
        }

        public static void Init()
        {
        }

        public static EventLogEntry[] Entries()
        {
            return EventLog.Exists("Autodesk TELRETIA")
                ? new EventLog("Autodesk TELRETIA").Entries.Cast<EventLogEntry>().ToArray()
                : new EventLogEntry[0];
        }

        public static EventLogEntry LastEntry(string text)
        {
            return Entries().LastOrDefault(e => e.Message.Contains(text));
        }
    }
}

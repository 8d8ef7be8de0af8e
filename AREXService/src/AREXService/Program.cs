using System;
using System.Threading;
using System.Windows.Forms;
using TELRETIA.Common;

namespace TELRETIA.AREXService
{
    class Program
    {
        /// <summary>
        /// Created when the type is initialized, before Main runs.
        /// </summary>
        static AREXEventLogHandler EventLogHandler = new AREXEventLogHandler();
        Thread demoThread;

        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // Switches match without regard to case. The first create or delete switch acts
                // and exits without starting the message loop. ModifyTELRETIASecurity goes on to normal
                // startup.
                foreach(string arg in args)
                {
                    if (arg.ToLower() == "CreateEventLog".ToLower())
                    {
                        EventLogHandler.CreateEventLog();
                        return;
                    }
                    if (arg.ToLower() == "DeleteEventLog".ToLower())
                    {
                        EventLogHandler.RemoveEventLog();
                        return;
                    }
                    if (arg.ToLower() == "ModifyTELRETIASecurity".ToLower())
                    {
                        Security.AddDirectorySecurity("C:\\ProgramData\\Autodesk\\TELRETIA", "", System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.None, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow);
                    }
                }

                Application.EnableVisualStyles();
                EventLogHandler.Install();

                // The count includes this process, so the message loop starts only when no other
                // process of this name is running. Otherwise Main returns and the process exits.
                System.Diagnostics.Process[] processRunning = System.Diagnostics.Process.GetProcessesByName("AREXService");
                if (processRunning==null || (processRunning!=null && processRunning.Length <= 1))
                    Application.Run();
            }
            catch (Exception ex)
            {
                // A failed startup, such as a failed security change, is reported with exit code 1.
                Console.Error.WriteLine(ex.Message);
                Environment.ExitCode = 1;
            }
        }
    }
}

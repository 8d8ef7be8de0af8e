/*
 * Forwards calls by name to an "AREX.Application" COM server that is created on first use and kept
 * in one COMObject. Every public member first calls Create and, when the server cannot be reached,
 * returns null, false or -1, or does nothing. When the first creation fails, Create runs AREX.exe
 * with /regserver from the bin path of the "2009" environment, waits for it to exit and tries once
 * more, logging a critical message if that also fails.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;

namespace TELRETIA.Common
{
    internal class TELRETIAApplicationServer
    {
        COMObject AREXAppRef;

        public Object Connect(string Name)
        {
            // The default wait of 600000 is passed to the server as a 64-bit value, as are the
            // other wait arguments.
            return Connect(Name, "", 600000L);
        }

        public Object Connect(string Name, string Arguments)
        {
            return Connect(Name, Arguments, 600000L);
        }

        public Object Connect(string Name, string Arguments, long WaitTime)
        {
            if (!Create())
                return null;

            Object[] args = new Object[] { Name, Arguments, WaitTime };
            return AREXAppRef.Invoke("Connect", args);
        }

        public bool RegisterCOMObject(string Name, object Obj)
        {
            if (!Create())
                return false;

            Object[] args = new Object[] { Name, Obj };
            // The server's result is unboxed straight to bool.
            return (bool)AREXAppRef.Invoke("RegisterObject", args);
        }

        public void UnRegisterCOMObject(string Name)
        {
            if (!Create())
                return;

            Object[] args = new Object[] { Name };
            AREXAppRef.Invoke("UnRegisterObject", args);
        }

        public Object GetObject(string Name)
        {
            if (!Create())
                return null;

            Object[] args = new Object[] { Name };
            return AREXAppRef.Invoke("GetObject", args);
        }

        public Object WaitForObject(string Name, long WaitTime)
        {
            if (!Create())
                return null;

            Object[] args = new Object[] { Name, WaitTime };
            return AREXAppRef.Invoke("WaitForObject", args);
        }

        public int Language
        {
            get
            {
                if (!Create())
                    return -1;

                // -1 means the server could not be created, not a language value from it.
                return (int)AREXAppRef.Get("Language");                    
            }
            set
            {
                if (!Create())
                    return;

                AREXAppRef.Put("Language", value);
            }
        }

        public void ReleaseApplication()
        {
            if (!Create())
                return;

            AREXAppRef.Invoke("ReleaseApplication");
        }

        private bool Create()
        {
            // The server is created again when no wrapper exists yet or when its object has been
            // released.
            if (AREXAppRef == null || AREXAppRef.Object == null)
            {
                AREXAppRef = new COMObject();
                if (!AREXAppRef.Create("AREX.Application"))
                {
                    TELRETIAEnvironment RA2009Environment = new TELRETIAEnvironment("2009");
                    string AREXPath = System.IO.Path.Combine(RA2009Environment.GetPath(TELRETIAEnvironment.PathType.Bin), "AREX.exe");
                    
                    System.Diagnostics.Process AREXProcess = System.Diagnostics.Process.Start(AREXPath, "/regserver");
                    // Waiting for the registration process to exit makes sure the second creation
                    // attempt sees the new registration.
                    AREXProcess.WaitForExit();
                    AREXProcess.Dispose();
                    if (!AREXAppRef.Create("AREX.Application"))
                    {
                        TELRETIALogger.Set("Engine");
                        TELRETIALogger.Log(TELRETIALogger.Level.CRITICAL, "Can't create AREX.Application COM server!");
                    }
                }
            }
            // True only when one of the two attempts produced a live object.
            return (AREXAppRef.Object != null);
        }
    }
}

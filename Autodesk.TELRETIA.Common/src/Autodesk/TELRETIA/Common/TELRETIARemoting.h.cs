/*
 * Shares named objects between processes over .NET Remoting IPC. A separate server process,
 * started from the engine directory, hosts one TELRETIARemoting and one TELRETIARemotingServer as
 * well-known singletons. Clients reach both through proxies at fixed URIs, so every client sees
 * the same ObjectsRef dictionary and the same Counter. ConnectClient starts the server when no
 * running one answers, registers a client channel and raises Counter; DisConnectClient lowers it
 * and stops the server once it falls to one or below. The static Channel belongs to the whole
 * process and is registered at most once, until ServerStart or ServerStop unregisters it.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Security.Principal;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace Autodesk.TELRETIA.Common
{
    //Internal object
    public class TELRETIARemotingServerItem: MarshalByRefObject
    {
        /// <summary>
        /// Per-instance item handed out by GetItem; as a MarshalByRefObject it reaches remote
        /// callers by reference.
        /// </summary>
        public string Name;
    }

    /// <summary>
    /// Hosted as a singleton, so Counter is one count shared by all clients: ConnectClient adds one
    /// per connection and DisConnectClient removes one.
    /// </summary>
    public class TELRETIARemotingServer : MarshalByRefObject
    {
        public int Counter;
        public object ServerObject;
    }

    public class TELRETIARemoting : MarshalByRefObject
    {
        // REMOTING BEGIN

        //Channel
        static IpcChannel Channel;

        //data
        TELRETIARemotingServerItem ItemRef = new TELRETIARemotingServerItem();
        /// <summary>
        /// Name-to-object registry that every client shares through the singleton; each access is
        /// made under lock(ObjectsRef).
        /// </summary>
        Dictionary<string, object> ObjectsRef = new Dictionary<string, object>();

        public TELRETIARemotingServerItem GetItem()
        {
 	        return ItemRef;
        }

        // Remoting clients call these on their own threads, so the objects are locked.
        public bool RegisterObject(string Name, object Object)
        {
            lock (ObjectsRef)
            {
                // An existing name is replaced rather than rejected, so the call returns true in
                // every case.
                if (ObjectsRef.ContainsKey(Name))
                    ObjectsRef[Name] = Object;
                else
                    ObjectsRef.Add(Name, Object);
            }
            return true;
        }

        public object GetObject(string Name)
        {
            lock (ObjectsRef)
            {
                // A missing name and a name registered with null both come back as null.
                if (ObjectsRef.ContainsKey(Name))
                    return ObjectsRef[Name];
            }
            return null;
        }

        public bool UnRegisterObject(string Name)
        {
            lock (ObjectsRef)
            {
                // Returns false only when the name was never registered or has already been
                // removed.
                if (ObjectsRef.ContainsKey(Name))
                {
                    ObjectsRef.Remove(Name);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Waits up to WaitTime milliseconds for the object; null when it is still missing.
        /// </summary>
        public object WaitForObject(string Name, long WaitTime)
        {
            // Example: WaitTime 500 sets End half a second ahead. With zero or a negative value
            // the loop checks once and ends.
            DateTime End = DateTime.Now.AddMilliseconds(WaitTime);
            while (true)
            {
                if (GetObject(Name) != null || DateTime.Now >= End)
                    break;
                // Pumps Windows messages between checks so a calling UI thread keeps responding;
                // the loop does not sleep, so it keeps polling until it ends.
                Application.DoEvents();
            }
            // Read again after the loop, so an object registered between the last check and here
            // is still returned.
            return GetObject(Name);
        }

        public object Connect(string Name, string Arguments, long WaitTime)
        {
            return null;
        }

        #region Server Statics

        public static void ServerStart()
        {
            TELRETIAEnvironment Env = new TELRETIAEnvironment();
            string ServerPath = System.IO.Path.Combine(Env.GetPath(TELRETIAEnvironment.PathType.Engine), "AREXNet.exe");
            // Launches the server executable found in the engine directory reported by
            // TELRETIAEnvironment.
            Process.Start(ServerPath);

            // A server that never answers ends the wait after about ten seconds, or after the one
            // ServerExists call that was still waiting then.
            DateTime End = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < End)
            {
                if (ServerExists())
                    break;
                Thread.Sleep(100);
            }

            // Drops this process's channel, so the Channel == null check that ConnectClient makes
            // right after ServerStart registers a fresh client channel.
            if (Channel != null)
            {
                ChannelServices.UnregisterChannel(Channel);
                Channel = null;
            }
        }

        public static void ServerStop()
        {
            // Kills each process found under the server name, then drops the channel so a later
            // ConnectClient registers a new one.
            Process[] procs = GetProcessesByName("AREXNet");
            if (procs != null)
            {
                if (procs.Length > 0)
                {
                    foreach (Process proc in procs)
                    {
                       proc.Kill();
                    }
                }
            }
            if (Channel != null)
            {
                ChannelServices.UnregisterChannel(Channel);
                Channel = null;
            }
        }

        public static bool ServerExists()
        {
            Process[] procs = GetProcessesByName("AREXNet");


            // No matching process means no server, and the server is not contacted.
            if (procs == null)
                return false;
            else
            {
                if (procs != null)
                    if (procs.Length < 1)
                        return false;
            }

            // A server that does not answer within about ten seconds counts as missing.
            bool WaitOn = false;
            DateTime End = DateTime.Now.AddSeconds(10);
            while (!WaitOn && DateTime.Now < End)
            {
                try
                {
                    // Reading Counter calls the server, so this waits until it answers.
                    TELRETIARemotingServer RemotingServer = GetRemotingServer();
                    if (RemotingServer != null && RemotingServer.Counter >= 0)
                        WaitOn = true;
                }
                catch { }
                // Sleeps even after a successful read, so a positive answer takes at least 100 ms.
                Thread.Sleep(100);
            }

            return WaitOn;
        }

        /// <summary>
        /// Process.GetProcessesByName, which on Mono names every managed program after the runtime
        /// (mono-sgen): there a program is also found by the file it runs, in its command line.
        /// </summary>
        internal static Process[] GetProcessesByName(string Name)
        {
            Process[] procs = Process.GetProcessesByName(Name);
            // The plain name lookup is used as it stands when it finds something, or when the
            // Mono.Runtime type is absent, meaning the code is not running on Mono.
            if (procs.Length > 0 || Type.GetType("Mono.Runtime") == null)
                return procs;

            // Example: for Name "Foo", a process whose command line holds C:\tools\Foo.exe
            // matches, because backslashes become slashes before the file name is taken. The
            // arguments come from /proc/<pid>/cmdline, split at its NUL separators.
            return Array.FindAll(Process.GetProcesses(), delegate(Process P)
            {
                try
                {
                    foreach (string Arg in System.IO.File.ReadAllText("/proc/" + P.Id + "/cmdline").Split('\0'))
                        if (System.IO.Path.GetFileName(Arg.Replace('\\', '/')) == Name + ".exe")
                            return true;
                }
                catch { }
                // A process whose cmdline cannot be read, for instance because it has ended or
                // there is no /proc, does not match.
                return false;
            });
        }

        public static void ServerRegister()
        {
            // Registers only while Channel is unset, so repeated calls in one process do nothing.
            if (Channel == null)
            {
                BinaryClientFormatterSinkProvider clientProv = null;
                BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
                // Server-only channel with no client formatter. TypeFilterLevel.Full lets callers
                // pass object references and other types that the Low level rejects, which
                // RegisterObject needs for arbitrary objects.
                serverProv.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
                IDictionary props = new Hashtable();
                // The port name must match the one in the URIs used by GetRemoting and
                // GetRemotingServer. authorizedGroup limits access to the current Windows account,
                // and exclusiveAddressUse keeps other channels off this port.
                props["portName"] = "localhost:9191";
                props["authorizedGroup"] = WindowsIdentity.GetCurrent().Name;
                props["exclusiveAddressUse"] = true;

                Channel = new IpcChannel(props, clientProv, serverProv);
                ChannelServices.RegisterChannel(Channel, false);

                //Register WellKnown ServiceType 
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(TELRETIARemoting), "TELRETIARemoting", WellKnownObjectMode.Singleton);
                // Singleton mode makes one instance of each type serve every client for the
                // lifetime of the server.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(TELRETIARemotingServer), "TELRETIARemotingServer", WellKnownObjectMode.Singleton);
            }
        }

        public static TELRETIARemoting GetRemoting()
        {
            // Activator.GetObject only builds a proxy and does not contact the server, so a
            // missing server shows up at the first remote call, not here.
            object remoteObjectG = Activator.GetObject(typeof(TELRETIARemoting), "ipc://localhost:9191/TELRETIARemoting");
            // Anything that does not report itself as TELRETIARemoting yields null.
            if (remoteObjectG != null)
                if (remoteObjectG.GetType().Equals(typeof(TELRETIARemoting)))
                    return (TELRETIARemoting)remoteObjectG;
            return null;
        }

        public static TELRETIARemotingServer GetRemotingServer()
        {
            object remoteObjectG = Activator.GetObject(typeof(TELRETIARemotingServer), "ipc://localhost:9191/TELRETIARemotingServer");
            if (remoteObjectG != null)
                if (remoteObjectG.GetType().Equals(typeof(TELRETIARemotingServer)))
                    return (TELRETIARemotingServer)remoteObjectG;
            return null;
        }

        public static TELRETIARemoting ConnectClient()
        {
            // Starts the server when none answers; ServerExists can itself wait about ten seconds
            // before deciding.
            if (!ServerExists())
                ServerStart();

            if (Channel == null)
            {
                // Client-only channel with default properties, so this process claims no port.
                BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();
                BinaryServerFormatterSinkProvider serverProv = null;
                IDictionary props = new Hashtable();

                Channel = new IpcChannel(props, clientProv, serverProv);
                ChannelServices.RegisterChannel(Channel, false);
            }

            TELRETIARemoting rem = GetRemoting();
            if (rem != null)
            {
                TELRETIARemotingServer RemotingServer = GetRemotingServer();
                // Counter is raised only once the TELRETIARemoting proxy has been obtained; a null
                // proxy returns null without counting.
                if (RemotingServer != null)
                    RemotingServer.Counter++;

                return rem;
            }
            return null;
        }

        public static void DisConnectClient()
        {
            TELRETIARemotingServer RemotingServer = GetRemotingServer();
            if (RemotingServer != null)
            {
                RemotingServer.Counter--;
                // Example: Counter 3 drops to 2 and the server keeps running. From 2 it drops to
                // 1, and ServerStop kills the server processes.
                if (RemotingServer.Counter <= 1)
                    ServerStop();
            }
        }

        #endregion

        // REMOTING END
    }
}

/*
 * Gives typed access to the AREX.Application COM server, which is created lazily on first use and
 * kept in one COMObject field. Every public member first calls Create, and if the server cannot be
 * created it returns a fallback (null, false, -1 or nothing) instead of calling. Otherwise each
 * call is forwarded by name, with its arguments, to the server member of the same name.
 */
using System;

namespace TELRETIA.Common
{
    internal class TELRETIAApplicationServer
    {
        private COMObject AREXAppRef;

        /// <summary>
        /// The default wait time of 600000 is passed to the server's Connect unchanged.
        /// </summary>
        public object Connect(string Name) { return Connect(Name, "", 600000); }

        public object Connect(string Name, string Arguments) { return Connect(Name, Arguments, 600000); }

        public object Connect(string Name, string Arguments, long WaitTime)
        {
            if (!(Create())) { return null; }
            return AREXAppRef.Invoke("Connect", Name, Arguments, WaitTime);
        }

        public bool RegisterCOMObject(string Name, object Obj)
        {
            if (!(Create())) { return false; }
            return (bool)AREXAppRef.Invoke("RegisterObject", Name, Obj);
        }

        public void UnRegisterCOMObject(string Name)
        {
            if (!(Create())) { return; }
            AREXAppRef.Invoke("UnRegisterObject", Name);
        }

        public object GetObject(string Name)
        {
            if (!(Create())) { return null; }
            return AREXAppRef.Invoke("GetObject", Name);
        }

        public object WaitForObject(string Name, long WaitTime)
        {
            if (!(Create())) { return null; }
            return AREXAppRef.Invoke("WaitForObject", Name, WaitTime);
        }

        public int Language
        {
            get
            {
                if (!(Create())) { return -1; }
                // -1 marks an unavailable server, and the value the server returns is unboxed to
                // int.
                return (int)AREXAppRef.Get("Language");
            }
            set
            {
                if (!(Create())) { return; }
                AREXAppRef.Put("Language", value);
            }
        }

        public void ReleaseApplication()
        {
            if (!(Create())) { return; }
            AREXAppRef.Invoke("ReleaseApplication");
        }

        private bool Create()
        {
            bool Result = false;
            // Creation is retried whenever no object is held, so a failed attempt is repeated, and
            // logged again, on the next call.
            if ((AREXAppRef == null) || (AREXAppRef.Object == null))
            {
                AREXAppRef = new COMObject();
                if (!AREXAppRef.Create("AREX.Application"))
                {
                    TELRETIALogger.Set("Engine");
                    TELRETIALogger.Log(TELRETIALogger.Level.CRITICAL, "Can't create AREX.Application COM server!");
                }
            }
            // Success is judged by the held object rather than by the create call, so an already
            // connected server also gives true.
            if (AREXAppRef.Object != null)
            {
                Result = true;
            }
            return Result;
        }
    }
}

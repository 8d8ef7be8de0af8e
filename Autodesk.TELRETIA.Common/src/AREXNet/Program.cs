using System.Threading;
using Autodesk.TELRETIA.Common;

namespace TELRETIA.AREXNet
{
    /// <summary>
    /// The remoting server that TELRETIARemoting.ServerStart starts: it registers the shared objects
    /// and keeps running until TELRETIARemoting.ServerStop ends it.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            TELRETIARemoting.ServerRegister();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

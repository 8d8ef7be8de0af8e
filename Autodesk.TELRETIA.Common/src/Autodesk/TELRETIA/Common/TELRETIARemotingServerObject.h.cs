/*
 * Contract for remote server objects that announce their closing through the OnServerClose event.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;


namespace Autodesk.TELRETIA.Common
{
    public interface IREXRemotingServerObject
    {
        event RemotingServerObjectClose OnServerClose;
    }
}

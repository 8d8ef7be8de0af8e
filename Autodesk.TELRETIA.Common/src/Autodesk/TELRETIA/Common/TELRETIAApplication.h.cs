/*
 * Contract for an application the host runs. Modal or Create start it with a context passed by
 * reference, Show and Close manage it, Control hands over its UserControl, and Event and Command
 * bring messages in.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.TELRETIA.Common
{
    public interface IREXApplication
    {
        bool Modal(ref TELRETIAApplicationContext AppContext);
        bool Create(ref TELRETIAApplicationContext AppContext);

        bool Show();
        void Close();

        UserControl Control();

        object Event(ref TELRETIAEvent EventStruct);
        object Command(ref TELRETIACommand CommandStruct);
    }

    public interface IREXApplication2 : IREXApplication
    {
        new bool Modal(ref TELRETIAContext AppContext);
        new bool Create(ref TELRETIAContext AppContext);
    }
}

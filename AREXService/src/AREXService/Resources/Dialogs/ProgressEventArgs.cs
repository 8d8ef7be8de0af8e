/*
 * Event data for progress notifications, carrying a public Break field that a handler can set.
 */
using System;
using System.Windows.Forms;

// Import
using TELRETIA.Common;

namespace TELRETIA.AREXService.Resources.Dialogs
{
    public class ProgressEventArgs : EventArgs
    {
        public bool Break;

        public ProgressEventArgs()
        {
        }
    }
}

/*
 * Event data for one reported error: its name, description and an arbitrary tag.
 */
using System;
using System.Windows.Forms;


namespace Autodesk.TELRETIA.Common
{
    public class TELRETIAErrorsEventArgs : EventArgs 
    {
        public string Name;
	    public string Description;
        public object Tag;
    }
}

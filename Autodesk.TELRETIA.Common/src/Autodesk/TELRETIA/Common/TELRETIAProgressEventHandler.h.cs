using System;
using System.Windows.Forms;

namespace Autodesk.TELRETIA.Common
{
    public class TELRETIAProgressEventArgs : EventArgs 
    {
        public IREXProgress Progress;
        public bool Break;
    }

    /// <summary>
    /// Delegate declaration.
    /// </summary>
    public delegate void TELRETIAProgressEventHandler(object sender, TELRETIAProgressEventArgs e);

    public interface IREXProgressThread
    {
        /// <summary>
        /// Event declaration
        /// Informs the user interface when progress is made.
        /// </summary>
        event TELRETIAProgressEventHandler ProgressEventHandler;

	    //Your main function
	    void Run();
    }

    public interface IREXProgress
    {
        /// <summary>
        /// Event declaration
        /// </summary>
        event TELRETIAProgressEventHandler ProgressEventHandler;

	    /// <summary>
	    /// Connect external control to me
	    /// </summary>
	    void ConnectExternal(ToolStripProgressBar ProgressBar, ToolStripLabel HeaderLabel, ToolStripLabel Label);
	    
	    bool Visible { get; set; }
	    string Header { get; set; }
	    void Hide();
	    int Position { get; set; }
	    
	    void Show(IWin32Window Parent);
	    void Show(int Steps);
	    void Show(IWin32Window Parent, int Steps);
	    
	    void Step(string Text);
	    void Step(string Header, string Text);
	    void Step();
	    
	    void StepBack(string Header, string Text);
	    void StepBack(string Text);
	    void StepBack();
	    
	    int Steps { get; set; }
	    string Text { get; set; }
	    long Buttons { get; set; }
    }
}

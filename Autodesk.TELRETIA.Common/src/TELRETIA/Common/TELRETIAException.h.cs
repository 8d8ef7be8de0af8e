/*
 * Holds an internal exception type and a Windows Forms handler for exceptions that reach the UI
 * message loop. Install attaches OnThreadException to Application.ThreadException. The handler
 * shows the exception message and stack trace in an Abort/Retry/Ignore box and exits the
 * application on Abort.
 */
using System;
using System.Windows.Forms;


namespace TELRETIA.Common
{

    internal class TELRETIAAssert
    {
	    /// <summary>
	    /// The message is accepted but not stored or shown.
	    /// </summary>
	    public TELRETIAAssert(string Message){}
    }

    internal class TELRETIAException : System.Exception
    {
        public TELRETIAException() {}
        public TELRETIAException(string message) : base(message) {}
        public TELRETIAException(string message, Exception inner) : base(message, inner) {}
    }

    internal class TELRETIAExceptionHandler
    {
        public static void Install(TELRETIAExceptionHandler eh)
        {
	        Application.ThreadException += eh.OnThreadException;
        }

        public void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs EventArgs)
        {
             DialogResult Response = DialogResult.Cancel;
             // If showing the dialog throws, a plain Fatal Error box appears and the finally block
             // exits the application whatever button is pressed.
             try
             {
                 Response = ShowThreadExceptionDialog(EventArgs.Exception);
             }
             catch
             {
                 try
                 {
                     MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);

                 }
                 finally
                 {
                     Application.Exit();
                 }
             }

             // Retry and Ignore both end up here without exiting, so the application keeps
             // running.
             if (Response == DialogResult.Abort)
             {
                 Application.Exit();
             }
        }

        static DialogResult ShowThreadExceptionDialog(Exception e)
        {
             string Error = "An error occurred please contact the adminstrator with the following information:\n\n";
             Error = Error + e.Message + "\n\nStack Trace:\n" + e.StackTrace;

                return MessageBox.Show(Error, "Application Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
        }
    }

}

/*
 * Routes unhandled Windows Forms UI-thread exceptions to a dialog. Install subscribes an instance
 * to Application.ThreadException; OnThreadException shows the message and stack trace with Abort,
 * Retry and Ignore, and exits the application on Abort. If showing that dialog throws, a fallback
 * box appears and the application exits regardless.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace TELRETIA.Common
{
  class TELRETIAExceptionHandler
  {
    public static void Install(TELRETIAExceptionHandler eh)
    {
      Application.ThreadException += new ThreadExceptionEventHandler(eh.OnThreadException);
    }

    public void OnThreadException(object sender, ThreadExceptionEventArgs EventArgs)
    {
      // Starts as Cancel, so Retry, Ignore or a failed dialog leave the application running unless
      // the catch path exits it.
      DialogResult Result = DialogResult.Cancel;

      try
      {
        Result = ShowThreadExceptionDialog(EventArgs.Exception);
      }
      catch
      {
        try
        {
          MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
        }
        finally
        {
          // In finally, Exit runs even when the fallback box itself throws.
          Application.Exit();
        }
      }

      // Exits the program when the user clicks Abort.
      if(Result == DialogResult.Abort)
        Application.Exit();
    }

    private static DialogResult ShowThreadExceptionDialog(Exception e)
    {
      string errorMsg = "An error occurred please contact the adminstrator with the following information:\n\n";
      errorMsg = errorMsg + e.Message + "\n\nStack Trace:\n" + e.StackTrace;

      return MessageBox.Show(errorMsg, "Application Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
    }
  }
}

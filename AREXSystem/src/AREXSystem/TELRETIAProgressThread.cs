/*
 * Lets a caller get a progress object off the calling thread. Run queues ProgressThread on the
 * thread pool, and ProgressThread builds a new TELRETIAProgress for the system and raises
 * ProgressEventHandler with it in the event arguments.
 */
using System;

using Autodesk.TELRETIA.Common;

using TELRETIA.AREXService.Resources.Dialogs;
using TELRETIA.AREXService.Resources.Strings;


namespace TELRETIA.AREXSystem
{
  /// <summary>
  /// Gives a subscriber a fresh TELRETIAProgress on a thread-pool thread.
  /// </summary>
  public class TELRETIAProgressThread : IREXProgressThread
  {
    private TELRETIAProgressEventHandler eProgressEventHandler;

    // references
    private TELRETIASystem fSystem;

    public TELRETIAProgressThread(TELRETIASystem System)
    {
      fSystem = System;
    }

    
    #region TELRETIAProgressEventHandler
    public event TELRETIAProgressEventHandler ProgressEventHandler
    {
      add
      {
        this.eProgressEventHandler += value;
      }
      remove
      {
        this.eProgressEventHandler -= value;
      }
    }
    #endregion
    
    
    public void Run()
    {
      System.Threading.ThreadPool.QueueUserWorkItem(this.ProgressThread, null);
    }

    private void ProgressThread(object Sender)
    {
      TELRETIAProgressEventArgs rexe = new TELRETIAProgressEventArgs();

      rexe.Progress = new TELRETIAProgress(fSystem);
       
      // The sender is null; subscribers get the progress only through rexe.Progress.
      eProgressEventHandler(null, rexe);
    }
  }
}

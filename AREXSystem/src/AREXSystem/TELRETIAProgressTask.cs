/*
 * Shows a progress dialog that is created on a background thread, while the calling thread keeps
 * setting steps, position, header, text and buttons. Until the dialog exists, property setters and
 * the text-taking step calls write into the STask settings; plain Step and StepBack do nothing
 * then. Once fProgress is set, the same calls go straight to the dialog. Show starts ThreadProc,
 * which copies the stored settings into a new Progress, hooks its cancel event, shows it and hands
 * it back through SetProgress. Show pumps messages until that hand-back happens, and Hide drops
 * the dialog only when it reports that it closed.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using TELRETIA.AREXService.Resources.Dialogs;
using TELRETIA.AREXService.Resources.Strings;
using Autodesk.TELRETIA.Common;
using TELRETIA.Common;

namespace TELRETIA.AREXSystem
{
  public class TELRETIAProgressTask : IREXProgress
  {
    /// <summary>
    /// Static slot through which ThreadProc reaches the task it was started for. It is set at the
    /// start of ThreadProc and cleared at its end, and all instances share it.
    /// </summary>
    private static TELRETIAProgressTask mTask;
    private TELRETIAProgressEventHandler eProgressEventHandler;
    /// <summary>
    /// The live dialog, or null before Show finishes or after a successful Hide. Each member tests
    /// it for null to choose between the dialog and the stored STask.
    /// </summary>
    private Progress fProgress;
    private TELRETIASystem fSystem;
    private Thread FProgressThread;

    /// <summary>
    /// Settings stored while no dialog exists; ThreadProc copies all of them except Visible into
    /// the new Progress.
    /// </summary>
    private struct STask
    {
      public bool Visible;
      public int Steps;
      public int Position;
      public string Header;
      public string Text;
      public long Buttons;
      public IWin32Window Parent;
    }

    private STask Task = new STask();

    public TELRETIAProgressTask(TELRETIASystem System)
    {
      fProgress = null;

      fSystem = System;
    }

    /// <summary>
    /// Runs on the thread that Show starts; Sender is the task itself, passed through Thread.Start.
    /// </summary>
    private static void ThreadProc(object Sender)
    {
      mTask = (TELRETIAProgressTask)Sender;

      Progress StartProgress = new Progress();

      StartProgress.Steps = mTask.Task.Steps;
      StartProgress.Position = mTask.Task.Position;
      StartProgress.Buttons = mTask.Task.Buttons;
      StartProgress.LabelHeader = mTask.Task.Header;
      StartProgress.LabelText = mTask.Task.Text;
      StartProgress.Steps = mTask.Task.Steps;
      // The icon comes from the system's resources, so the system's Context must already be set
      // before Show is called.
      StartProgress.SetIcon(mTask.GetSystem().Resources.EngineIcon());

      StartProgress.ProgressEventHandler += new TELRETIA.AREXService.Resources.Dialogs.ProgressEventHandler(mTask.Progress_OnCancel);

      StartProgress.ShowProgress(mTask.Task.Parent);

      // Only this assignment ends the wait loop in Show, so Show cannot return before ShowProgress
      // has returned.
      mTask.SetProgress(StartProgress);

      // Progress_OnCancel belongs to the task itself, so a cancel raised later still finds it.
      mTask = null;
    }

    /// <summary>
    /// Forwards the dialog's cancel as TELRETIAProgressEventArgs, copying only Break. The sender is
    /// this task.
    /// </summary>
    private void Progress_OnCancel(object sender, ProgressEventArgs e)
    {
      if (this.eProgressEventHandler != null)
      {
        TELRETIAProgressEventArgs rexe = new TELRETIAProgressEventArgs();

        rexe.Break = e.Break;

        this.eProgressEventHandler(this, rexe);
      }
    }


    #region TELRETIAProgress
    //
    //  properties
    // 
    public bool Visible
    {
      get
      {
        if (fProgress != null)
        {
          return fProgress.GetVisible();
        }
        else
        {
          return Task.Visible;
        }
      }
      set
      {
        if (fProgress != null)
        {
          fProgress.SetVisible(value);
        }
        else
        {
          Task.Visible = value;
        }
      }
    }
    /// <summary>
    /// Does nothing when a dialog already exists, including one set up by ConnectExternal. With a
    /// null Parent, the process main window is wrapped and used as the owner.
    /// </summary>
    public void Show(IWin32Window Parent)
    {
      if (fProgress != null)
      {
        return;
      }

      if (Parent != null)
      {
        IntPtr WindowHandle = Parent.Handle;
      }
      else
      {
        Parent = new HWnd(Process.GetCurrentProcess().MainWindowHandle);
      }

      Task.Parent = Parent;

      Thread StartThread = new Thread(ThreadProc);

      StartThread.Start(this);

      // Busy-waits on the calling thread and pumps its messages with Application.DoEvents, so that
      // thread's windows keep processing input until ThreadProc sets fProgress.
      while (fProgress == null)
      {
        Application.DoEvents();
      }
    }
    /// <summary>
    /// Setting Steps first also resets Position to 0 before the dialog is created.
    /// </summary>
    public void Show(int Steps)
    {
      this.Steps = Steps;

      this.Show(null);
    }
    public void Show(IWin32Window Parent, int Steps)
    {
      this.Steps = Steps;

      this.Show(Parent);
    }

    /// <summary>
    /// If CloseProgress reports failure, fProgress is kept, so later calls still go to that dialog
    /// and Show stays a no-op.
    /// </summary>
    public void Hide()
    {
      if (fProgress != null)
      {
        if (fProgress.CloseProgress())
        {
          fProgress = null;
        }
      }
    }


    /// <summary>
    /// Makes fProgress non-null at once, so from then on properties and steps go to this Progress,
    /// which is bound to the given tool strip controls, and Show returns without starting a thread.
    /// </summary>
    public void ConnectExternal(System.Windows.Forms.ToolStripProgressBar ProgressBar, System.Windows.Forms.ToolStripLabel HeaderLabel, System.Windows.Forms.ToolStripLabel Label)
    {
      fProgress = new Progress();

      fProgress.ConnectExternal(ProgressBar, HeaderLabel, Label);
    }
    public int Steps
    {
      get
      {
        if (fProgress != null)
        {
          return fProgress.Steps;
        }
        else
        {
          return Task.Steps;
        }
      }
      set
      {
        if (fProgress != null)
        {
          fProgress.Steps = value;

          //по един вид презапуск
          fProgress.Position = 0;
        }
        else
        {
          Task.Steps = value;

          // The stored settings are reset the same way; for example, Steps = 10 after Position = 4
          // leaves Position at 0.
          Task.Position = 0;
        }
      }
    }
    public int Position
    {
      get
      {
        if (fProgress != null)
        {
          return fProgress.Position;
        }
        else
        {
          return Task.Position;
        }
      }
      set
      {
        if (fProgress != null)
        {
          fProgress.Position = value;
        }
        else
        {
          Task.Position = value;
        }
      }
    }

    public string Header
    {
      get
      {
        if (fProgress != null)
        {
          return fProgress.LabelHeader;
        }
        else
        {
          return this.Task.Header;
        }
      }
      set
      {
        if (fProgress != null)
        {
          fProgress.LabelHeader = value;
        }
        else
        {
          Task.Header = value;
        }
      }
    }
    public string Text
    {
      get
      {
        if (fProgress != null)
        {
          return fProgress.LabelText;
        }
        else
        {
          return Task.Text;
        }
      }
      set
      {
        if (fProgress != null)
        {
          fProgress.LabelText = value;
        }
        else
        {
          Task.Text = value;
        }
      }
    }
    //
    //  methods
    // 
    public void Step()
    {
      // Without a dialog the step is dropped rather than stored, so Position does not advance.
      if (fProgress != null)
      {
        fProgress.Step();
      }
    }
    public void Step(string Text)
    {
      if (fProgress != null)
      {
        fProgress.LabelText = Text;

        fProgress.Step();
      }
      else
      {
        // Only the text is stored here; the step itself is not counted.
        this.Task.Text = Text;
      }
    }
    public void Step(string Header, string Text)
    {
      if (fProgress != null)
      {
        fProgress.LabelHeader = Header;
        fProgress.LabelText = Text;

        fProgress.Step();
      }
      else
      {
        this.Task.Header = Header;
        this.Task.Text = Text;
      }
    }
    public void StepBack()
    {
      if (fProgress != null)
      {
        fProgress.StepBack();
      }
    }
    public void StepBack(string Text)
    {
      if (fProgress != null)
      {
        fProgress.LabelText = Text;

        fProgress.StepBack();
      }
      else
      {
        this.Task.Text = Text;
      }
    }
    public void StepBack(string Header, string Text)
    {
      if (fProgress != null)
      {
        fProgress.LabelHeader = Header;
        fProgress.LabelText = Text;

        fProgress.StepBack();
      }
      else
      {
        this.Task.Header = Header;
        this.Task.Text = Text;
      }
    }

    public long Buttons
    {
      get
      {
        if (fProgress == null)
        {
          return Task.Buttons;
        }
        else
        {
          return fProgress.Buttons;
        }
      }
      set
      {
        if (fProgress != null)
        {
          fProgress.Buttons = value;
        }
        else
        {
          Task.Buttons = value;
        }
      }
    }

    //
    // internal
    // 
    public void SetProgress(Progress NewProgress)
    {
      // Called by ThreadProc on the background thread; this write is what the wait loop in Show
      // polls for.
      this.fProgress = NewProgress;
    }

    internal TELRETIASystem GetSystem()
    {
      return this.fSystem;
    }
    #endregion


    #region TELRETIAProgressEventHandler
    //
    //  events
    //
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
  }
}

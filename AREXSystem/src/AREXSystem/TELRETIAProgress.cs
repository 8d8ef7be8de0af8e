/*
 * Wraps a progress dialog from the service library behind IREXProgress, forwarding steps,
 * positions, labels and buttons straight to it. The dialog's Break notifications are raised again
 * as ProgressEventHandler events that carry this wrapper. Show sets the dialog icon from the
 * owning system's resources before displaying it, so the system passed to the constructor must be
 * usable by then. Hide may replace the dialog with a fresh one, after which every setting starts
 * from that new dialog's defaults.
 */
using System;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Windows.Forms;

using System.Security.Policy;

using Autodesk.TELRETIA.Common;

using TELRETIA.AREXService;
using TELRETIA.AREXSystem.Properties;

namespace TELRETIA.AREXSystem
{
  /// <summary>
  /// Public TELRETIA progress class.
  /// </summary>
  public class TELRETIAProgress : IREXProgress
  {
    //--------------------------------------------------------------------------
    #region Members

    //Events
    public event TELRETIAProgressEventHandler ProgressEventHandler;

    //External progress
    private TELRETIA.AREXService.Resources.Dialogs.Progress progressDialog = null;

    // TELRETIA System
    private TELRETIASystem telretiaSystem;

    #endregion //Members

    //--------------------------------------------------------------------------
    #region Constructor

    public TELRETIAProgress(TELRETIASystem System)
    {
      progressDialog = new TELRETIA.AREXService.Resources.Dialogs.Progress();
      // This handler is subscribed here and again in Hide, so Break keeps reaching subscribers
      // after the dialog is replaced.
      progressDialog.ProgressEventHandler += Progress_OnBreak;
      telretiaSystem = System;
    }

    /// <summary>
    /// Forwards the dialog's Break to this progress's subscribers.
    /// </summary>
    private void Progress_OnBreak(object sender, TELRETIA.AREXService.Resources.Dialogs.ProgressEventArgs e)
    {
      // With no subscribers, the Break notification is dropped. Otherwise the dialog's Break flag
      // is copied into new arguments that name this wrapper as the source.
      if (ProgressEventHandler != null)
      {
        TELRETIAProgressEventArgs rexe = new TELRETIAProgressEventArgs();
        rexe.Progress = this;
        rexe.Break = e.Break;
        ProgressEventHandler(this, rexe);
      }
    }

    #endregion //Constructor


    #region Progress members

    public bool Visible
    {
      get { return progressDialog.GetVisible(); }
      set { progressDialog.SetVisible(value); }
    }

    //--------
    public void ConnectExternal(
      ToolStripProgressBar ProgressBar,
      ToolStripLabel HeaderLabel,
      ToolStripLabel Label)
    {
      progressDialog.ConnectExternal(
        ProgressBar, 
        HeaderLabel,
        Label);
    }

    //--------
    public void Show(IWin32Window Parent)
    {
      // The icon is reapplied on every Show, which also covers a dialog recreated by Hide.
      progressDialog.SetIcon(telretiaSystem.Resources.EngineIcon());
      progressDialog.ShowProgress(Parent);
    }

    //--------
    public void Show(int Steps)
    {
      this.Steps = Steps;
      // This overload passes a null parent through to ShowProgress.
      this.Show(null);
    }

    //--------
    public void Show(IWin32Window Parent, int Steps)
    {
      this.Steps = Steps;
      this.Show(Parent);
    }

    //--------
    public void Hide()
    {
      // The dialog is rebuilt only when CloseProgress reports true. Steps, labels, buttons and any
      // ConnectExternal link must then be set again on the new dialog.
      if(progressDialog.CloseProgress())
      {
        progressDialog = new TELRETIA.AREXService.Resources.Dialogs.Progress();
        progressDialog.ProgressEventHandler += Progress_OnBreak;
      }
    }

    //--------
    public int Steps
    {
      set
      {
        // Setting Steps also rewinds Position to 0, so set Position after Steps, not before.
        progressDialog.Steps = value;
        progressDialog.Position = 0;
      }
      get { return progressDialog.Steps; }
    }

    //--------
    public int Position
    {
      set { progressDialog.Position = value; }
      get { return progressDialog.Position; }
    }

    //--------
    public string Header
    {
      set { progressDialog.LabelHeader = value; }
      get { return progressDialog.LabelHeader; }
    }

    //--------
    public string Text
    {
      set { progressDialog.LabelText = value; }
      get { return progressDialog.LabelText; }
    }
    
    //--------
    public void Step()
    {
      progressDialog.Step();
    }

    //--------
    public void Step(
      string Text)
    {
      // The label is set before stepping so the new text appears together with the step.
      progressDialog.LabelText = Text;
      progressDialog.Step();
    }

    //--------
    public void Step(
      string Header,
      string Text)
    {
      // Both labels change before the step, so the header and text update along with the bar.
      progressDialog.LabelHeader = Header;
      progressDialog.LabelText = Text;
      progressDialog.Step();
    }

    //--------
    public void StepBack()
    {
      progressDialog.StepBack();
    }

    //--------
    public void StepBack(
      string Text)
    {
      progressDialog.LabelText = Text;
      progressDialog.StepBack();
    }

    //--------
    public void StepBack(
      string Header,
      string Text)
    {
      progressDialog.LabelHeader = Header;
      progressDialog.LabelText = Text;
      progressDialog.StepBack();
    }

    //--------
    public long Buttons
    {
      set { progressDialog.Buttons = value; }
      get { return progressDialog.Buttons; }
    }
    
    #endregion //Progress members



    #region Destructor

    // Destructor
    ~TELRETIAProgress()
    {
    }

    #endregion //Destructor
  }
}

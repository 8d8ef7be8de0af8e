/*
 * Collects named errors with descriptions, tags, images or levels in an ErrorsForm and shows that
 * form either modally or modelessly. Each query and display call goes straight to the current
 * form, which ReCreate replaces and links back to this object. Show chooses the owner and start
 * position, and before a modal display it hides any visible progress dialogs. Close then either
 * closes or only hides the form, depending on the mode of the last Show.
 */
using System.Windows.Forms;
using System.Drawing;
using Autodesk.TELRETIA.Common;

using TELRETIA.AREXService.Resources.Dialogs;
using TELRETIA.AREXService.Resources.Strings;

using TELRETIA.AREXSystem.Resources.Dialogs;


namespace TELRETIA.AREXSystem
{
  public class TELRETIASystemErrors : IREXSystemErrors
  {
    private TELRETIAErrorsEventHandler eErrorsEventHandler;

    // references 
    private ErrorsForm fErrorsForm;
    private TELRETIASystem fSystem;
    private bool bModal;

    private TELRETIAErrorContext fContext;

    public TELRETIASystemErrors(TELRETIASystem Sys)
    {
      // ReCreate does not use fSystem, so it can run before fSystem is assigned.
      this.ReCreate();

      this.fSystem = Sys;

      // Modal until a Show call says otherwise, so calling Close before any Show closes the form.
      this.bModal = true;

      eErrorsEventHandler = null;
    }


    #region TELRETIAErrors
    //
    // Events
    //
    public event TELRETIAErrorsEventHandler ErrorsEventHandler
    {
      add
      {
        this.eErrorsEventHandler += value;
      }
      remove
      {
        this.eErrorsEventHandler -= value;
      }
    }
    #endregion
    //
    //  Methods
    //
    //
    // rest
    //

    public void ReCreate()
    {
      // After this, AddError, Count, GetDescription and GetTag work on the new form, not on the
      // one that held the earlier errors.
      if (this.fErrorsForm != null)
        this.fErrorsForm.Dispose();
      this.fErrorsForm = new ErrorsForm();

      fErrorsForm.Errors = this;
    }

    /// <summary>
    /// Raises the event with a null sender, and only when there is a subscriber.
    /// </summary>
    internal void CallEvents(string Name, string Description, object Tag)
    {
      if (eErrorsEventHandler != null)
      {
        TELRETIAErrorsEventArgs rexe = new TELRETIAErrorsEventArgs();

        rexe.Name = Name;
        rexe.Tag = Tag;
        rexe.Description = Description;

        eErrorsEventHandler(null, rexe);
      }
    }
    //
    // display
    //
    public void AddError(string Name, string Description, object Tag)
    {
      fErrorsForm.AddError(Name, Description, Tag, null);
    }
    public void AddError(string Name, string Description, object Tag, Image ErrorImage)
    {
      fErrorsForm.AddError(Name, Description, Tag, ErrorImage);
    }
    public void AddError(string Name, string Description, object Tag, TELRETIAErrorLevel Level)
    {
      fErrorsForm.AddError(Name, Description, Tag, Level);
    }


    public void Close()
    {
      // A modal form is closed and a modeless one only hidden, since closing a modeless WinForms
      // form disposes it and the next Show would then use a disposed form.
      if (bModal == true)
      {
        fErrorsForm.Close();
      }
      else
      {
        fErrorsForm.Hide();
      }
    }

    public void Clear()
    {
      fErrorsForm.Clear();
    }


    //
    //  Properties
    //
    //
    // display
    //
    public string Caption
    {
      get
      {
        return fErrorsForm.Text;
      }
      set
      {
        fErrorsForm.Text = value;
      }
    }
    public int Count
    {
      get
      {
        return fErrorsForm.Count();
      }
    }

    public bool Is
    {
      get
      {
        if (this.Count > 0)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
    }

    public string GetDescription(string Name)
    {
      return fErrorsForm.GetDescription(Name);
    }
    public object GetTag(string Name)
    {
      return fErrorsForm.GetTag(Name);
    }

    public void Show(bool Modal, IWin32Window Parent)
    {
      IWin32Window WinParent = Parent;

      // Without a Parent, the parent window from the system context is used, so the system's
      // Context must be set before a call without a parent.
      if (WinParent == null && fSystem != null)
      {
        WinParent = fSystem.Context.Control.Parent;
      }


      bModal = Modal;

      fErrorsForm.Icon = fSystem.Resources.EngineIcon();

      // A call made while the form is visible only updates the mode and the icon.
      if (fErrorsForm.Visible == false)
      {
        if (WinParent != null)
        {
          fErrorsForm.StartPosition = FormStartPosition.CenterParent;
        }
        else
        {
          fErrorsForm.StartPosition = FormStartPosition.CenterScreen;
        }

        if (bModal)
        {
          bool IsVisible = false;

          // Reading Prograss or ProgressTask builds that object on first use; only the ones
          // already visible are hidden.
          if (fSystem.Tools.Prograss != null)
          {
            IsVisible = fSystem.Tools.Prograss.Visible;

            if (IsVisible)
            {
              fSystem.Tools.Prograss.Hide();
            }
          }

          if (fSystem.Tools.ProgressTask != null)
          {
            IsVisible = fSystem.Tools.ProgressTask.Visible;

            if (IsVisible)
            {
              fSystem.Tools.ProgressTask.Hide();
            }
          }


          fErrorsForm.ShowDialog(WinParent);
        }
        else
        {
          fErrorsForm.Show(WinParent);
        }
      }
    }

    public TELRETIAErrorContext Context
    {
      get
      {
        return fContext;
      }
      set
      {
        this.fContext = value;
      }
    }
  }
}

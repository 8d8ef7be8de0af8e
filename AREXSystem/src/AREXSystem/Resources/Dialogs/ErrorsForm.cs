/*
 * Shows a filterable list of diagnostic entries as tiles with severity icons, optionally grouped
 * under headers. Each entry passed to an AddError overload is kept in the items list in order.
 * Only entries that pass Check for the checked toolbar filters are placed in the list view.
 * Toggling a filter makes Apply rebuild the view from items, and the save button writes every
 * stored entry to a text file. Selecting a shown entry forwards its name, text and tag to the
 * object set through Errors.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using Autodesk.TELRETIA.Common;
using TELRETIA.Common;

using TELRETIA.AREXSystem.Resources.Strings;

namespace TELRETIA.AREXSystem.Resources.Dialogs
{
  /// <summary>
  /// Errors window.
  /// </summary>
  public class ErrorsForm : System.Windows.Forms.Form
  {
    #region Members

    // Designer
    private System.ComponentModel.IContainer components;
    private Panel buttonPanel;
    private Button buttonOK;
    private ImageList imageList;
    private ToolStrip toolStrips;
    private ToolStripButton tbErrors;
    private ToolStripButton tbWarnings;
    private ToolStripButton tbMessages;
    private ListView listView;
    private ToolStripButton tbSaveAs;
    private ToolStripSeparator toolStripSeparator1;
    private SaveFileDialog saveFileDialog;

    // List
    private List<object> items = new List<object>();
    /// <summary>
    /// Holds the name of the group that new entries join, or "" for none. It is static, so every
    /// ErrorsForm instance shares it, and Apply resets it.
    /// </summary>
    private static String currentGroup = "";

    // Errors
    private TELRETIASystemErrors errors = null;

    // Sizing
    private static bool sizeEnabled = true; // To resolve exception in size event.

    /// <summary>
    /// Check sets these when an entry of that kind passes the filter. Shown reads them to hide the
    /// filter buttons for kinds that never appeared, and Clear resets them.
    /// </summary>
    private bool hasErrors = false;
    private bool hasWarnings = false;
    private bool hasMessages = false;

    #endregion //Members

    //--------------------------------------------------------------------------
    #region Constructor

    public ErrorsForm()
    {
      errors = null;
      InitializeComponent();

      // Clear also removes the two placeholder items the designer loads into the list view from
      // resources, and checks all three filters.
      Clear();
    }

    #endregion //Constructor

    
    // Destructor
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorsForm));
      this.buttonPanel = new Panel();
      this.buttonOK = new Button();
      this.imageList = new ImageList(this.components);
      this.toolStrips = new ToolStrip();
      this.tbSaveAs = new ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tbErrors = new ToolStripButton();
      this.tbWarnings = new ToolStripButton();
      this.tbMessages = new ToolStripButton();
      this.listView = new ListView();
      this.saveFileDialog = new SaveFileDialog();
      this.buttonPanel.SuspendLayout();
      this.toolStrips.SuspendLayout();
      this.SuspendLayout();
      // 
      // ButtonPanel
      // 
      this.buttonPanel.Controls.Add(this.buttonOK);
      resources.ApplyResources(this.buttonPanel, "ButtonPanel");
      this.buttonPanel.Name = "ButtonPanel";
      // 
      // ButtonOK
      // 
      resources.ApplyResources(this.buttonOK, "ButtonOK");
      this.buttonOK.Name = "ButtonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);
      // 
      // ImageList
      // 
      this.imageList.Images.AddRange(new Image[] { global::TELRETIA.AREXSystem.Properties.Resources.ERR_Info, global::TELRETIA.AREXSystem.Properties.Resources.ERR_Warning, global::TELRETIA.AREXSystem.Properties.Resources.ERR_Error, global::TELRETIA.AREXSystem.Properties.Resources.ERR_Critical });
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "ERR_Info.png");
      this.imageList.Images.SetKeyName(1, "ERR_Warning.png");
      this.imageList.Images.SetKeyName(2, "ERR_Error.png");
      this.imageList.Images.SetKeyName(3, "ERR_Critical.png");
      // 
      // ToolStrips
      // 
      this.toolStrips.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrips.Items.AddRange(new ToolStripItem[] {
            this.tbSaveAs,
            this.toolStripSeparator1,
            this.tbErrors,
            this.tbWarnings,
            this.tbMessages});
      resources.ApplyResources(this.toolStrips, "ToolStrips");
      this.toolStrips.Name = "ToolStrips";
      // 
      // TBSaveAs
      // 
      this.tbSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tbSaveAs.Image = global::TELRETIA.AREXSystem.Properties.Resources.Save;
      resources.ApplyResources(this.tbSaveAs, "TBSaveAs");
      this.tbSaveAs.Name = "TBSaveAs";
      this.tbSaveAs.Click += new EventHandler(this.TBSaveAs_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // TBErrors
      // 
      this.tbErrors.Checked = true;
      this.tbErrors.CheckOnClick = true;
      this.tbErrors.CheckState = CheckState.Checked;
      this.tbErrors.Image = global::TELRETIA.AREXSystem.Properties.Resources.ERR_Error;
      resources.ApplyResources(this.tbErrors, "TBErrors");
      this.tbErrors.Name = "TBErrors";
      this.tbErrors.Click += new EventHandler(this.TBErrors_Click);
      // 
      // TBWarnings
      // 
      this.tbWarnings.Checked = true;
      this.tbWarnings.CheckOnClick = true;
      this.tbWarnings.CheckState = CheckState.Checked;
      this.tbWarnings.Image = global::TELRETIA.AREXSystem.Properties.Resources.ERR_Warning;
      resources.ApplyResources(this.tbWarnings, "TBWarnings");
      this.tbWarnings.Name = "TBWarnings";
      this.tbWarnings.Click += new EventHandler(this.TBWarnings_Click);
      // 
      // TBMessages
      // 
      this.tbMessages.Checked = true;
      this.tbMessages.CheckOnClick = true;
      this.tbMessages.CheckState = CheckState.Checked;
      this.tbMessages.Image = global::TELRETIA.AREXSystem.Properties.Resources.ERR_Info;
      resources.ApplyResources(this.tbMessages, "TBMessages");
      this.tbMessages.Name = "TBMessages";
      this.tbMessages.Click += new EventHandler(this.TBMessages_Click);
      // 
      // ListView
      // 
      this.listView.AutoArrange = false;
      resources.ApplyResources(this.listView, "ListView");
      this.listView.HeaderStyle = ColumnHeaderStyle.None;
      this.listView.HideSelection = false;
      this.listView.Items.AddRange(new ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("ListView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("ListView.Items1")))});
      this.listView.LargeImageList = this.imageList;
      this.listView.MultiSelect = false;
      this.listView.Name = "ListView";
      this.listView.ShowGroups = false;
      this.listView.ShowItemToolTips = true;
      this.listView.TileSize = new Size(200, 20);
      this.listView.UseCompatibleStateImageBehavior = false;
      this.listView.View = View.Tile;
      this.listView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.ListView_ItemSelectionChanged);
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.SaveFileDialog_FileOk);
      //
      // $this
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listView);
      this.Controls.Add(this.toolStrips);
      this.Controls.Add(this.buttonPanel);
      this.AcceptButton = this.buttonOK;
      this.Name = "ErrorsForm";
      this.SizeChanged += new System.EventHandler(this.ErrorsForm_SizeChanged);
      this.Shown += new System.EventHandler(this.ErrorsForm_Shown);
      this.buttonPanel.ResumeLayout(false);
      this.toolStrips.ResumeLayout(false);
      this.toolStrips.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    /// <summary>
    /// Adding error.
    /// </summary>
    /// <param name="Name">Internal name.</param>
    /// <param name="Description">Error description.</param>
    /// <param name="Tag">Handled object.</param>
    /// <param name="ErrorImage">Image (or null).</param>
    public void AddError(
      string Name,
      string Description,
      object Tag,
      Image ErrorImage)
    {
      // A null image falls back to index 1, the warning slot. Supplied images are appended after
      // the four stock icons, at index 4 or higher, and Check shows them with the warnings.
      int Index = -1;

      if(ErrorImage != null)
      {
        imageList.Images.Add(ErrorImage);
        Index = imageList.Images.Count - 1;
      }
      else
        Index = 1;
      
      AddError(Name, Description, Tag, Index);
    }

    /// <summary>
    /// Adding error.
    /// </summary>
    /// <param name="Name">Internal name.</param>
    /// <param name="Description">Error description.</param>
    /// <param name="Tag">Handled object.</param>
    /// <param name="ImageIndex">Error image index.</param>
    public void AddError(
      string Name,
      string Description, 
      object Tag,
      int ImageIndex)
    {
      // Group
      if(Tag != null && Tag.GetType().Name == "String")
      {
        // A string Tag equal to "telretia_group" in any case marks a group header, not an entry. Name
        // becomes the group key.
        String NewGroup = (String)Tag;

        if(NewGroup.ToLower() == "telretia_group")
        {
          // Group
          ListViewGroup ListGroup = new ListViewGroup();
          ListGroup.Header        = Description;
          ListGroup.Name          = Name;
          ListGroup.Tag           = Tag;

          // The group is also recorded in items, so Apply and the saved report keep it in place
          // ahead of its entries.
          listView.Groups.Add(ListGroup);
          listView.ShowGroups    = true;

          currentGroup               = Name;
          items.Add(ListGroup);
          return;
        }
      }

      // Error item
      ListViewItem Item = new ListViewItem();

      Item.Text = Description;
      Item.Tag  = Tag;
      Item.Name = Name;
      Item.ToolTipText = Description;

      // An entry joins the most recent group header, looked up by that header's name.
      if(currentGroup != "")
          Item.Group = listView.Groups[currentGroup];

      // With -1, or an index past the image list, ImageIndex keeps its default. Check then matches
      // no kind, so the entry is stored but never displayed, and CountErrors never counts it.
      if(ImageIndex != -1)
          if(ImageIndex < imageList.Images.Count)
              Item.ImageIndex = ImageIndex;

      // Entries are stored before filtering, so a hidden entry reappears when Apply runs after its
      // filter is checked again.
      items.Add(Item);
      
      // And adding into the control
      if(Check(Item) == true)
          listView.Items.Add(Item);
    }

    /// <summary>
    /// Adding error.
    /// </summary>
    /// <param name="Name">Internal name.</param>
    /// <param name="Description">Error description.</param>
    /// <param name="Tag">Handled object.</param>
    /// <param name="Level">Error level.</param>
    public void AddError(
      string Name,
      string Description, 
      object Tag,
      TELRETIAErrorLevel Level)
    {
      // Level values shift down by one to give image indices. For example, a level whose numeric
      // value is 3 becomes index 2, which is shown and counted as an error.
      AddError(Name, Description, Tag, (int)Level - 1);
    }

    //--------
    /// <summary>
    /// Clear the list.
    /// </summary>
    public void Clear()
    {
      listView.Items.Clear();
      listView.Groups.Clear();

      items.Clear();
      listView.ShowGroups = false;

      hasErrors = false;
      hasWarnings = false;
      hasMessages = false;

      // Because all filters are checked again, entries added after Clear show regardless of
      // earlier filter choices.
      tbErrors.Checked      = true;
      tbWarnings.Checked   = true;
      tbMessages.Checked = true;
    }

    /// <summary>
    /// Returns number of items in a list.
    /// </summary>
    public int Count()
    {
      // The count includes group headers and filtered-out entries, because it counts the master
      // list rather than the view.
      return items.Count;
    }

    /// <summary>
    /// Return number of errors.
    /// </summary>
    public int CountErrors()
    {
      // Counts error (2) and critical (3) entries, whatever the filters show.
      int C = 0;

      // The type-name test skips groups. For example, entries with indices 0, 2, 3 and 4 give a
      // count of 2.
      foreach(object Item in items)
      {
        ListViewItem LItem = null;

        if(Item.GetType().Name == "ListViewItem")
          LItem = (ListViewItem)Item;

        if(LItem != null)
          if(LItem.ImageIndex == 2 || LItem.ImageIndex == 3)
            C += 1;
      }

      return C;
    }

    /// <summary>
    /// Return error description based on name.
    /// </summary>
    /// <param name="Name">Element name (use Count & Get to
    /// iterate same).</param>
    public string GetDescription(string Name)
    {
      // Only entries currently in the list view are searched, so a name hidden by a filter yields
      // "". When several entries share a name, the first one found wins.
      ListViewItem[] Found = listView.Items.Find(Name, true);
      ListViewItem Item = Found.Length > 0 ? Found[0] : null;

      if(Item != null)
        return Item.Text;

      return "";
    }
      
    /// <summary>
    /// Return object stored in list.
    /// </summary>
    /// <param name="Name">Element name (use Count & Get to
    /// iterate same).</param>
    public object GetTag(string Name)
    {
      // Uses the same lookup as GetDescription but returns null when nothing shown matches.
      ListViewItem[] Found = listView.Items.Find(Name, true);
      ListViewItem Item = Found.Length > 0 ? Found[0] : null;

      if(Item != null)
        return Item.Tag;

      return null;
    }

    //---------------------------------------------------
    #region Buttons

    //--------
    private void ButtonOK_Click(object sender, EventArgs e)
    {
      // Closing a modal form ends ShowDialog, while a modeless form is only hidden, so its entries
      // survive until the next Show.
      if(this.Modal == true)
        this.Close(); // Stop modal
      else
        this.Hide();
    }

    #endregion //Buttons

    //--------
    #region Selection

    private void ListView_ItemSelectionChanged(
      object sender,
      ListViewItemSelectionChangedEventArgs e)
    {
      // Only selection, not deselection, is forwarded, and nothing is forwarded until Errors has
      // been set.
      if(e.IsSelected == true)
      {
        try
        {
          if(errors != null)
            errors.CallEvents(e.Item.Name, e.Item.Text, e.Item.Tag);
        }
        catch(Exception LexEx)
        {
          // Exceptions from the handlers are logged to the "Engine" logger and go no further, so a
          // failing handler does not break list interaction.
          TELRETIALogger.Set("Engine");
          TELRETIALogger.Log(TELRETIALogger.Level.ERROR, "Errors - ItemSelectionChanged exception!", LexEx);
        }
      }
    }

    #endregion //Selection

    /// <summary>
    /// Setup rule set.
    /// </summary>
    public TELRETIASystemErrors Errors
    {
      set { errors = value; }
    }

    //--------
    #region Sizing

    // Form was shown
    private void ErrorsForm_Shown(object sender, EventArgs e)
    {
      // Fits the tiles to the list width before first display. The buttons are then hidden based
      // on the kinds Check has accepted so far.
      ErrorsForm_SizeChanged(this, null);

      tbErrors.Visible      = hasErrors;
      tbWarnings.Visible   = hasWarnings;
      tbMessages.Visible = hasMessages;
    }

    // Fixing list view
    private void ErrorsForm_SizeChanged(object sender, EventArgs e)
    {
      if(sizeEnabled == false)
        return;

      // Clearing the flag before TileSize changes makes any size event raised by that change
      // return at once. The flag is static, so all instances share it.
      sizeEnabled = false;

      Size CurrentSize = listView.ClientSize;

      // Tiles span the client width less 10 pixels and keep their height: a 410-pixel client gives
      // 400-pixel tiles. A width of 10 or less leaves the size unchanged.
      if(CurrentSize.Width - 10 > 0)
        if(listView.TileSize.Height > 0)
          listView.TileSize = new
            Size(listView.ClientSize.Width - 10, listView.TileSize.Height);

      sizeEnabled = true;
    }

    #endregion //Sizing

    //--------
    #region Filtering

    private void TBErrors_Click(object sender, EventArgs e)
    {
      // CheckOnClick has already flipped the button's Checked state when Click runs, so Apply sees
      // the new filter setting.
      Apply();
    }

    private void TBWarnings_Click(object sender, EventArgs e)
    {
      Apply();
    }

    private void TBMessages_Click(object sender, EventArgs e)
    {
      Apply();
    }

    //--------
    private bool Check(ListViewItem Item)
    {
      // Entries with empty text are never shown. Severity comes from ImageIndex: 3 and 2 count as
      // errors, 1 and anything above 3 as warnings, and 0 as messages. Any other value, including
      // -1, fails.
      if(Item.Text == "")
        return false;

      if(tbErrors.Checked == true)
        if(Item.ImageIndex == 3)
        {
          hasErrors = true;
          return true;
        }

      if(tbErrors.Checked == true)
        if(Item.ImageIndex == 2)
        {
          hasErrors = true;
          return true;
        }

      if(tbWarnings.Checked == true)
        if(Item.ImageIndex == 1 || Item.ImageIndex > 3)
        {
          hasWarnings = true;
          return true;
        }

      if(tbMessages.Checked == true)
        if(Item.ImageIndex == 0)
        {
          hasMessages = true;
          return true;
        }

      return false;
    }

    //--------
    private void Apply()
    {
      currentGroup = "";

      listView.SuspendLayout();
      // Only the view is emptied; items keeps every entry, so unchecking and rechecking a filter
      // restores entries in their original order.
      listView.Items.Clear();
      listView.ShowGroups = false;

      // Adding
      foreach(object Item in items)
      {
        ListViewGroup ListGroup = null;
        ListViewItem ListItem   = null;

        // Type
        if(Item.GetType().Name == "ListViewItem")
          ListItem = (ListViewItem)Item;
        else
          if(Item.GetType().Name == "ListViewGroup")
            ListGroup = (ListViewGroup)Item;
          else
            continue;

        // Check
        if(ListGroup != null)
        {
          listView.Groups.Add(ListGroup);
          listView.ShowGroups = true;

          currentGroup = ListGroup.Name;
        }
        else
        {
          if(Check(ListItem) == true)
          {
            // Item
            if(currentGroup != "")
            {
              ListItem.Group = listView.Groups[currentGroup];

              if(listView.ShowGroups == false)
                listView.ShowGroups = true;
            }

            listView.Items.Add(ListItem);
          }
        }
      }

      listView.ResumeLayout();
    }

    #endregion //Filtering

    //--------
    #region Save report as

    private void TBSaveAs_Click(object sender, EventArgs e)
    {
      // Name
      saveFileDialog.Filter = Texts.TELRETIAErrorFileFilter;
      saveFileDialog.DefaultExt = "txt";
      saveFileDialog.OverwritePrompt = true;

      // Request
      if(saveFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        // Name
        String FileName = saveFileDialog.FileName;

        // An existing file has its attributes replaced with Archive, which drops read-only, and is
        // then deleted before the new report is written.
        if(File.Exists(FileName) == true)
        {
          File.SetAttributes(FileName,  FileAttributes.Archive);
          File.Delete(FileName);
        }

        TextWriter WriteText = new StreamWriter(FileName);

        if(WriteText != null)
        {
          // Saving
          foreach(object Item in items)
          {
            ListViewGroup ListGroup = null;
            ListViewItem ListItem   = null;

            if(Item.GetType().Name == "ListViewItem")
              ListItem = (ListViewItem)Item;
            else
              if(Item.GetType().Name == "ListViewGroup")
                ListGroup = (ListViewGroup)Item;
              else
                continue;

            // Save
            String Line = "";

            // Every stored entry is written whatever the filters show. Each entry is its text on
            // one line, and each group header is preceded by an empty line.
            if(ListItem != null)
              Line = ListItem.Text;
            else
              Line = "\n" + ListGroup.Header;

            WriteText.WriteLine(Line);
          }

          WriteText.Close();
        }
      }
    }

    #endregion //Save report as

    //--------
    #region Dlg actions

    private void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
    {
    }

    #endregion //Dlg actions
  }

}

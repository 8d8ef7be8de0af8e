/*
 * Implements the Visual Studio IWizard hooks for a project template, which Visual Studio calls in
 * the order RunStarted, ProjectFinishedGenerating, RunFinished. RunStarted resolves the SDK
 * folders for the version in the replacement dictionary, picks an unused drive letter as a path
 * placeholder, loads Settings, fills the toolbox, and for a matching "extension" template shows a
 * dialog whose answers become replacement tokens. ProjectFinishedGenerating drops references and
 * items that belong to unchecked contexts and rebinds missing references and linked files to SDK
 * locations. RunFinished saves the project, rewrites text in the files on disk and can rename and
 * add setup projects. Cancel and Settings set in RunStarted steer both later hooks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using EnvDTE;
using VSLangProj;
using Microsoft.VisualStudio.TemplateWizard;
using Autodesk.TELRETIA.Common;
using System.Xml.Serialization;

namespace Autodesk.TELRETIA.ProjectWizard
{
  /// <summary>
  /// Chooses the toolbox format in AddToolbox: Control adds a .NET component and Html adds an HTML
  /// item.
  /// </summary>
  enum ProjectToolboxItemType { Control, Html }

  public class Wizard : IWizard
  {
    /// <summary>
    /// Subfolder names appended to SDKPath when template paths are remapped outside the development
    /// environment.
    /// </summary>
    const string SDKPublic = "Public";
    const string SDKExtensions = "Extensions";

    /// <summary>
    /// Automation object from RunStarted, used only to fill the toolbox.
    /// </summary>
    private DTE vsApp;
    private TELRETIAEnvironment TELRETIAEnv;
    /// <summary>
    /// SDK sources folder; it is joined to subfolder names by plain concatenation, with no
    /// separator inserted.
    /// </summary>
    private string SDKPath = "";
    /// <summary>
    /// SDK configuration folder, passed to LoadWizardSettings and substituted for $REXSDKPath$ in
    /// toolbox assembly paths.
    /// </summary>
    private string SDKCfgPath = "";
    /// <summary>
    /// Root such as "b:\" of the first drive letter not present on the machine; template paths that
    /// contain it are remapped in UpdateProperties.
    /// </summary>
    private string SDKDrv = "";
    /// <summary>
    /// When true, references and links are looked up under q:\ and n:\ instead of SDKPath.
    /// </summary>
    private bool SDKDevEnv = false;
    /// <summary>
    /// Shared by RunStarted, the dialog and both later hooks; it is loaded from SDKCfgPath in
    /// RunStarted.
    /// </summary>
    private WizardSettings Settings = new WizardSettings(null);
    /// <summary>
    /// Set in ProjectFinishedGenerating and read and cleared in RunFinished, so RunFinished needs
    /// the earlier hook to have run.
    /// </summary>
    private Project PrjRef;
    /// <summary>
    /// Set when the user cancels the dialog; both later hooks then return at once.
    /// </summary>
    private bool Cancel;

    //--------------------------------------------------------------------------

    public Wizard() { }

    //--------------------------------------------------------------------------

    public static void ReplaceStrings(string FilePath, Dictionary<string, string> Translation)
    {
      // With no translations the file is left untouched, attributes included.
      if(Translation.Count == 0)
        return;

      // Setting Archive alone replaces every other attribute, read-only included, so the write
      // below is not blocked by a read-only template file.
      System.IO.File.SetAttributes(FilePath, System.IO.FileAttributes.Archive);

      string[] strText = System.IO.File.ReadAllLines(FilePath);

      for(int i = 0; i < strText.GetLength(0); i++)
      {
        // Keys are applied in dictionary order, one after another, so a replacement that contains
        // a later key is replaced again; for example {"$n$"→"Foo"} turns "class $n$" into "class
        // Foo".
        foreach(string Key in Translation.Keys)
          strText[i] = strText[i].Replace(Key, Translation[Key]);
      }

      // WriteAllLines ends every line with the environment newline, so the file's original line
      // endings are not kept.
      System.IO.File.WriteAllLines(FilePath, strText);
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Is called any time a file generated as part of a project is opened for editing in Visual Studio.
    /// </summary>
    public void BeforeOpeningFile(ProjectItem projectItem) { }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Is called when the project has completed generating.
    /// </summary>
    public void ProjectFinishedGenerating(Project project)
    {
      if(Cancel) return;

      PrjRef = project;

      // The wait cursor covers the reference and item rewrites, which can touch the file system
      // many times.
      Cursor.Current = Cursors.WaitCursor;

      // The cast requires a VSLangProj-based project and throws InvalidCastException for any other
      // kind.
      VSProject VSProj = (VSProject)project.Object;

      // References are handled before items; the two passes share only Settings and the SDK
      // fields.
      UpdateReferences(VSProj.References);
      UpdateProjectItems(project.ProjectItems);

      // Outside the development environment the PostBuildEvent is cleared, and only if the project
      // has that property.
      if(SDKDevEnv == false)
      {
        object value = GetProperty(project.Properties, "PostBuildEvent");

        if(value != null)
          SetProperty(project.Properties, "PostBuildEvent", "");
      }

      Cursor.Current = Cursors.Default;
    }

    //--------------------------------------------------------------------------

    private string FindReference(string AssemblyName)
    {
      // The last candidate is returned even if it does not exist, so callers must check it.
      string Path = "";

      // Development lookup order: q:\ref, q:\ref\Interop, n:\references, n:\references\Interop.
      if(SDKDevEnv == true)
      {
        Path = "q:\\ref\\" + AssemblyName + ".dll";
        if(System.IO.File.Exists(Path) == false)
          Path = "q:\\ref\\Interop\\" + AssemblyName + ".dll";
        if(System.IO.File.Exists(Path) == false)
          Path = "n:\\references\\" + AssemblyName + ".dll";
        if(System.IO.File.Exists(Path) == false)
          Path = "n:\\references\\Interop\\" + AssemblyName + ".dll";
      }
      else
      {
        // With SDKPath "C:\SDK\" and name "Foo" the first candidate is
        // "C:\SDK\Extensions\ref\Foo.dll", then the Interop subfolder, then the two
        // Public\references folders.
        Path = SDKPath + SDKExtensions + @"\ref\" + AssemblyName + ".dll";
        if(System.IO.File.Exists(Path) == false)
          Path = SDKPath + SDKExtensions + @"\ref\Interop\" + AssemblyName + ".dll";
        if(System.IO.File.Exists(Path) == false)
          Path = SDKPath + @"Public\references\" + AssemblyName + ".dll";
        if(System.IO.File.Exists(Path) == false)
          Path = SDKPath + @"Public\references\Interop\" + AssemblyName + ".dll";
      }

      return Path;
    }

    //--------------------------------------------------------------------------

    private void UpdateReferences(References Refs)
    {
      // A copy is walked, because references are removed and added while it runs.
      foreach(Reference Ref in Refs.OfType<Reference>().ToList())
      {
        bool Accepted = true;

        foreach(ContextData Context in Settings.Contexts)
        {
          // The reference name is lower-cased before the lookup, so names in Context.References
          // match only when stored in lower case.
          if(Context.Checked == false && Context.References.Contains(Ref.Name.ToLower()))
          {
            // A reference owned by any unchecked context is removed, and the remaining contexts
            // are not checked.
            Ref.Remove();
            Accepted = false;
            break;
          }
        }

        if(Accepted == true)
        {
          // Only references whose path is missing on disk are rebound; ones that resolve are left
          // alone.
          string RefPath = Ref.Path;
          if(System.IO.File.Exists(RefPath) == false)
          {
            if(System.IO.File.Exists(RefPath) == false)
              RefPath = FindReference(Ref.Name);

            // If no candidate exists the original reference stays as it was.
            if(System.IO.File.Exists(RefPath) == true)
            {
              // CopyLocal is read before Remove because the old reference cannot be queried after
              // that.
              bool Copylocal = Ref.CopyLocal;
              Ref.Remove();
              Reference NRef = Refs.Add(RefPath);

              // Any path that contains "interop", in any case, is forced to copy locally; other
              // paths keep their previous setting.
              if(RefPath.ToLower().IndexOf("interop") >= 0)
              {
                NRef.CopyLocal = true;
              }
              else
              {
                NRef.CopyLocal = Copylocal;
              }
            }
          }
        }
      }
    }

    //--------------------------------------------------------------------------

    private void UpdateProjectItems(ProjectItems Items)
    {
      // The DTE collection is 1-based and is walked from the end, so deleting or replacing item i
      // does not shift the indexes still to be visited.
      for(int i = Items.Count; i > 0; i--)
      {
        ProjectItem projectItem = Items.Item(i);
        // Items with children are recursed into; only items without children, empty folders
        // included, reach UpdateProperties.
        if(projectItem.ProjectItems != null && projectItem.ProjectItems.Count > 0)
        {
          UpdateProjectItems(projectItem.ProjectItems);
        }
        else
        {
          UpdateProperties(projectItem.Properties, Items, projectItem);
        }
      }
    }

    //--------------------------------------------------------------------------

    private void TranslateProjectItems(string Path)
    {
      // Visits every file under the folder, recursing into subfolders, and hands each file to
      // TranslateItem.
      string[] childs = Directory.GetFileSystemEntries(Path);

      foreach(string child in childs)
      {
        if(Directory.Exists(child))
          TranslateProjectItems(System.IO.Path.Combine(Path, System.IO.Path.GetFileName(child)));
        else
          TranslateItem(System.IO.Path.Combine(Path, child));
      }
    }

    //--------------------------------------------------------------------------

    private void TranslateItem(string OrgPath)
    {
      string Ext = System.IO.Path.GetExtension(OrgPath);
      // The file name is lower-cased, so ProjectFile.Name entries match only when stored in lower
      // case.
      string FileName = System.IO.Path.GetFileName(OrgPath).ToLower();

      // The first entry that matches by name or by extension wins, so the order of
      // Settings.ProjectFiles decides which translation a file gets.
      foreach(ProjectFile File in Settings.ProjectFiles)
      {
        if(File.Name == FileName)
        {
          ReplaceStrings(OrgPath, File.Translation);

          // Only entries marked Project record the file's path, which RunFinished later uses to
          // rename setup projects.
          if(File.Project == false)
            break;

          File.FullPath = OrgPath;

          break;
        }
        else if(File.Extension == Ext.ToLower())
        {
          ReplaceStrings(OrgPath, File.Translation);

          if(File.Project == false)
            break;

          File.FullPath = OrgPath;

          break;
        }
      }
    }

    //--------------------------------------------------------------------------

    private void UpdateProperties(Properties Properties, ProjectItems Items, ProjectItem projectItem)
    {
      // Items without a FullPath property are skipped entirely.
      object value = GetProperty(Properties, "FullPath");
      if(value != null)
      {
        string orgpath = (string)value;
        // The lower-case copy is used for matching, and orgpath keeps the original case for
        // rebuilding paths.
        string srcpath = orgpath.ToLower();

        foreach(ContextData Context in Settings.Contexts)
        {
          if(Context.Checked == false)
          {
            // A path with no extension is treated as a folder and checked against Context.Folders,
            // any other path against Context.Files, using a substring match anywhere in the path.
            if(System.IO.Path.GetExtension(srcpath) == "")
            {
              foreach(string Folder in Context.Folders)
              {
                if(srcpath.IndexOf(Folder.ToLower()) >= 0)
                {
                  // The item is gone after Delete, so the method returns at once.
                  projectItem.Delete();
                  return;
                }
              }
            }
            else
            {
              foreach(string File in Context.Files)
              {
                if(srcpath.IndexOf(File.ToLower()) >= 0)
                {
                  projectItem.Delete();
                  return;
                }
              }
            }
          }
        }

        object link = GetProperty(Properties, "IsLink");
        // Regular files (IsLink false) are never remapped; a missing IsLink property lets the item
        // go on to remapping.
        if(link != null && (bool)link == false)
          return;

        // A link that already resolves on disk is kept.
        if(System.IO.File.Exists(srcpath) == true)
          return;

        // Only paths containing the placeholder drive root are remapped.
        int Index = srcpath.IndexOf(SDKDrv);
        if(Index >= 0)
        {
          if(System.IO.File.Exists(srcpath) == false)
          {
            if(SDKDevEnv == true)
            {
              srcpath = orgpath;
              // The first SDKDrv.Length characters are swapped for another root; with SDKDrv "b:\"
              // and orgpath "B:\ref\x.cs" the candidates are "q:\ref\x.cs" and then "n:\ref\x.cs".
              srcpath = "q:\\" + srcpath.Substring(SDKDrv.Length, srcpath.Length - SDKDrv.Length);

              if(System.IO.File.Exists(srcpath) == false)
              {
                srcpath = orgpath;
                srcpath = @"n:\" + srcpath.Substring(SDKDrv.Length, srcpath.Length - SDKDrv.Length);
              }
            }
            else
            {
              srcpath = orgpath;
              // Outside development the same tail goes under SDKPath: first "Extensions\", then
              // "Public\".
              srcpath = SDKPath + SDKExtensions + @"\" + srcpath.Substring(SDKDrv.Length, srcpath.Length - SDKDrv.Length);

              if(System.IO.File.Exists(srcpath) == false)
              {
                srcpath = orgpath;
                srcpath = SDKPath + SDKPublic + @"\" + srcpath.Substring(SDKDrv.Length, srcpath.Length - SDKDrv.Length);
              }
            }
          }

          // The link is replaced only when a candidate exists; exceptions from Delete or
          // AddFromFile are swallowed.
          if(System.IO.File.Exists(srcpath) == true)
          {
            try
            {
              projectItem.Delete();
              Items.AddFromFile(srcpath);
            }
            catch { }
          }
        }
      }
    }

    //--------------------------------------------------------------------------

    private object GetProperty(Properties Properties, string Name)
    {
      // Linear scan by exact name; it returns null both when the property is missing and when its
      // value is null.
      foreach(EnvDTE.Property prop in Properties)
      {
        if(prop.Name == Name)
        {
          return prop.Value;
        }
      }
      return null;
    }

    //--------------------------------------------------------------------------

    private void SetProperty(Properties Properties, string Name, object Value)
    {
      // A missing property is ignored, with no error.
      foreach(EnvDTE.Property prop in Properties)
      {
        if(prop.Name == Name)
        {
          prop.Value = Value;
          return;
        }
      }
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Is called when an item as part of a project has completed generating.
    /// </summary>
    public void ProjectItemFinishedGenerating(ProjectItem projectItem) { }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Is called when the wizard has completed all tasks.
    /// </summary>
    public void RunFinished()
    {
      if(Cancel) return;

      // The project is saved first, so the file loaded below holds the project GUID.
      PrjRef.Save(PrjRef.FullName);

      CSProj csproj = new CSProj(null);
      csproj.Load(PrjRef.FullName);
      // ProjectGUID is stored in Settings before ReplaceTexts runs.
      Settings.ProjectGUID = csproj.ProjectGuid;
      Settings.ReplaceTexts();

      // Every file under the project folder is translated, which also fills FullPath for
      // ProjectFile entries marked Project.
      TranslateProjectItems(System.IO.Path.GetDirectoryName(PrjRef.FullName));

      if(Settings.AddSetup == true)
      {
        foreach(ProjectFile proj in Settings.ProjectFiles)
        {
          if(proj.Project == true)
          {
            // For project "MyMod" and "c:\p\setup.vdproj" the new path is
            // "c:\p\MyModSetup.vdproj", in the same folder with the same extension.
            string FullPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(proj.FullPath), PrjRef.Name + "Setup" + System.IO.Path.GetExtension(proj.FullPath));
            System.IO.File.Move(proj.FullPath, FullPath);

            PrjRef.DTE.Solution.AddFromFile(FullPath, false);
          }
        }
      }

      // Cleared, so a later call without ProjectFinishedGenerating would fail on a null project.
      PrjRef = null;
    }

    //--------------------------------------------------------------------------

    private void AddToolbox(DTE dte)
    {
      // Any failure ends the whole toolbox update silently, skipping the remaining tabs and items.
      try
      {
        ToolBox tb = (ToolBox)dte.Windows.Item(EnvDTE.Constants.vsWindowKindToolbox).Object;
        ToolBoxTabs tabs = tb.ToolBoxTabs;
        ToolBoxTab tab = null;

        foreach(ProjectToolbox toolbox in Settings.Toolboxes)
        {
          // Each configured toolbox reuses the tab with the same name or creates it.
          tab = null;

          foreach(ToolBoxTab Otab in tabs)
          {
            if(toolbox.Name == Otab.Name)
            {
              tab = Otab;
              break;
            }
          }

          if(tab == null)
          {
            tab = tabs.Add(toolbox.Name);
          }

          tab.Activate();
          dte.ExecuteCommand("View.PropertiesWindow", "");

          foreach(ProjectToolboxItem item in toolbox.Items)
          {
            // Items whose name is already on the tab are skipped, so repeated runs add no
            // duplicates.
            bool Addit = true;
            foreach(ToolBoxItem itemTool in tab.ToolBoxItems)
            {
              if(itemTool.Name == item.Name)
              {
                Addit = false;
                break;
              }
            }

            if(Addit == true)
            {
              // The placeholders are replaced in the Settings item itself, not in a copy.
              item.Assembly = item.Assembly.Replace("$REXSDKPath$", SDKCfgPath);
              item.Assembly = item.Assembly.Replace("$REXSDKSourcesPath$", SDKPath);
              if(item.Type == ProjectToolboxItemType.Control)
              {
                tab.ToolBoxItems.Add(item.Name, item.Assembly, vsToolBoxItemFormat.vsToolBoxItemFormatDotNETComponent);
              }
              if(item.Type == ProjectToolboxItemType.Html)
              {
                tab.ToolBoxItems.Add(item.Name, item.Assembly, vsToolBoxItemFormat.vsToolBoxItemFormatHTML);
              }

            }
          }
        }
      }
      catch
      {
      }
    }

    //--------------------------------------------------------------------------

    public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
    {
      // Reset at the start of each run, so a cancelled earlier run does not affect this one.
      Cancel = false;

      string TELRETIAVersion = "";
      // If the key is absent TryGetValue sets the version to null, and that null is passed to
      // TELRETIAEnvironment.
      replacementsDictionary.TryGetValue("$REXSDKVersion$", out TELRETIAVersion);

      vsApp = (DTE)automationObject;

      TELRETIAEnv = new TELRETIAEnvironment(TELRETIAVersion);

      SDKPath = TELRETIAEnv.GetPath(TELRETIAEnvironment.PathType.eProduct, "SDKSources");
      SDKCfgPath = TELRETIAEnv.GetPath(TELRETIAEnvironment.PathType.eProduct, "SDK");

      // Development mode is chosen when the marker file on q:\ exists or the SDK sources folder
      // does not.
      SDKDevEnv = System.IO.File.Exists(@"q:\src\cs\Engine\version.cfg") || System.IO.Directory.Exists(SDKPath) == false;

      System.IO.DriveInfo[] DriveList = System.IO.DriveInfo.GetDrives();
      if(DriveList.Length > 0)
      {
        String DrvName = "";
        // Picks the first letter a to z that is not a drive root; with drives a:\ and c:\ the
        // result is "b:\". If every letter is in use SDKDrv becomes ":\".
        for(Char Drv = 'a'; Drv <= 'z'; Drv++)
        {
          DrvName = Drv.ToString();
          for(int i = 0; i < DriveList.Length; i++)
          {
            if(DriveList[i].Name.ToLower()[0] == Drv)
            {
              DrvName = "";
              break;
            }
          }
          if(DrvName != "")
            break;
        }
        SDKDrv = DrvName + @":\";
        // Both tokens get the same unused drive, so template paths built from them never resolve
        // until UpdateProperties remaps them.
        replacementsDictionary["$REXSDKQ$"] = SDKDrv;
        replacementsDictionary["$REXSDKN$"] = SDKDrv;
      }

      // Settings must be loaded before the toolbox and the dialog use them.
      Settings.LoadWizardSettings(SDKCfgPath);
      AddToolbox(vsApp);

      foreach(ProjectTemplate Template in Settings.Templates)
      {
        // Only a template whose lower-cased name appears in the first custom parameter at an index
        // above zero, and whose Wizard is "extension", opens the dialog.
        if(customParams[0].ToString().ToLower().IndexOf(Template.Name.ToLower()) > 0 && Template.Wizard == "extension")
        {
          TELRETIAWizard FrmWizard = new TELRETIAWizard(Settings);
          FrmWizard.Text = FrmWizard.Text.Replace("%version%", TELRETIAVersion);

          FrmWizard.SetFrom(SDKDevEnv, ref replacementsDictionary);

          FrmWizard.ShowDialog();

          // Cancel is set before throwing, so both later hooks return at once if they are still
          // called.
          if(FrmWizard.DialogResult == DialogResult.Cancel)
          {
            Cancel = true;
            throw new Exception("Operation aborted by the user.");
          }

          FrmWizard.SetTo(ref replacementsDictionary);

          // The project name tokens are overwritten with the name from Settings.
          replacementsDictionary["$safeprojectname$"] = Settings.ProjectName;
          replacementsDictionary["$projectname$"] = Settings.ProjectName;
          // Add throws ArgumentException if the template or dialog already supplied any of these
          // keys.
          replacementsDictionary.Add("$TELRETIAModuleDescription$", Settings.ModuleDescription);
          replacementsDictionary.Add("$TELRETIAModuleFullDescription$", Settings.ModuleFullDescription);
          replacementsDictionary.Add("$TELRETIAModuleCategoryName$", Settings.ModuleCategoryName);
          replacementsDictionary.Add("$TELRETIAModuleCategoryDescription$", Settings.ModuleCategoryDescription);
          replacementsDictionary.Add("$TELRETIACompillationConditionsDefines$", Settings.CompillationConditionsDefines);

          // An option whose context is unchecked becomes unsupported before its tag value is
          // chosen.
          foreach(ProjectOption Option in Settings.Options)
          {
            if(string.IsNullOrEmpty(Option.Context) == false)
            {
              foreach(ContextData Context in Settings.Contexts)
              {
                if(Context.Name == Option.Context)
                {
                  if(Context.Checked == true)
                    break;

                  Option.Supported = false;
                  break;
                }
              }
            }

            if(string.IsNullOrEmpty(Option.And) == true)
            {
              // The tag receives ValueTrue or ValueFalse; a duplicate tag throws.
              replacementsDictionary.Add(Option.Tag, Option.Supported == true ? Option.ValueTrue : Option.ValueFalse);
            }
            else
            {
              // When an option and its And partner are both supported, both ValueTrue values
              // become empty; a partner whose tag was already added keeps its original value, so
              // option order matters.
              foreach(ProjectOption Option2 in Settings.Options)
              {
                if(Option2.Name == Option.And && Option.Supported == true && Option2.Supported == true)
                {
                  Option.ValueTrue = "";
                  Option2.ValueTrue = "";
                  break;
                }
              }
              if(replacementsDictionary.ContainsKey(Option.Tag) == false)
                replacementsDictionary.Add(Option.Tag, Option.Supported == true ? Option.ValueTrue : Option.ValueFalse);
            }
          }

          // Settings are reloaded from the configuration folder after the dialog.
          Settings.LoadWizardSettings(SDKCfgPath);

          // If the chosen category is not in Categories, the description set from the dialog
          // stays.
          if(!Settings.Categories.ContainsKey(Settings.ModuleCategoryName))
            break;

          Settings.ModuleCategoryDescription = Settings.Categories[Settings.ModuleCategoryName];
          replacementsDictionary["$TELRETIAModuleCategoryDescription$"] = Settings.ModuleCategoryDescription;

          // Only the first matching template is processed.
          break;
        }
      }
    }

    //--------------------------------------------------------------------------

    /// <summary>
    /// Only called for item templates. Will be called for every file that is
    /// added as part of the item, including the main one.
    /// </summary>
    public bool ShouldAddProjectItem(string filePath) => true;
  }
}

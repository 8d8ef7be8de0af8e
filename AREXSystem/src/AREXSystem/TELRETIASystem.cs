/*
 * Central system object. It owns the shared modules, tools, resources and errors list, passes the
 * host context on to them, and serves level checks, help files and the about box. The first
 * instance builds the shared parts. Setting Context on an instance hands the context to modules,
 * tools and resources, sets the culture and rebuilds the errors form. Help, About and the icon
 * lookups read that context through VersionName and the product data, so Context must be set
 * before they are used. Failures in Help and About are caught and logged under the "Engine" logger
 * instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;

using TELRETIA.AREXService.Resources.Dialogs;
using TELRETIA.AREXService.Resources.Strings;
using Autodesk.TELRETIA.Common;
using TELRETIA.Common.Import;

using TELRETIA.Common;
using TELRETIA.Common.PlugIns;
using TELRETIA.Common.Settings;

namespace TELRETIA.AREXSystem
{
  /// <summary>
  /// Shared parts (modules, tools, resources, errors) are static and built only by the first
  /// instance, so every TELRETIASystem refers back to that first instance.
  /// </summary>
  public class TELRETIASystem : IREXSystem
  {
    /// <summary>
    /// Static flag that is set while an About dialog is open, so a second About call, even from
    /// another instance, returns at once.
    /// </summary>
    private static bool bAbout = false;

    private static TELRETIASystemModules fModules;
    private static TELRETIASystemResources fResources;
    private static TELRETIASystemTools fTools;

    private TELRETIAContext fContext = null;

    private static TELRETIASystemErrors fErrors;

    private static Plugin PlugIn = new Plugin(); //singleton


    public TELRETIASystem()
    {
      if (fModules == null)
      {
        fModules = new TELRETIASystemModules(this);
      }

      if (fTools == null)
      {
        fTools = new TELRETIASystemTools(this);
      }

      if (fResources == null)
      {
        fResources = new TELRETIASystemResources(this);
      }

      if (fErrors == null)
      {
        fErrors = new TELRETIASystemErrors(this);
      }

      // Each instance adds its own handler, unlike the shared parts, so every constructed system
      // logs an unhandled UI-thread exception one more time.
      Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);
    }

    private void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
    {
      TELRETIALogger.Set("Engine");

      TELRETIALogger.Log(TELRETIALogger.Level.ERROR, "Unhandled exception!", e.Exception);
    }


    #region IREXSystem
    //
    // public properties
    //
    public TELRETIAContext Context
    {
      get
      {
        return fContext;
      }
      set
      {
        // Only the first assignment on each instance takes effect; later assignments are ignored.
        // The guard checks this instance's field, so another instance can still overwrite the
        // context of the shared parts.
        if (fContext != null)
        {
          return;
        }

        // value must not be null, since its Control is read right after this.
        this.fContext = value;

        fModules.Context = value;
        fTools.Context = value;
        fResources.Context = value;

        STATIC.CultureInfo = this.fContext.Control.CultureInfoName;

        // Runs after STATIC.CultureInfo changes, so the new errors form is created after the
        // culture switch; errors held by the old form stay with that form.
        fErrors.ReCreate();


        // Publishes the host main window under "TELRETIA_Parent" so other code can parent windows to
        // it.
        this.Context.Control.References.Add("TELRETIA_Parent", TELRETIA.Common.Import.CREXSystem.ProcessMainWindow());
      }
    }
    //
    // properties
    //
    public IREXSystemModules Modules
    {
      get
      {
        return fModules;
      }
    }
    public IREXSystemTools Tools
    {
      get
      {
        return fTools;
      }
    }
    public IREXSystemResources Resources
    {
      get
      {
        return fResources;
      }
    }
    public IREXSystemErrors Errors
    {
      get
      {
        return fErrors;
      }
    }
    //
    // methods
    //
    private TELRETIALevel Navigator(int Error, string Product)
    {
      try
      {
        return TELRETIALevel.Warning;
      }
      catch (Exception e)
      {
        TELRETIALogger.Set("Engine");

        TELRETIALogger.Log(TELRETIALogger.Level.ERROR, "Internal exception - method NavigatorProt!", e);
      }

      return TELRETIALevel.Error;
    }


    /// <summary>
    /// Splits Name on tabs. Fewer than two fields give Error; exactly two fields, or a first field
    /// other than "@", give Warning. With "@" first and three or more fields, the second field must
    /// parse as an int or the result is Error; otherwise Navigator decides. For example,
    /// "@\t12\tProd" goes to Navigator(12, "Prod"), while "@\tx\tProd" gives Error.
    /// </summary>
    public TELRETIALevel Level(string Name)
    {
      string[] SplitData;

      SplitData = Name.Split('\t');

      if (SplitData == null || SplitData.Length < 2)
      {
        return TELRETIALevel.Error;
      }

      int BackError;

      if (SplitData.Length > 2)
      {
        if (SplitData[0] == "@")
        {
          if (int.TryParse(SplitData[1], out BackError) == true)
          {
            return Navigator(BackError, SplitData[2]);
          }

          return TELRETIALevel.Error;
        }
        else
        {
          return TELRETIALevel.Warning;
        }
      }
      else
      {
        return TELRETIALevel.Warning;
      }
    }
    /// <summary>
    /// Looks for Name.chm in the module's help folder, falls back to Name_&lt;culture&gt;.chm in
    /// the same folder, and opens the file as a table of contents owned by the process main window.
    /// </summary>
    public void Help(string Name, long Context)
    {
      try
      {
        TELRETIAEnvironment Environment = new TELRETIAEnvironment(VersionName());

        string DirName;

        DirName = Environment.GetModulePath(TELRETIAEnvironment.PathType.Help, Name) + "\\" + Name + ".chm";

        if (File.Exists(DirName) == false)
        {
          DirName = Environment.GetModulePath(TELRETIAEnvironment.PathType.Help, Name) + "\\" + Name + "_" + Environment.GetCultureInfo() + ".chm";
        }

        HelpInterop.HHInterop.HtmlHelp_DisplayTOC(Process.GetCurrentProcess().MainWindowHandle.ToInt32(), DirName);
      }
      catch (Exception e)
      {
        TELRETIALogger.Set("Engine");

        TELRETIALogger.Log(TELRETIALogger.Level.LOG, "Help exception!", e);
      }
    }
    /// <summary>
    /// Name is tab-separated. Field 2 is the caption and the product label, field 3 is shown in
    /// parentheses after the version, and an optional field 5 is an owner window handle. With fewer
    /// than four fields the indexing throws, and the exception is caught and logged. For example,
    /// "a\tb\tTool\t1.0" shows the caption "Tool" and the product "Tool &lt;version&gt;   (1.0)".
    /// </summary>
    public void About(string Name)
    {
      try
      {
        if (bAbout)
        {
          return;
        }

        TELRETIAEnvironment Environment = new TELRETIAEnvironment(VersionName());

        string[] SplitData;

        SplitData = Name.Split('\t');

        if (SplitData == null || SplitData.Length == 0)
        {
          return;
        }

        string ProductName, URL, URLDescription;
        object AboutBitmap;

        ProductName = TELRETIAContext.GetObject("TELRETIA_ProductName", ref fContext.Product.Data);
        URL = TELRETIAContext.GetObject("TELRETIA_URL", ref fContext.Product.Data);
        URLDescription = TELRETIAContext.GetObject("TELRETIA_URLDescription", ref fContext.Product.Data);
        AboutBitmap = TELRETIAContext.GetObject("TELRETIA_AboutBitmap", ref fContext.Product.Resources);


        // A handle of 0, whether field 5 is missing, unparsable or zero, falls back to the
        // context's parent window; if that is also null, the dialog has no owner.
        int WindowHandle = 0;

        if (SplitData.Length > 5)
        {
          int.TryParse(SplitData[5], out WindowHandle);

          if (WindowHandle == 0 && fContext.Control.Parent != null)
          {
            WindowHandle = fContext.Control.Parent.Handle.ToInt32();
          }
        }
        if (WindowHandle == 0 && fContext.Control.Parent != null)
        {
          WindowHandle = fContext.Control.Parent.Handle.ToInt32();
        }

        // Without a TELRETIA_AboutBitmap resource, the background path is just the product
        // graphics folder.
        string Graphic = Environment.GetPath(TELRETIAEnvironment.PathType.Graphics, ProductName);

        if (AboutBitmap != null)
        {
          Graphic = Graphic + "\\" + (string)AboutBitmap;
        }


        string Description = "TELRETIA Engine 2009 (" + Environment.GetEngineVersion() + ")";

        TELRETIA.AREXSystem.Resources.Dialogs.AboutForm fAbout;

        fAbout = new TELRETIA.AREXSystem.Resources.Dialogs.AboutForm();
        fAbout.SetBackground(Graphic);
        fAbout.SetDescription(Description);
        fAbout.SetProduct(SplitData[2] + " " + VersionNameFromEng() + "   (" + SplitData[3] + ")");
        fAbout.SetCaption(SplitData[2]);

        fAbout.Icon = this.Resources.EngineIcon();

        // Set just before the modal ShowDialog, whose message loop could run another About call,
        // and cleared after it returns.
        bAbout = true;

        fAbout.ShowDialog(WindowHandle != 0 ? (IWin32Window)new HWnd(new IntPtr(WindowHandle)) : null);

        bAbout = false;
        fAbout.Dispose();
      }
      catch (Exception e)
      {
        TELRETIALogger.Set("Engine");

        TELRETIALogger.Log(TELRETIALogger.Level.ERROR, "Module information exception!", e);
      }
    }


    /// <summary>
    /// Prefers the control's engine version, then the product version name, then "2009". Only the
    /// empty string counts as missing, so a null value is returned as it is.
    /// </summary>
    internal string VersionName()
    {
      // 1st: от контрола
      
      string VersionName = fContext.Control.EngineVersion;

      if (VersionName != "")
      {
        return VersionName;
      }

      // 2nd : от VersionName
      
      VersionName = fContext.Product.VersionName;

      if (VersionName != "")
      {
        return VersionName;
      }

      // default
      
      return "2009";
    }
    /// <summary>
    /// Uses the same sources as VersionName in the opposite order, so the about box shows the
    /// product version whenever one is set.
    /// </summary>
    private string VersionNameFromEng()
    {
      // 1st: от VersionName
      
      string VersionName = fContext.Product.VersionName;

      if (VersionName != "")
      {
        return VersionName;
      }


      // 2nd: от контрола
      
      VersionName = fContext.Control.EngineVersion;

      if (VersionName != "")
      {
        return VersionName;
      }


      // default
      
      return "2009";
    }
    #endregion
  }
}

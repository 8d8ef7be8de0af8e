using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing;

using TELRETIA.Common.Import;
using Autodesk.TELRETIA.Common;
using TELRETIA.AREXSystem.Resources.Strings;
using System.IO;

namespace TELRETIA.AREXSystem
{
  public class TELRETIASystemResources : IREXSystemResources
  {
    private TELRETIAContext fContext;

    TELRETIASystem fSystem;

    public TELRETIASystemResources(TELRETIASystem System)
    {
      this.fSystem = System;
    }


    #region IREXSystemResources
    //
    //  predava se към вече обекта от Telretia
    //
    public TELRETIAContext Context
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
    //
    //  methods
    //
    public string Text(string Name)
    {
      return Texts.ResourceManager.GetString(Name);
    }

    public Image Image(string Name)
    {
      return (Image)Properties.Resources.ResourceManager.GetObject(Name);
    }
    public Icon Icon(string Name)
    {
      return (Icon)Properties.Resources.ResourceManager.GetObject(Name);
    }

    /// <summary>
    /// Looks for TELRETIA.ico in the module's graphics folder; returns null when that file is missing.
    /// </summary>
    public Icon ModuleIcon(string Name)
    {
      TELRETIAEnvironment TELRETIAEnvironment = new TELRETIAEnvironment(fSystem.VersionName());


      string FileName;

      FileName = TELRETIAEnvironment.GetModulePath(TELRETIAEnvironment.PathType.Graphics, Name) + "\\" + "TELRETIA.ico";

      if (File.Exists(FileName) == true)
      {
        return new Icon(FileName);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// The icon file comes from the "TELRETIA_Icon" product resource under the product graphics path. If
    /// that file is missing, the built-in "TELRETIA" icon is used. If the resource is absent, the folder
    /// path itself fails File.Exists and the built-in icon is used.
    /// </summary>
    public Icon EngineIcon()
    {
      string ProductName;
      object Icon;



      ProductName = TELRETIAContext.GetObject("TELRETIA_ProductName", ref fContext.Product.Data);
      Icon = TELRETIAContext.GetObject("TELRETIA_Icon", ref fContext.Product.Resources);


      TELRETIAEnvironment TELRETIAEnvironment = new TELRETIAEnvironment(fSystem.VersionName());

      string FileName;

      FileName = TELRETIAEnvironment.GetPath(TELRETIAEnvironment.PathType.Graphics, ProductName);

      if (Icon != null)
      {
        FileName = FileName + "\\" + (string)Icon;
      }


      if (File.Exists(FileName) == true)
      {
        return new Icon(FileName);
      }
      else
      {
        return (Icon)TELRETIA.AREXSystem.Properties.Resources.ResourceManager.GetObject("TELRETIA");
      }      
    }
    /// <summary>
    /// Like EngineIcon(), but IconName is looked up in product Data. Fallback order is the product
    /// file, then ModuleIcon(IconName), then the built-in "TELRETIA" icon.
    /// </summary>
    public Icon EngineIcon(string IconName)
    {
      string ProductName;
      object Icon;



      ProductName = TELRETIAContext.GetObject("TELRETIA_ProductName", ref fContext.Product.Data);
      Icon = TELRETIAContext.GetObject(IconName, ref fContext.Product.Data);


      TELRETIAEnvironment TELRETIAEnvironment = new TELRETIAEnvironment(fSystem.VersionName());

      string FileName;

      FileName = TELRETIAEnvironment.GetPath(TELRETIAEnvironment.PathType.Graphics, ProductName);


      if (Icon != null)
      {
        FileName = FileName + "\\" + (string)Icon;
      }


      if (File.Exists(FileName) == true)
      {
        return new Icon(FileName);
      }
      else
      {
        Icon ModuleIcon;

        ModuleIcon = this.ModuleIcon(IconName);

        if (ModuleIcon == null)
        {
          return (Icon)TELRETIA.AREXSystem.Properties.Resources.ResourceManager.GetObject("TELRETIA");
        }
        else
        {
          return ModuleIcon;
        }
      }      
    }

    #endregion
  }
}

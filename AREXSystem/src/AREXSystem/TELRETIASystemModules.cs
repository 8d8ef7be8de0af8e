/*
 * Answers the module interface's level, help and about calls by passing them unchanged to the
 * TELRETIASystem given at construction.
 */
using System.Windows.Forms;
using System.Windows.Forms;
using TELRETIA.Common.Import;
using Autodesk.TELRETIA.Common;
using TELRETIA.AREXService.Resources.Dialogs;

namespace TELRETIA.AREXSystem
{
  /// <summary>
  /// Thin pass-through to TELRETIASystem; it keeps its own context only for the interface.
  /// </summary>
  public class TELRETIASystemModules : IREXSystemModules
  {
    private TELRETIAContext fContext;

    // references
    private TELRETIASystem fSystem;

    public TELRETIASystemModules(TELRETIASystem System)
    {
      this.fSystem = System;
    }


    #region IREXSystemModules
    //
    //  public properties
    //
    public TELRETIAContext Context
    {
      // Set by the TELRETIASystem Context setter together with the other shared parts.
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
    //  public mehods
    //
    public TELRETIALevel Level(string Name)
    {
      // For example, "A\tB" yields Warning and "A" yields Error under TELRETIASystem.Level.
      return this.fSystem.Level(Name);
    }
    public void Help(string Name, long Context)
    {
      fSystem.Help(Name, Context);
    }
    public void About(string Name)
    {
      fSystem.About(Name);
    }
    #endregion
  }
}

using System.IO;
using App.Constants;
using Autodesk.TELRETIA.Common;

namespace TELRETIA.AREXPreferences
{
  /// <summary>
  /// The preferences component that TELRETIAEnvironment.LoadEngine creates by class name: it hands
  /// out the units engine, loaded once from the engine's Configuration folder (units.xml).
  /// </summary>
  public class TELRETIAPreferences : IREXPreferences
  {
    private IREXSystem fSystem;
    private TELRETIAUnitEngine fUnits;

    public IREXSystem System
    {
      get { return fSystem; }
      set { fSystem = value; }
    }

    public IREXUnits Units()
    {
      if (fUnits == null)
      {
        string Folder = new TELRETIAEnvironment().GetPath(TELRETIAEnvironment.PathType.Configuration);
        fUnits = new TELRETIAUnitEngine();
        fUnits.LoadUnits(Path.Combine(Folder, ProductConstants.UnitsFilePrefix + ".xml"));
      }
      return fUnits;
    }
  }
}

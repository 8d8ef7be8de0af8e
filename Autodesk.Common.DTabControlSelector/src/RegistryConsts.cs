using System.Runtime.InteropServices;

namespace Autodesk.Common
{
  /// <summary>
  /// Class with const values of key path in registry - used by Components and RSA,
  /// main idea is to keep common key paths in one place in case of version number
  /// changes or other changes
  /// </summary>
  [ComVisible(false)]
  public class RegistryConsts
  {
    /// <summary>Root key used by Components and RSA until AFS 14.0 inclusive, still can be used
    /// by any programm needing info what happened prior recent versions </summary>
    public const string RootOld = "Software\\Autodesk\\Structural";
    /// <summary>Root key used by Components and RSA from recent AFS products</summary>
    public const string RootNew = "Software\\Autodesk";
    /// <summary>Path to key where Components are stored</summary>
    public const string Components = RootOld + @"\Components\22.0";
    /// <summary>Path to key where RSA is stored</summary>
    public const string Rsa = RootOld + @"\RSA\22.0";
  }
}

namespace Resources
{
  /// <summary>
  /// The build's product texts, read by AssemblyInfo.
  /// </summary>
  internal static class Version
  {
    public const string ProductName = "Autodesk Structural Components";
    public const string AssemblyCopyright = "Copyright © Autodesk";
  }
}

namespace Autodesk.ProductVersion
{
  /// <summary>
  /// The build's version, read by AssemblyInfo; 22.0 is the version of the Components registry keys
  /// (RegistryConsts).
  /// </summary>
  internal static class Label
  {
    public const string ProductVersion = "22.0.0.0";
    public const string InformationalVersion = "22.0";
  }
}

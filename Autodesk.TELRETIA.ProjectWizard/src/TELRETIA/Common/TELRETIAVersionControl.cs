namespace TELRETIA.Common
{
  /// <summary>
  /// Duplicates values from TELRETIAConst; both copies must change together.
  /// </summary>
  static class TELRETIAVersionControl
  {
    // Dedicated version compatibility names
    public const string ENG_DedicatedCompatibileVersionName = "";
    // Dedicated version name
    public const string ENG_DedicatedVersionName = "2009";
    // TELRETIAInterperter object name
    public const string TELRETIA_RCadConnection = @"RCad0";
  }
}

namespace TELRETIA.Common.PlugIns
{
  /// <summary>
  /// The plug-in registry that TELRETIASystem keeps as its singleton; nothing is registered in it yet.
  /// </summary>
  internal class Plugin
  {
  }
}

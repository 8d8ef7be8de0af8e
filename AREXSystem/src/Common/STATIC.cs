using System.Globalization;
using System.Threading;

namespace TELRETIA.Common.Settings
{
  /// <summary>
  /// Settings shared by the whole system.
  /// </summary>
  internal static class STATIC
  {
    private static string cultureInfo = "";

    /// <summary>
    /// The engine's culture name; setting it applies it to the calling (UI) thread, so the
    /// resources read afterwards, such as a rebuilt ErrorsForm, are in that culture.
    /// </summary>
    public static string CultureInfo
    {
      get { return cultureInfo; }
      set
      {
        cultureInfo = value;
        if (!string.IsNullOrEmpty(value))
          Thread.CurrentThread.CurrentUICulture = new CultureInfo(value);
      }
    }
  }
}

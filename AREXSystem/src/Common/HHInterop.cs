using System;
using System.Runtime.InteropServices;

namespace HelpInterop
{
  /// <summary>
  /// The HTML Help API of hhctrl.ocx (Windows).
  /// </summary>
  internal static class HHInterop
  {
    private const uint HH_DISPLAY_TOC = 0x0001;

    [DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
    private static extern IntPtr HtmlHelp(IntPtr hwndCaller, string pszFile, uint uCommand, IntPtr dwData);

    /// <summary>
    /// Opens the help file at its table of contents.
    /// </summary>
    public static void HtmlHelp_DisplayTOC(int hwndCaller, string File)
    {
      HtmlHelp(new IntPtr(hwndCaller), File, HH_DISPLAY_TOC, IntPtr.Zero);
    }
  }
}

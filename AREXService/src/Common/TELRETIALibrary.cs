/*
 * Static helpers that report whether the process runs as 32-bit or 64-bit, and that bring the
 * process's main window to the foreground or repaint it through Win32 calls.
 */
using System;

namespace TELRETIA.Common
{
    internal static class TELRETIALibrary
    {
        public static TELRETIAEnums.ProcessArchitecture GetProcessArchitectureByEnum()
        {
            // Pointer size decides: 4 bytes gives x86, 8 gives x64, and any other size gives
            // Other.
            if (4 == System.IntPtr.Size)
            {
                return TELRETIAEnums.ProcessArchitecture.x86;
            }
            else if (8 == System.IntPtr.Size)
            {
                return TELRETIAEnums.ProcessArchitecture.x64;
            }
            else
            {
                return TELRETIAEnums.ProcessArchitecture.Other;
            }
        }

        public static string GetProcessArchitecture()
        {
            TELRETIAEnums.ProcessArchitecture Result = GetProcessArchitectureByEnum();
            // Other maps to an empty string, while x86 and x64 become their enum names.
            if (Result == TELRETIAEnums.ProcessArchitecture.Other) { return ""; }
            else { return Result.ToString(); }
        }

        public static void ActivateMainWindow(bool Redraw)
        {
            IntPtr Handle;
            // The handle is zero when the process has no main window, and it is passed on as it
            // is.
            Handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            Win32.User32.SetForegroundWindow(Handle);
            // The repaint runs after the window is brought forward, and it looks up the handle
            // again.
            if (Redraw) { RedrawMainWindow(); }
        }

        public static void RedrawMainWindow()
        {
            IntPtr Handle;
            Handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // Invalidates and repaints the window and all its child windows at once; a null update
            // rectangle stands for the whole window.
            Win32.User32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, Win32.User32.RDW_INVALIDATE | Win32.User32.RDW_UPDATENOW | Win32.User32.RDW_ALLCHILDREN);
        }
    }
}

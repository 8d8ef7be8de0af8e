/*
 * Small process-wide helpers: report whether the process is 32- or 64-bit, bring the process's
 * main window to the front and repaint it, and choose a parent window for dialogs from a context.
 * The architecture string is built from the enum version, and ActivateMainWindow can call
 * RedrawMainWindow after the window is activated.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.TELRETIA.Common;

namespace TELRETIA.Common
{
    internal static class TELRETIALibrary
    {
        public static TELRETIAEnums.ProcessArchitecture GetProcessArchitectureByEnum()
        {
            // Pointer size gives the bitness: 4 bytes gives x86, 8 bytes gives x64, and any other
            // size gives Other.
            if (IntPtr.Size == 4)
            {
                return TELRETIAEnums.ProcessArchitecture.x86;
            }
            else if (IntPtr.Size == 8)
            {
                return TELRETIAEnums.ProcessArchitecture.x64;
            }
            return TELRETIAEnums.ProcessArchitecture.Other;
        }

        public static string GetProcessArchitecture()
        {
            TELRETIAEnums.ProcessArchitecture Arch = GetProcessArchitectureByEnum();
            // Other becomes an empty string; otherwise the enum name is returned, such as "x64".
            if (Arch == TELRETIAEnums.ProcessArchitecture.Other)
                return "";
            return Arch.ToString();
        }

        public static void ActivateMainWindow(bool Redraw)
        {
            // MainWindowHandle is zero when the process has no main window.
            IntPtr hWindow = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;

            Win32.User32.SetForegroundWindow(hWindow);
            if (Redraw)
            {
                RedrawMainWindow();
            }
        }
        
        public static void RedrawMainWindow()
        {
            // The flags invalidate the window, repaint it at once and include every child window.
            IntPtr hWindow = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;

            // A null update rectangle stands for the whole window.
            Win32.User32.RedrawWindow(hWindow,
                                      IntPtr.Zero,
                                      IntPtr.Zero,
                                      (uint)(Win32.User32.REDRAW_TYPE.INVALIDATE | 
                                      Win32.User32.REDRAW_TYPE.UPDATENOW | 
                                      Win32.User32.REDRAW_TYPE.ALLCHILDREN));
        }

        public static IWin32Window GetMainWindowForParent()
        {
            // With no context the handle stays zero, so the result wraps IntPtr.Zero.
            return GetMainWindowForParent(null);
        }

        /// <summary>
        /// The parent is chosen in this order: the "TELRETIA_Parent" reference, then the control's
        /// parent handle if the first is zero or not a live window, and otherwise zero.
        /// </summary>
        public static IWin32Window GetMainWindowForParent(TELRETIAContext Context)
        {
            IntPtr hParent = IntPtr.Zero;
            if (Context != null)
            {
                Object Value = null;
                Context.Control.References.TryGetValue("TELRETIA_Parent", out Value);
                if (Value != null)
                {
                    hParent = (IntPtr)Value;
                }
                // The control's parent is only used when the stored handle is zero or no longer a
                // live window.
                if (Context.Control.Parent != null)
                {
                    if (hParent == IntPtr.Zero || !Win32.User32.IsWindow(hParent))
                        hParent = Context.Control.Parent.Handle;
                }
            }
           
            // A final check makes sure a dead handle is never returned; zero is used instead.
            if (hParent == IntPtr.Zero || !Win32.User32.IsWindow(hParent))
                hParent = IntPtr.Zero;

            // The chosen handle is wrapped so it can be passed as an IWin32Window owner.
            return new HWnd(hParent);
        }
    }
}

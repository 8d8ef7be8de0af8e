/*
 * Declares three user32 functions for P/Invoke and the RedrawWindow flags, both as a [Flags] enum
 * and as plain uint constants.
 */
using System;
using System.Runtime.InteropServices;

namespace TELRETIA.Common.Win32
{
    /// <summary>
    /// The user32 calls that TELRETIALibrary makes on the main window.
    /// </summary>
    internal static class User32
    {
        [Flags]
        public enum REDRAW_TYPE : uint
        {
            INVALIDATE = 0x0001,
            ALLCHILDREN = 0x0080,
            UPDATENOW = 0x0100
        }

        /// <summary>
        /// These let callers OR flags straight into RedrawWindow's uint argument without casting;
        /// for example, RDW_INVALIDATE | RDW_UPDATENOW is 0x0101.
        /// </summary>
        public const uint RDW_INVALIDATE = (uint)REDRAW_TYPE.INVALIDATE;
        public const uint RDW_ALLCHILDREN = (uint)REDRAW_TYPE.ALLCHILDREN;
        public const uint RDW_UPDATENOW = (uint)REDRAW_TYPE.UPDATENOW;

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);
    }
}

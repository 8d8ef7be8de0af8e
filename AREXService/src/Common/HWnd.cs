using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TELRETIA.Common
{
    /// <summary>
    /// Wraps a raw window handle so that it can be passed easily as the owner window.
    /// </summary>
    internal struct HWnd : IWin32Window
    {
        /// <summary>
        /// The raw handle is exposed through IWin32Window.Handle and the implicit IntPtr
        /// conversion, so an HWnd can be passed as a dialog owner or to native calls.
        /// </summary>
        private IntPtr m_Handle;

        // Gets the class name of the window.
        [DllImport("user32.dll", EntryPoint = "GetClassName")]
        private static extern int GetClassName(IntPtr hWnd, [Out] StringBuilder lpClassName, int nMaxCount);

        public HWnd(IntPtr handle)
        {
            m_Handle = handle;
        }

        public string GetClassName()
        {
            StringBuilder sb = new StringBuilder(256);
            int retval = GetClassName(m_Handle, sb, 256);
            // The native call returns the number of characters copied, or 0 on failure, so an
            // invalid handle gives an empty string. Names longer than the 256-character buffer are
            // cut short.
            return sb.ToString(0, retval);
        }

        public IntPtr Handle
        {
            get { return m_Handle; }
        }

        public static implicit operator IntPtr(HWnd hwnd)
        {
            return hwnd.Handle;
        }
    }
}

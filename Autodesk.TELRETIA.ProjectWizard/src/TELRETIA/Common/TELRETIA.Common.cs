/*
 * Two settings classes default to not valid but supported. HWnd wraps a raw window handle so it
 * can be passed where WinForms expects an IWin32Window.
 */
using System;
using System.Windows.Forms;

namespace TELRETIA.Common
{
    public class TELRETIAExtensionSettingsLanguages
    {
        public bool Valid = false;
        public bool Supported = true;
    }

    public class TELRETIAExtensionSettingsUserInterface
    {
        public bool Valid = false;
        public bool Supported = true;
    }

    internal struct HWnd : IWin32Window
    {
        private IntPtr m_Handle;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        public HWnd(IntPtr handle)
        {
            m_Handle = handle;
        }

        public string GetClassName()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(256);
            int iRet = GetClassName(m_Handle, sb, 256);

            // The native call returns the number of characters copied into the 256-character
            // buffer, so the string is cut to that length; zero gives an empty string.
            return sb.ToString(0, iRet);
        }
        public IntPtr Handle
        {
            get { return m_Handle; }
        }

        /// <summary>
        /// Lets an HWnd go straight to calls that take an IntPtr.
        /// </summary>
        public static implicit operator IntPtr(HWnd hwnd)
        {
            return hwnd.Handle;
        }
    }
}

/*
 * A ToolStrip whose first click on an inactive window still reaches its items: after base
 * handling, an activate-and-discard answer to a mouse-activation message becomes a plain activate.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Autodesk.Common.DTabControlSelector
{
   [System.Runtime.InteropServices.ComVisible(false)]
   class ToolStripImmediate : ToolStrip
   {
      const int WM_MOUSEACTIVATE = 0x0021;
      const int MA_ACTIVATEANDEAT = 0x0002;
      const int MA_ACTIVATE = 0x0001;

      protected override void WndProc(ref Message m)
      {
         base.WndProc(ref m);

         if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
         {
            // Activate the window to be able to drop the tooltip.
            m.Result = (IntPtr)MA_ACTIVATE;
         }
      }
   }
}

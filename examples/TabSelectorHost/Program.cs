/*
 * Runs a tabbed dialog whose tabs are mirrored in the selector window, which is docked beside the
 * dialog. The selector is created and filled in Shown, once the dialog's handle exists. The dialog
 * then subscribes as the selector's COM sink and receives its picks through OnSelectionChange. Tab
 * changes flow from the dialog to SelectItem, and moves or resizes re-dock the selector.
 * FormClosing unsubscribes and destroys the selector in the reverse order.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Autodesk.Common.DTabControlSelector;

namespace TabSelectorHost
{
    /// <summary>
    /// Plays the host dialog (a native program, not rebuilt here): a dialog with tabs that docks the
    /// Tab Control Selector beside itself, lists its tabs there and follows the user's pick. It
    /// connects its sink the COM way, through the connection point.
    /// </summary>
    public class HostDialog : Form, ITabControlSelectorCallbacks
    {
        public readonly TabControl Tabs = new TabControl();
        public readonly TabControlSelector Selector = new TabControlSelector();
        private IConnectionPoint connection;
        private int cookie;

        public HostDialog()
        {
            Text = "Host dialog";
            StartPosition = FormStartPosition.Manual;
            SetDesktopBounds(300, 150, 420, 300);
            Tabs.Dock = DockStyle.Fill;
            foreach (string name in new[] { "Geometry", "Loads", "Reinforcement", "Results" })
                Tabs.TabPages.Add(name);
            Controls.Add(Tabs);

            Shown += delegate
            {
                Selector.CreateSelector(Handle);
                foreach (TabPage page in Tabs.TabPages)
                    Selector.AddItem(page.Text);
                Guid callbacks = typeof(ITabControlSelectorCallbacks).GUID;
                ((IConnectionPointContainer)Selector).FindConnectionPoint(ref callbacks, out connection);
                connection.Advise(this, out cookie);
                // The selector starts on the tab the dialog already shows, and it is docked once
                // before the first move or resize.
                Selector.SelectItem(Tabs.SelectedIndex);
                Dock();
            };
            Move += delegate { Dock(); };
            Resize += delegate { Dock(); };
            Tabs.SelectedIndexChanged += delegate { Selector.SelectItem(Tabs.SelectedIndex); };
            FormClosing += delegate
            {
                connection.Unadvise(cookie);
                Selector.DestroySelector();
            };
        }

        private void Dock()
        {
            // Move and Resize can fire while the selector has no handle yet, so docking waits
            // until the selector exists.
            if (Selector.IsHandleCreated)
                Selector.MasterDialogMoved(DesktopBounds.Left, DesktopBounds.Top, DesktopBounds.Height);
        }

        public void OnSelectionChange(int nItem)
        {
            // A pick in the selector changes the tab. That raises SelectedIndexChanged only when
            // the index actually changes.
            Tabs.SelectedIndex = nItem;
        }

        public bool IsPointOverDialog(int nDesktopX, int nDesktopY)
        {
            // The point is compared in desktop coordinates, the same frame as DesktopBounds.
            return DesktopBounds.Contains(nDesktopX, nDesktopY);
        }

        [STAThread]
        static void Main()
        {
            new TabControlSelectorDummy().InitLang(1);
            Application.Run(new HostDialog());
        }
    }
}

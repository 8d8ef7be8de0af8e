/*
 * Tests the docking tab selector through a host dialog. Its list mirrors the host's tabs, user
 * picks reach the host through a connection-point sink, and toolbar items minimise, restore and
 * set transparency. Those settings persist in a per-user registry key that a new selector reads
 * when it is created. Each test starts from a deleted key and a freshly shown host, which Dispose
 * closes, and waits pump the message loop so the selector's timers and mouse tracking can run.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Common.DTabControlSelector;
using Microsoft.Win32;
using TabSelectorHost;
using Xunit;

namespace TELRETIA.Tests
{
    public class TabSelectorTests : IDisposable
    {
        /// <summary>
        /// Holds the selector's stored settings. The constructor deletes this key so each test
        /// starts from defaults.
        /// </summary>
        const string Key = @"Software\Autodesk\Structural\Components\22.0\DTabControlSelector";
        readonly HostDialog host;

        /// <summary>
        /// The example's host dialog, shown: it creates the selector, lists its tabs and connects
        /// through the connection point.
        /// </summary>
        public TabSelectorTests()
        {
            // Guards the key deletion below so it only runs with HOME set to the test home.
            Assert.EndsWith("telretia-tests-home", Environment.GetEnvironmentVariable("HOME"));
            // Passing false means a missing key is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
            host = new HostDialog();
            host.Show();
            Pump(() => host.Selector.Visible);
        }

        public void Dispose()
        {
            if (!host.IsDisposed)
                host.Close();
        }

        /// <summary>
        /// Runs up to 60 rounds of 50 ms, about 3 s, pumping messages, and returns the result of
        /// the last check.
        /// </summary>
        static bool Pump(Func<bool> Condition)
        {
            for (int i = 0; i < 60 && !Condition(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
            return Condition();
        }

        ListBox List
        {
            // Returns the single list box inside the selector's panels; Single throws if there is
            // none or more than one.
            get { return host.Selector.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<ListBox>()).Single(); }
        }

        ToolStripItem Item(string Name)
        {
            // Gathers every toolbar item in the panels plus the entries of the transparency
            // submenu, which is the only menu item under the only drop-down button. This lets menu
            // entries be clicked by name.
            ToolStripItem[] items = host.Selector.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<ToolStrip>()).SelectMany(t => t.Items.Cast<ToolStripItem>()).ToArray();
            ToolStripMenuItem transparency = items.OfType<ToolStripDropDownButton>().Single().DropDownItems.OfType<ToolStripMenuItem>().Single();
            return items.Concat(transparency.DropDownItems.Cast<ToolStripItem>()).Single(i => i.Name == Name);
        }

        static int Stored(string Name)
        {
            // The key must already exist, written by an earlier setting change, and the value must
            // be stored as an int.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Key))
                return (int)key.GetValue(Name);
        }

        [Fact]
        public void SelectorDocksBesideTheHostAndListsItsTabs()
        {
            Assert.True(host.Selector.IsSelectorShown());
            Assert.Equal(new[] { "Geometry", "Loads", "Reinforcement", "Results" }, List.Items.Cast<string>());
            Assert.Equal(0, host.Selector.GetCurrentSelItem());
            Rectangle area = Screen.GetWorkingArea(host.Selector);
            // The master dialog's position is passed in screen coordinates, 600 past the working
            // area's left edge. The selector docks with its right edge there, which DesktopBounds
            // reports as 600 relative to the working area; it also takes the top 100 and the
            // height 240.
            host.Selector.MasterDialogMoved(600 + area.Left, 100 + area.Top, 240);
            Assert.Equal(600, host.Selector.DesktopBounds.Right);
            Assert.Equal(new Point(host.Selector.DesktopBounds.Left, 100), host.Selector.DesktopBounds.Location);
            Assert.Equal(240, host.Selector.Height);

            host.Selector.DeleteAllItems();
            Assert.Equal(-1, host.Selector.GetCurrentSelItem());
            host.Selector.AddItem("Only");
            // Index 5 is beyond the single item, so the selection stays at -1.
            host.Selector.SelectItem(5);
            Assert.Equal(-1, host.Selector.GetCurrentSelItem());
            new TabControlSelectorDummy().InitLang(0x30);
        }

        [Fact]
        public void UserPickReachesTheAdvisedSinkButProgramPicksDoNot()
        {
            // A programmatic SelectItem moves only the selector. Setting the list's index as a
            // user would also switches the host's tab.
            host.Selector.SelectItem(1);
            Assert.Equal(1, host.Selector.GetCurrentSelItem());
            Assert.Equal(0, host.Tabs.SelectedIndex);
            List.SelectedIndex = 2;
            Assert.Equal(2, host.Tabs.SelectedIndex);

            IConnectionPoint point;
            Guid callbacks = typeof(ITabControlSelectorCallbacks).GUID;
            ((IConnectionPointContainer)host.Selector).FindConnectionPoint(ref callbacks, out point);
            Guid reported;
            point.GetConnectionInterface(out reported);
            Assert.Equal(callbacks, reported);
            // Removing the sink registered under cookie 1 stops list picks from reaching the host,
            // until SetCallbacks registers it again.
            point.Unadvise(1);
            List.SelectedIndex = 3;
            Assert.Equal(2, host.Tabs.SelectedIndex);

            host.Selector.SetCallbacks(host);
            List.SelectedIndex = 1;
            Assert.Equal(1, host.Tabs.SelectedIndex);
        }

        [Fact]
        public void MinimiseRestoreAndTransparencyAreSaved()
        {
            ((ToolStripButton)Item("toolStripButton3")).PerformClick();
            // toolStripButton3 minimises and toolStripButton2 restores; each writes SelectorShown
            // as 0 or 1. High transparency gives opacity 0.25 and stores it as the percentage 25.
            Assert.False(host.Selector.IsSelectorShown());
            Assert.Equal(0, Stored("SelectorShown"));
            ((ToolStripButton)Item("toolStripButton2")).PerformClick();
            Assert.True(host.Selector.IsSelectorShown());
            Assert.Equal(1, Stored("SelectorShown"));
            Item("toolStripMenuItemTransparencyHigh").PerformClick();
            Assert.Equal(0.25, host.Selector.Opacity, 2);
            Assert.Equal(25, Stored("Opacity"));
        }

        [Fact]
        public void SavedSettingsApplyWhenTheSelectorIsCreated()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
            {
                key.SetValue("SelectorShown", 0);
                key.SetValue("Opacity", 50);
            }
            TabControlSelector selector = new TabControlSelector();
            selector.CreateSelector(host.Handle);
            // The selector is created after the values are written, so it picks them up: 0 leaves
            // it hidden and 50 becomes opacity 0.5.
            Assert.False(selector.IsSelectorShown());
            Assert.Equal(0.5, selector.Opacity, 2);
            selector.DestroySelector();
            Assert.True(selector.IsDisposed);
        }

        [Fact]
        public void AutoHideCollapsesOffBothDialogsAndExpandsOnHover()
        {
            Item("toolStripMenuItemTransparencyNone").PerformClick();
            // With no transparency the selector is collapsed right away, and the stored opacity is
            // 100.
            Assert.False(host.Selector.IsSelectorShown());
            Assert.Equal(100, Stored("Opacity"));

            Rectangle bounds = host.Selector.DesktopBounds;
            // Hovering inside the collapsed selector, 40 px below its top, expands it within the
            // pump's time.
            Cursor.Position = new Point(bounds.Left + bounds.Width / 2, bounds.Top + 40);
            Assert.True(Pump(() => host.Selector.IsSelectorShown()));

            Cursor.Position = new Point(host.DesktopBounds.Left + 50, host.DesktopBounds.Top + 50);
            // While the cursor is over the host it must stay open: after 700 ms the pump never
            // sees it hidden and returns false.
            Thread.Sleep(700);
            Assert.False(Pump(() => !host.Selector.IsSelectorShown()));

            Cursor.Position = new Point(host.DesktopBounds.Right + 100, host.DesktopBounds.Bottom + 100);
            // With the cursor away from both dialogs it collapses again within about 3 s.
            Assert.True(Pump(() => !host.Selector.IsSelectorShown()));
        }
    }
}

/*
 * Shows a borderless, see-through tool window that sits against the right edge of a host dialog
 * and lists entries in an owner-drawn list box, passing each new selection to a callback sink. The
 * sink is the connection point's callbacks when a subclass supplies one, otherwise the protected
 * callbacks field. The window is either restored (toolbar plus list) or collapsed to a single
 * vertical button, and that state and the chosen opacity are kept per user in the registry.
 * Hovering raises opacity for a moment. When opacity is full, a polling timer makes the window
 * auto-hide: it expands on hover and collapses 500 ms after the pointer has left both the host
 * dialog and the selector. Subclasses fill ItemList, set masterDialogHeight and call ApplySettings
 * and SetIdealSize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using System.Security.Permissions;

namespace Autodesk.Common.DTabControlSelector.Resources.Dialogs
{
   /// <summary>
   /// A dialog to select between tabs from different masterdialogs. 
   /// It embeds a ListBox and some controls for selection and visualization.
   /// </summary>
   [System.Runtime.InteropServices.ComVisible(false)]
   public class TabCtrlSelectorForm : Form
	{
		#region consts
		/// <summary>
		/// Used as the left text indent in listBox1_DrawItem and also added to the measured text
		/// width in GetMaxItemWidth.
		/// </summary>
		const int horzMargin = 10;
		/// <summary>
		/// These are the opacity values the menu offers. The value 1.0 also acts as the auto-hide
		/// switch (IsAutohideMode), and UpdateToolBar compares each one exactly against
		/// opacityFromSettings.
		/// </summary>
		const double transparencyNoneFactor = 1.0;
		const double transparencyLowFactor = 0.75;
		const double transparencyMediumFactor = 0.50;
		const double transparencyHighFactor = 0.25;

		/// <summary>
		/// These floors apply in SetIdealSize: the list width is at least 60, and both the per-item
		/// height and the list height are at least 10.
		/// </summary>
		const int minListBoxWidth = 60;
		const int minListBoxHeight = 10;
		const int listBoxItemHeight = 28;

		/// <summary>
		/// The per-user key holds the SelectorShown flag (0/1), the Opacity as an integer percent,
		/// and a Version value.
		/// </summary>
		const string registryKeyInCurrentUser = @"Software\Autodesk\Structural\Components\22.0\DTabControlSelector";

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Panel panelRestored;
		private System.Windows.Forms.Panel panelMinimalized;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButton1;
		private System.Windows.Forms.ToolStripMenuItem toolTransparency;
		private System.Windows.Forms.ToolStripButton toolStripButton3;
		private System.Windows.Forms.ToolStripButton toolStripButton2;
		private ToolStripImmediate toolStrip1;
		private ToolStripImmediate toolStrip2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTransparencyNone;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTransparencyHigh;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTransparencyMedium;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTransparencyLow;
		/// <summary>
		/// All three timers use the form as SynchronizingObject, so Elapsed runs on the UI thread
		/// and may touch controls. The highlight and auto-hide timers fire once; the mouse-position
		/// timer repeats.
		/// </summary>
		private System.Timers.Timer timerFormHighlightOff;
		private System.Timers.Timer timerMousePosChecking;
		private System.Timers.Timer timerAutoHide;

        //Gets the Handle to a window at a certain point, given as one POINT structure.
        [DllImport("user32")]
        public static extern IntPtr WindowFromPoint(Point Point);

        //Gets the parent window of another window so you can run 
        //the FindWindowFromPoint repeatly until you
        //get the highest level parent window.
        [DllImport("user32")]
        public static extern IntPtr GetParent(IntPtr hWnd);

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabCtrlSelectorForm));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.panelRestored = new System.Windows.Forms.Panel();
			this.toolStrip1 = new ToolStripImmediate();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolTransparency = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTransparencyNone = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTransparencyLow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTransparencyMedium = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemTransparencyHigh = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
			this.panelMinimalized = new System.Windows.Forms.Panel();
			this.toolStrip2 = new ToolStripImmediate();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			this.timerFormHighlightOff = new System.Timers.Timer();
			this.timerMousePosChecking = new System.Timers.Timer();
			this.timerAutoHide = new System.Timers.Timer();
			this.panelRestored.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.panelMinimalized.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.timerFormHighlightOff)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timerMousePosChecking)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.timerAutoHide)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.Images.AddRange(new System.Drawing.Image[] { (System.Drawing.Image)resources.GetObject("DEF_CIRC"), (System.Drawing.Image)resources.GetObject("circle") });
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "DEF_CIRC.ICO");
			this.imageList1.Images.SetKeyName(1, "circle.ico");
			// 
			// listBox1
			// 
			this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBox1.FormattingEnabled = true;
			resources.ApplyResources(this.listBox1, "listBox1");
			this.listBox1.Name = "listBox1";
			this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			this.listBox1.MouseEnter += new System.EventHandler(this.listBox1_MouseEnter);
			this.listBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseMove);
			this.listBox1.MouseLeave += new System.EventHandler(this.listBox1_MouseLeave);
			this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
			// 
			// panelRestored
			// 
			this.panelRestored.BackColor = System.Drawing.SystemColors.Window;
			this.panelRestored.Controls.Add(this.toolStrip1);
			this.panelRestored.Controls.Add(this.listBox1);
			resources.ApplyResources(this.panelRestored, "panelRestored");
			this.panelRestored.Name = "panelRestored";
			this.panelRestored.MouseLeave += new System.EventHandler(this.panelRestored_MouseLeave);
			this.panelRestored.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelRestored_MouseMove);
			this.panelRestored.MouseEnter += new System.EventHandler(this.panelRestored_MouseEnter);
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripButton3});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.ShowItemToolTips = false;
			this.toolStrip1.MouseEnter += new System.EventHandler(this.toolStrip1_MouseEnter);
			this.toolStrip1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip1_MouseMove);
			this.toolStrip1.MouseLeave += new System.EventHandler(this.toolStrip1_MouseLeave);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolTransparency});
			resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.DropDownOpened += new System.EventHandler(this.toolStripButton1_DropDownOpened);
			// 
			// toolTransparency
			// 
			this.toolTransparency.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemTransparencyNone,
            this.toolStripMenuItemTransparencyLow,
            this.toolStripMenuItemTransparencyMedium,
            this.toolStripMenuItemTransparencyHigh});
			this.toolTransparency.Name = "toolTransparency";
			resources.ApplyResources(this.toolTransparency, "toolTransparency");
			this.toolTransparency.DropDownOpened += new System.EventHandler(this.toolTransparency_DropDownOpened);
			// 
			// toolStripMenuItemTransparencyNone
			// 
			this.toolStripMenuItemTransparencyNone.Name = "toolStripMenuItemTransparencyNone";
			resources.ApplyResources(this.toolStripMenuItemTransparencyNone, "toolStripMenuItemTransparencyNone");
			this.toolStripMenuItemTransparencyNone.Click += new System.EventHandler(this.toolStripMenuItemTransparencyNone_Click);
			// 
			// toolStripMenuItemTransparencyLow
			// 
			this.toolStripMenuItemTransparencyLow.Name = "toolStripMenuItemTransparencyLow";
			resources.ApplyResources(this.toolStripMenuItemTransparencyLow, "toolStripMenuItemTransparencyLow");
			this.toolStripMenuItemTransparencyLow.Click += new System.EventHandler(this.toolStripMenuItemTransparencyLow_Click);
			// 
			// toolStripMenuItemTransparencyMedium
			// 
			this.toolStripMenuItemTransparencyMedium.Name = "toolStripMenuItemTransparencyMedium";
			resources.ApplyResources(this.toolStripMenuItemTransparencyMedium, "toolStripMenuItemTransparencyMedium");
			this.toolStripMenuItemTransparencyMedium.Click += new System.EventHandler(this.toolStripMenuItemTransparencyMedium_Click);
			// 
			// toolStripMenuItemTransparencyHigh
			// 
			this.toolStripMenuItemTransparencyHigh.Name = "toolStripMenuItemTransparencyHigh";
			resources.ApplyResources(this.toolStripMenuItemTransparencyHigh, "toolStripMenuItemTransparencyHigh");
			this.toolStripMenuItemTransparencyHigh.Click += new System.EventHandler(this.toolStripMenuItemTransparencyHigh_Click);
			// 
			// toolStripButton3
			// 
			this.toolStripButton3.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
			this.toolStripButton3.Name = "toolStripButton3";
			this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
			// 
			// panelMinimalized
			// 
			this.panelMinimalized.Controls.Add(this.toolStrip2);
			resources.ApplyResources(this.panelMinimalized, "panelMinimalized");
			this.panelMinimalized.Name = "panelMinimalized";
			// 
			// toolStrip2
			// 
			resources.ApplyResources(this.toolStrip2, "toolStrip2");
			this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton2});
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.ShowItemToolTips = false;
			this.toolStrip2.MouseEnter += new System.EventHandler(this.toolStrip2_MouseEnter);
			this.toolStrip2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.toolStrip2_MouseMove);
			this.toolStrip2.MouseLeave += new System.EventHandler(this.toolStrip2_MouseLeave);
			// 
			// toolStripButton2
			// 
			resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical270;
			this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
			// 
			// timerFormHighlightOff
			// 
			this.timerFormHighlightOff.AutoReset = false;
			this.timerFormHighlightOff.SynchronizingObject = this;
			this.timerFormHighlightOff.Elapsed += new System.Timers.ElapsedEventHandler(this.timerFormHighlightOff_Elapsed);
			// 
			// timerMousePosChecking
			// 
			this.timerMousePosChecking.SynchronizingObject = this;
			this.timerMousePosChecking.Elapsed += new System.Timers.ElapsedEventHandler(this.timerMousePosChecking_Elapsed);
			// 
			// timerAutoHide
			// 
			this.timerAutoHide.AutoReset = false;
			this.timerAutoHide.Interval = 500;
			this.timerAutoHide.SynchronizingObject = this;
			this.timerAutoHide.Elapsed += new System.Timers.ElapsedEventHandler(this.timerAutoHide_Elapsed);
			// 
			// TabCtrlSelectorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMinimalized);
			this.Controls.Add(this.panelRestored);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TabCtrlSelectorForm";
			this.Opacity = 0.7D;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.TabCtrlSelectorForm_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TabCtrlSelectorForm_MouseUp);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TabCtrlSelectorForm_MouseDown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TabCtrlSelectorForm_FormClosing);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TabCtrlSelectorForm_MouseMove);
			this.panelRestored.ResumeLayout(false);
			this.panelRestored.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panelMinimalized.ResumeLayout(false);
			this.panelMinimalized.PerformLayout();
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.timerFormHighlightOff)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timerMousePosChecking)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.timerAutoHide)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		int lastSelectedIndex = -1;
		/// <summary>
		/// In restored mode the form height always equals this value, and SetIdealSize shrinks the
		/// list items to fit inside it.
		/// </summary>
		protected int masterDialogHeight = 20;
		protected bool bClosingBlocked = true;
		/// <summary>
		/// Index of the item under the pointer, or -1 when there is none. listBox1_DrawItem reads
		/// it to outline that item.
		/// </summary>
		private int mouseOverItem = -1;
		/// <summary>
		/// This is the opacity the user chose. The live Opacity differs from it only while a hover
		/// highlight is active.
		/// </summary>
		private double opacityFromSettings = 1.0;
		private IntPtr hHandle = IntPtr.Zero;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TabCtrlSelectorForm()
		{
			InitializeComponent();
			// Reading Handle creates the window now, so IsPointOverTcs has a real handle to
			// compare against from the first timer tick.
			hHandle = this.Handle;
		}

		/// <summary>
		/// Retrieve the settings from registry and apply transparency value and visibility of the selector.
		/// </summary>
		protected void ApplySettings()
		{
			// CreateSubKey opens the key or creates it. Missing values default to shown (1) and
			// fully opaque (100).
			RegistryKey subKey = Registry.CurrentUser.CreateSubKey(registryKeyInCurrentUser);
			SelectorShown = Convert.ToBoolean(subKey.GetValue("SelectorShown", 1));
			int number = Convert.ToInt32(subKey.GetValue("Opacity", Convert.ToInt32(100.0)));
			subKey.Close();
			// A stored 99 is read as 100, so it loads as full opacity and therefore as auto-hide
			// mode.
			if (number == 99)
			{
				number = 100;
			}

			// The stored value is a percent: for example, 75 becomes 0.75, which UpdateToolBar
			// then matches exactly to the Low item.
			opacityFromSettings = Convert.ToDouble(number) / 100.0;
			Opacity = opacityFromSettings;
		}

		/// <summary>
		/// Save the current settings to registry.
		/// </summary>
		protected void SaveSettings()
		{
			RegistryKey subKey = Registry.CurrentUser.CreateSubKey(registryKeyInCurrentUser);
			subKey.SetValue("SelectorShown", Convert.ToInt32(SelectorShown), RegistryValueKind.DWord);
			// The opacity is written back as a percent, for example 0.25 becomes 25.
			subKey.SetValue("Opacity", Convert.ToInt32(opacityFromSettings * 100.0), RegistryValueKind.DWord);
			subKey.SetValue("Version", 1, RegistryValueKind.DWord);
			subKey.Close();
		}

		private void buttonClose_Click(object sender, EventArgs e) {
			Close();
		}

      /// <summary>
      /// Uses the window's current right and top edges, so a relayout keeps the right edge fixed in
      /// place.
      /// </summary>
      protected void SetIdealSize()
      {
         SetIdealSize(DesktopBounds.Right, DesktopBounds.Top);
      }

		/// <summary>
		/// Just tags the tab control selector on the outer right border of the foreground masterdialog.
		/// </summary>
		protected void SetIdealSize(int masterDialogX, int masterDialogY)
		{
			if (SelectorShown)
			{
				// Example: 3 items at 28 px give a list height of 86. With a 25 px toolbar,
				// contentHeight is 86 + 25 + 12 = 123.
				int margin = 6;
				int itemHeight = listBoxItemHeight;
				int width = Math.Max(GetMaxItemWidth(), minListBoxWidth);
				int height = Math.Max(itemHeight * listBox1.Items.Count + 2, minListBoxHeight);
				int formWidth = width + 2 * margin;
				int contentHeight = height + toolStrip1.Height + 2 * margin;

				// Example continued: if masterDialogHeight is 100, itemHeight becomes (100 - 39) /
				// 3 = 20 by integer division, so height is 62 and contentHeight is 99, which fits.
				if (contentHeight > masterDialogHeight && listBox1.Items.Count > 0)
				{
					itemHeight = (masterDialogHeight - (2 + toolStrip1.Height + 2 * margin))/ listBox1.Items.Count;
					height = Math.Max(itemHeight * listBox1.Items.Count + 2, minListBoxHeight);
					contentHeight = height + toolStrip1.Height + 2 * margin;
				}

				itemHeight = Math.Max(itemHeight, minListBoxHeight);
				listBox1.ItemHeight = itemHeight;

				// The right edge is placed at masterDialogX, so the selector sits just inside that
				// x position, and the form takes the host's height.
				SetDesktopBounds(masterDialogX - formWidth, masterDialogY, formWidth, masterDialogHeight);
				listBox1.SetBounds(margin, toolStrip1.Height + margin, width, height);
				panelRestored.SetBounds(0, 0, this.Width, this.Height);
			}
			else
			{
				// In collapsed mode only toolStrip2 shows, with its width and a fixed height of
				// 150.
				SetDesktopBounds(masterDialogX - toolStrip2.Width, masterDialogY, toolStrip2.Width, 150);
				panelMinimalized.SetBounds(0, 0, this.Width, this.Height);
			}
		}

		private void TabCtrlSelectorForm_Load(object sender, EventArgs e)
		{
			listBox1.ItemHeight = listBoxItemHeight;
			SetIdealSize();

			// Mouse polling starts only after load, so CheckMousePos never runs before the first
			// layout.
			timerMousePosChecking.Start();
		}

		private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index >= 0)
			{             
            Rectangle Rect = e.Bounds;
				// The item is painted into an off-screen bitmap, then copied onto the list in one
				// step.
				Bitmap bmp = new Bitmap(Rect.Width, e.Bounds.Height);

				Graphics g = Graphics.FromImage(bmp);

				Rectangle itemRect = e.Bounds;
				itemRect.Offset(-e.Bounds.X, -e.Bounds.Y);

            // A hovered item that is not selected gets a highlight outline. A selected item is
            // filled with the highlight colour.
            if (mouseOverItem == e.Index && (e.State & DrawItemState.Selected) == 0)
            {
               using (SolidBrush Back = new SolidBrush(e.BackColor))
                  g.FillRectangle(Back, itemRect);
               e.DrawBackground();
               g.DrawRectangle(SystemPens.Highlight,
                  itemRect.X, itemRect.Y, itemRect.Width - 1, itemRect.Height - 1);
            }
            else
            {
				    using (SolidBrush Back = new SolidBrush((e.State & DrawItemState.Selected) != 0 ? SystemColors.Highlight : e.BackColor))
				        g.FillRectangle(Back, itemRect);
            }

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;

				// Centres the text vertically: with ItemHeight 28 and a 13 px line, the offset is
				// 7.5, which Convert.ToInt32 rounds to 8.
				float lineHeight = e.Font.GetHeight(g.DpiY);
				using (SolidBrush Fore = new SolidBrush(e.ForeColor))
					g.DrawString(listBox1.Items[e.Index].ToString(), e.Font, Fore, new Point(horzMargin + itemRect.Left, Convert.ToInt32((listBox1.ItemHeight - lineHeight) / 2.0) + itemRect.Top), sf);

				e.Graphics.DrawImage(bmp, e.Bounds.X, e.Bounds.Y);
				sf.Dispose();
				g.Dispose();
				bmp.Dispose();
         }
		}

		private int GetMaxItemWidth()
		{
			int max = 0;

			// Each entry's ToString() is measured in the list font, and the widest result is kept.
			foreach (object s in listBox1.Items)
			{
				using (Graphics g = this.CreateGraphics())
				{
					SizeF dim = g.MeasureString(s.ToString(), listBox1.Font);
					max = Convert.ToInt32(Math.Max(dim.Width, max));
				}
			}

			// Adds 20 px of padding. An empty list returns 20, which SetIdealSize then raises to
			// minListBoxWidth (60).
			return (max + horzMargin + 10);
		}

		#region ITabControlSelectorDialog Members

		/// <summary>
		/// Returns the connection on which the handling of the change will be done. 
		/// </summary>
		protected virtual ConnectionPoint GetConnectionPoint()
		{
			// A null result makes selection changes and pointer checks use the callbacks field
			// instead.
			return null;
		}
		#endregion

		#region accessors
		/// <summary>
		/// The listbox to show.
		/// </summary>
		protected ListBox ItemList
		{
			get
			{
				return listBox1;
			}
		}
		#endregion

		#region Mouse Handling

		private bool bMouseDown;

      private Point lastMousePt;
		private Point lastWindowPt;

		private void TabCtrlSelectorForm_MouseMove(object sender, MouseEventArgs e)
		{
			if (bMouseDown)
         {
            // Example: the window is at (100,50) and the press was at client (10,5), stored as
            // screen (110,55). A move to client (15,5) is screen (115,55), which moves the window
            // to (105,50).
            this.SetDesktopLocation(
               lastWindowPt.X + (e.X + this.DesktopLocation.X - lastMousePt.X),
               lastWindowPt.Y + (e.Y + this.DesktopLocation.Y - lastMousePt.Y));
         }
		}

		private void TabCtrlSelectorForm_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) != 0)
			{
				bMouseDown = true;
				lastWindowPt = DesktopLocation;
				// The pointer position is converted from client to screen coordinates, so later
				// moves are measured independently of the window's own motion.
				lastMousePt = e.Location;
				lastMousePt.Offset(DesktopLocation);
			}
		}

		private void TabCtrlSelectorForm_MouseUp(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) != 0)
			{
				bMouseDown = false;
			}
		}
		#endregion

		#region ToolBar Handling

		private void UpdateToolBar()
		{
			// The exact equality works for percents loaded from the registry, since 100, 75, 50
			// and 25 divided by 100 give these constants exactly. Any other percent leaves no item
			// checked.
			toolStripMenuItemTransparencyNone.Checked = opacityFromSettings == transparencyNoneFactor;
			toolStripMenuItemTransparencyLow.Checked = opacityFromSettings == transparencyLowFactor;
			toolStripMenuItemTransparencyMedium.Checked = opacityFromSettings == transparencyMediumFactor;
			toolStripMenuItemTransparencyHigh.Checked = opacityFromSettings == transparencyHighFactor;
		}
		#endregion

		#region properties
		bool bSelectorShown;

		/// <summary>
		/// true if the tab control selector is shown, otherwise false.
		/// </summary>
		protected bool SelectorShown
		{
			get
			{
				return bSelectorShown;
			}
			set
			{
				// Both panels are toggled together so that exactly one of them is visible, then
				// the form is laid out again for the new mode.
				if (value)
				{
					bSelectorShown = true;
					panelMinimalized.Visible = false;
					panelRestored.Visible = true;
				}
				else
				{
					bSelectorShown = false;
					panelMinimalized.Visible = true;
					panelRestored.Visible = false;
				}

				SetIdealSize();
			}
		}
		#endregion

		#region Event Handling

		#region ListBox handling
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
            // Because the first block updates lastSelectedIndex, the second block's condition
            // fails afterwards. Only one sink is told of each change, and the connection point
            // takes precedence.
            if ((GetConnectionPoint() != null) && (GetConnectionPoint().Callbacks != null) && (listBox1.SelectedIndex != lastSelectedIndex))
            {
                lastSelectedIndex = listBox1.SelectedIndex;
                // When callbacks are suppressed, the index is still recorded, so that selection
                // will not be reported later either.
                if (!bDoNotCallCallbacks)
                {
                    GetConnectionPoint().Callbacks.OnSelectionChange(listBox1.SelectedIndex);
                }
            }

            if ((callbacks != null) && (listBox1.SelectedIndex != lastSelectedIndex))
            {
                lastSelectedIndex = listBox1.SelectedIndex;
                if (!bDoNotCallCallbacks)
                {
                    callbacks.OnSelectionChange(listBox1.SelectedIndex);
                }
            }
        }
		#endregion

		#region ToolStrip handling
		private void toolStripButton2_Click(object sender, EventArgs e) // restore button of minimized selector dialog
		{
			SelectorShown = true;
			SaveSettings();
		}

		private void toolStripButton3_Click(object sender, EventArgs e) // minimize button of restored selector dialog
		{
			SelectorShown = false;
			SaveSettings();
		}

		private void toolStrip2_MouseMove(object sender, MouseEventArgs e)
		{
		}

		private void mostRecentOnTopToolStripMenuItem_Click(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Full opacity is the auto-hide mode: CheckMousePos then collapses and expands the
		/// selector from the pointer position.
		/// </summary>
		bool IsAutohideMode()
		{
			return opacityFromSettings == transparencyNoneFactor;
		}

		private void toolStripMenuItemTransparencyNone_Click(object sender, EventArgs e)
		{
			// Choosing no transparency switches auto-hide on and collapses the selector at once.
			// It will expand again on hover.
			Opacity = opacityFromSettings = transparencyNoneFactor;
			SelectorShown = false;
			SaveSettings();
		}

		private void toolStripMenuItemTransparencyHigh_Click(object sender, EventArgs e)
		{
			Opacity = opacityFromSettings = transparencyHighFactor;
			SaveSettings();
		}

		private void toolStripMenuItemTransparencyMedium_Click(object sender, EventArgs e)
		{
			Opacity = opacityFromSettings = transparencyMediumFactor;
			SaveSettings();
		}

		private void toolStripMenuItemTransparencyLow_Click(object sender, EventArgs e)
		{
			Opacity = opacityFromSettings = transparencyLowFactor;
			SaveSettings();
		}

		private void toolTransparency_DropDownOpened(object sender, EventArgs e)
		{

		}

		private void toolStripButton1_DropDownOpened(object sender, EventArgs e)
		{
			UpdateToolBar();
		}
		#endregion
		#region control handling
		private void listBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// Note that ALT-F4 apparently is not going to arrive at the PreviewKeyDown event handler.
			if (e.KeyCode == Keys.F4 && e.Alt == true)
			{
				// This stops Alt+F4 from closing the selector while the list has focus.
				e.SuppressKeyPress = true;
			}
		}
		#endregion

		#region List Handling
		private void listBox1_MouseLeave(object sender, EventArgs e)
		{
			int oldMouseOverItem = mouseOverItem;
			mouseOverItem = -1;

			// Only the previously hovered item is repainted to remove its outline, before
			// notifying that the pointer has left.
			if (oldMouseOverItem >= 0)
			{
				listBox1.Invalidate(listBox1.GetItemRectangle(oldMouseOverItem));
			}

			NotifyOutsideTCS();
		}

		private void listBox1_MouseMove(object sender, MouseEventArgs e)
		{
			int oldMouseOverItem = mouseOverItem;
			int hoveringIndex = this.listBox1.IndexFromPoint(e.Location);

			if (hoveringIndex != -1)
			{
				mouseOverItem = hoveringIndex;
			}
			else
			{
				mouseOverItem = -1;
			}

			// Only the items whose hover state changed are repainted: the old one and the new one.
			if (oldMouseOverItem != mouseOverItem)
			{
				if (oldMouseOverItem >= 0)
				{
					listBox1.Invalidate(listBox1.GetItemRectangle(oldMouseOverItem));
				}

				if (mouseOverItem >= 0)
				{
					listBox1.Invalidate(listBox1.GetItemRectangle(mouseOverItem));
				}
			}

			NotifyInsideTCS();
		}

		private void listBox1_MouseEnter(object sender, EventArgs e)
		{
			NotifyInsideTCS();
		}
		#endregion

		#endregion

		#region highlight timer

		void UpdateHighlight(bool bSet)
		{
			if (bSet)
			{
				ResetHighlightOffTimer();
				// The form is raised to at least 0.99 opacity while the pointer is over it.
				// timerFormHighlightOff_Elapsed later restores opacityFromSettings.
				Opacity = Math.Max(0.99, opacityFromSettings); // make visible
			}
			else
			{
				SetHighlightOffTimer();
			}
		}

		void ResetHighlightOffTimer()
		{
			timerFormHighlightOff.Stop();
		}

		void SetHighlightOffTimer()
		{
			// A timer that is already running is not restarted, so repeated leave events do not
			// push the fade-back later.
			if (!timerFormHighlightOff.Enabled)
			{
				timerFormHighlightOff.Start();
			}
		}

		private void NotifyInsideTCS()
		{
			UpdateHighlight(true);

			// In auto-hide mode, hovering the collapsed strip expands the selector.
			if (IsAutohideMode() && !SelectorShown)
			{
				SelectorShown = true;
			}
		}

		private void NotifyOutsideTCS()
		{
			UpdateHighlight(false);
		}

		private void NotifyInside()
		{
			// The pointer is over the host dialog or the selector, so the pending collapse is
			// cancelled.
			timerAutoHide.Stop();
		}

		private void NotifyOutside()
		{
			// Starts the one-shot 500 ms collapse only if it is not already counting down.
			if (!timerAutoHide.Enabled)
			{
				timerAutoHide.Start();
			}
		}

		#endregion

		#region TCS Mouse Move
		private void panelRestored_MouseEnter(object sender, EventArgs e)
		{
			NotifyInsideTCS();
		}

		private void panelRestored_MouseLeave(object sender, EventArgs e)
		{
			NotifyOutsideTCS();
		}

		private void toolStrip2_MouseEnter(object sender, EventArgs e)
		{
			NotifyInsideTCS();
		}

		private void toolStrip2_MouseLeave(object sender, EventArgs e)
		{
			NotifyOutsideTCS();
		}

		private void toolStrip1_MouseEnter(object sender, EventArgs e)
		{
			NotifyInsideTCS();
		}

		private void toolStrip1_MouseLeave(object sender, EventArgs e)
		{
			NotifyOutsideTCS();
		}

		private void panelRestored_MouseMove(object sender, MouseEventArgs e)
		{
			NotifyInsideTCS();
		}

		private void toolStrip1_MouseMove(object sender, MouseEventArgs e)
		{
			NotifyInsideTCS();
		}
		#endregion

		#region TabCtrlSelectorForm_FormClosing

		private void TabCtrlSelectorForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		    // The timers are stopped so that no Elapsed handler runs against a closing form.
		    timerAutoHide.Stop();
		    timerFormHighlightOff.Stop();
			timerMousePosChecking.Stop();
		}
		#endregion

		private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{

		}

		[SuppressMessage("Microsoft.Reliability", "CA2005:CallSetLastErrorBeforePInvoke", Justification = "Ok because no specific error checking is implemented in this case")]
		void CheckMousePos()
		{
			// Polling acts only in auto-hide mode. In every other mode the selector stays in
			// whatever state the user chose.
			if (IsAutohideMode())
			{
				bool pointOverDlg = false;

				try
				{
					// The callback decides whether the pointer is over the master dialog. The host's
					// sink is the connection point's when it connected through Advise, as in
					// listBox1_SelectedIndexChanged. An access violation raised from it counts as
					// not over the dialog.
					ITabControlSelectorCallbacks sink = (GetConnectionPoint() != null && GetConnectionPoint().Callbacks != null) ? GetConnectionPoint().Callbacks : callbacks;
					pointOverDlg = sink.IsPointOverDialog(Cursor.Position.X, 
                                                              Cursor.Position.Y);
				}
				catch (AccessViolationException) { }

				// The selector stays open while the pointer is over either the host dialog or the
				// selector itself.
				if (pointOverDlg || IsPointOverTcs())
				{
					NotifyInside();
				}
				else
				{
					NotifyOutside();
				}
			}

            // The minimize button is disabled while in auto-hide mode, and enabled again when
            // leaving it.
            if (IsAutohideMode() && toolStripButton3.Enabled)
            {
                // deactivate button while in autohide mode
                toolStripButton3.Enabled = false;
            }

            if (!IsAutohideMode() && !toolStripButton3.Enabled)
            {
                // activate button when not anymore in autohide mode
                toolStripButton3.Enabled = true;
            }
		}

        private bool IsPointOverTcs()
		{
            Point p = Cursor.Position;
            IntPtr ControlAtThisMouse;
            try
            {
                ControlAtThisMouse = WindowFromPoint(p);
            }
            catch (TypeLoadException)
            {
                // No user32 (Mono): the pointer is tested against the selector's own bounds.
                return DesktopBounds.Contains(p);
            }

			// Walks from the window under the pointer up through its parents. A match with the
			// form's handle means the pointer is over the selector or one of its child controls.
			for (IntPtr hwnd = ControlAtThisMouse;
				(hwnd != IntPtr.Zero);
				hwnd = GetParent(hwnd))
			{
				if (hwnd == hHandle)
				{
					return true;
				}
			}

			return false;
		}

        protected bool bDoNotCallCallbacks;

        protected ITabControlSelectorCallbacks callbacks;

		private void timerMousePosChecking_Elapsed(object sender, ElapsedEventArgs e)
		{
			CheckMousePos();
		}

		private void timerAutoHide_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Collapses the selector after 500 ms without the pointer over the host dialog or the
			// selector.
			if (SelectorShown)
			{
				SelectorShown = false;
			}

			timerAutoHide.Stop();
		}

		private void timerFormHighlightOff_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Ends the hover highlight by returning to the user's chosen opacity.
			Opacity = opacityFromSettings;
		}
	}
}

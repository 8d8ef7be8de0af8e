/*
 * Exposes a Windows Forms selector to COM hosts through ITabControlSelector. The host creates it
 * with a parent window handle, fills and selects list items, and reports the master dialog's
 * position, which is turned into a working-area offset for sizing. Callbacks can arrive in two
 * ways: SetCallbacks stores an interface directly, while FindConnectionPoint hands out the single
 * ConnectionPoint built in the constructor, which is also the one the base form gets from
 * GetConnectionPoint.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Common.DTabControlSelector
{
  [ClassInterface(ClassInterfaceType.None), Guid("AC3907A5-614C-4dbe-8A78-8FFDA3C6D8AE")]
  public class TabControlSelector : Resources.Dialogs.TabCtrlSelectorForm, ITabControlSelector, System.Runtime.InteropServices.ComTypes.IConnectionPointContainer
  {
	  public TabControlSelector()
	  {
	    connectionPoint = new ConnectionPoint(this);
	  }
	
		#region ITabControlSelector Members

    public void MasterDialogMoved(int xNew, int yNew, int cyNew)
    {
      masterDialogHeight = cyNew;

      Rectangle workingArea = Screen.GetWorkingArea(this);

      // Converts desktop coordinates to offsets within the screen's working area: with Left 0, Top
      // 40 and a move to (300, 200), SetIdealSize receives (300, 160).
      SetIdealSize(xNew - workingArea.Left, yNew - workingArea.Top);
		}

		public void CreateSelector(IntPtr hParentOwner)
		{
      // FromHandle yields null for a handle that is not a Windows Forms control, and Show then
      // opens the form without an owner.
      IWin32Window parentOwner = Control.FromHandle(hParentOwner);
      Show(parentOwner);

      ApplySettings();
		}

		public bool IsSelectorShown()
		{
			return SelectorShown;
		}

    public void DestroySelector()
    {
      bClosingBlocked = false;
      Close();
    }

    public void AddItem(string strLabel)
    {
      ItemList.Items.Add(strLabel);
      SetIdealSize();
    }

		public void DeleteAllItems()
		{
      ItemList.Items.Clear();
      SetIdealSize();
		}

    public void SelectItem(int nItem)
    {
      // Out-of-range indices, including -1, are ignored, so this cannot clear the selection. The
      // finally block resets bDoNotCallCallbacks even if the assignment throws.
      if (nItem < ItemList.Items.Count && nItem >= 0)
      {
        try
        {
          bDoNotCallCallbacks = true;
          ItemList.SelectedIndex = nItem;
        }
        finally
        {
          bDoNotCallCallbacks = false;
        }
      }
    }

    public int GetCurrentSelItem()
		{
			return ItemList.SelectedIndex;
		}

		public void SetCallbacks(ITabControlSelectorCallbacks callbacks_)
		{
			callbacks = callbacks_;
		}

		#endregion // ITabControlSelector Members
    
    #region IConnectionPointContainer Members

    public void EnumConnectionPoints(out System.Runtime.InteropServices.ComTypes.IEnumConnectionPoints ppEnum)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Only the callback interface GUID gets the connection point. Any other GUID fails with
    /// CONNECT_E_NOCONNECTION.
    /// </summary>
    public void FindConnectionPoint(ref Guid riid, out System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP)
    {
      if (riid == typeof(ITabControlSelectorCallbacks).GUID)
      {
        ppCP = connectionPoint;
      }
      else
      {
        ppCP = null;
        throw new System.Runtime.InteropServices.COMException("No connection point for this interface.", unchecked((int)0x80040200));
      }
    }

    #endregion

  	protected override ConnectionPoint GetConnectionPoint()
		{
			return connectionPoint;
		}

		#region Data

		private ConnectionPoint connectionPoint;

		#endregion // Data
	}
}

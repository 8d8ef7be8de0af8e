/*
 * Declares the COM contracts between a host and the tab selector: a dual interface that the host
 * drives, an IUnknown callback interface through which the selector reports selection changes and
 * asks whether a point is over the dialog, and a dual interface that sets the resource language.
 */
using System;
using System.Runtime.InteropServices;


namespace Autodesk.Common.DTabControlSelector
{
	[InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("512A55F4-2FC4-4039-8EFE-7C453CAB979A")]
	public interface ITabControlSelector
	{
    void MasterDialogMoved(int xNew, int yNew, int cyNew);
    void CreateSelector(IntPtr hParentOwner);
		bool IsSelectorShown();
    void DestroySelector();

    void AddItem(string strLabel);
		void DeleteAllItems();
    void SelectItem(int nItem);
		int  GetCurrentSelItem();

		void SetCallbacks(ITabControlSelectorCallbacks callbacks);
	}

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6C9227A5-D356-4458-AF3E-7F5B5E27C913")]
	public interface ITabControlSelectorCallbacks
	{
    [DispId(1)]
    void OnSelectionChange(int nItem);
    [DispId(2)]
    bool IsPointOverDialog(int nDesktopX, int nDesktopY);
	}

    [InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("E93C3A8B-C5C6-4a57-88F2-C7DB9C61BDE9")]
    public interface ITabControlSelectorDummy
    {
        void InitLang(int langCode);
    }
}

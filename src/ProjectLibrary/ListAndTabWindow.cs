/*
 * List window whose second pane shows either a DBItemTabInListWindow for one item or a multi-edit
 * dialog, with a search box in the toolbar. SetEditSingleView swaps the pane-2 client and records
 * the mode in lSingleEditMode, which QueryClose reads to know which pane to ask. Add and Delete
 * keep the tab window in step with the list, and Notify routes save events from the panes to
 * _UpdateItem. _AddSearchBanner must run before Show or an F3 press, since it alone creates oSLE.
 */
using VO;
using XSharp;
using array = XSharp.__Array;
using static XSharp.RT.Functions;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using static Library_XSharp.Functions;
using Domain;
using static VOWin32APILibrary.Functions;

public class ListAndTabWindow : DBRecordListWindow2
{
    protected OneBandSearchSLE oSLE;

    public ListAndTabWindow()
    {
    }

    public ListAndTabWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, string cListHeader = null)
        : base(oOwner, oProject, cListHeader)
    {
    }
    protected DBItemTabInListWindow oTabWindow;
    protected bool lUserCanDeleteFromList;
    protected bool lUserCanEdit;
    protected bool lEnableMultipleEdit;
    protected MultipleDBItemDetailDialog oMultiEditDialog;
    protected bool lSingleEditMode;
    protected DBRecord oLastChangedItem;
    public virtual void _AddSearchBanner(params __Usual[] a)
	{

		// The search box is created with the toolbar as its parent and then added to the toolbar
		// as a band.
		oSLE = new OneBandSearchSLE(
        this ,
        ToolBar ,
        -1 ,
        new Point(255 , 4) ,
        new Dimension(60 , 40));
        oSLE.SetStyle(WS_BORDER , false);
        oSLE.SetStyle(ES_WANTRETURN , false);
        oSLE.SetCueBanner(Language.GetLang("LANG_F3_BRINGS_YOU_HERE"));
        oSLE.Show();

        ToolBar.AddBand(h._searchband , oSLE , -1 , 180 , 20 , Language.GetLang("LANG_SEARCH"));

        return;
	}




	public override void Add(DBRecord oDBRecord)
	{
		// Switching to single view first puts the tab window in pane 2, before the item is shown
		// in it.
		SetEditSingleView(true);
		base.Add(oDBRecord);
		if (IsInstanceOfUsual(oDBRecord , h._dbitem))
		{
			DBItem oItem = (DBItem)oDBRecord;
			oTabWindow.NewItemAdded(oItem);
		}

        return;
	}



	public override void Delete(params __Usual[] a)
	{
		if (lUserCanDeleteFromList)
		{
			base.Delete();
			// When the last row is deleted, the tab window is loaded with NIL, which
			// DBItemTabInListWindow.Load turns into disabled, read-only tabs.
			if (oListView.ItemCount == 0)
			{
				SetEditSingleView(true);
				oTabWindow.Load(__Usual._NIL , true);
            }
        }

        return;
	}




	public override __Usual Notify(params __Usual[] a)
	{
		var sEvent = a != null && a.Length > 0 ? a[0] : default;
		var uExtra = a != null && a.Length > 1 ? a[1] : default;
		if (sEvent == h._save && ! Empty(uExtra) && IsObject(uExtra))
		{
			_UpdateItem((DBRecord)uExtra, h._update);
        }

        return NIL;
	}




	public override void OnKeyDown(params __Usual[] a)
	{
		var oControl = a != null && a.Length > 0 ? a[0] : default;
		var wKeyCode = a != null && a.Length > 1 ? (int)a[1] : default;
		base.OnKeyDown(oControl , wKeyCode);
		if (wKeyCode == VK_F3)
		{
			oSLE.SetFocus();
        }
		// Key code 67 with Ctrl held copies only for users with write rights on equipment; adding
		// Shift switches to CopyMultiple. GetKeyState is negative while a key is down.
		if (wKeyCode == 67 && GetKeyState(VK_CONTROL) < 0 && ( oProject.User.EquipmentRights == PermissionLevel.Write ))
		{
			if (GetKeyState(VK_SHIFT) < 0)
			{
				CopyMultiple();
            }
			else
			{
				Copy();
            }
        }

        return;
	}




	public override __Usual QueryClose(params __Usual[] a) 
	{
		var oEvent = a != null && a.Length > 0 ? a[0] : default;
		// If neither pane is active, lQueryOk stays true and only the base decides. The
		// base QueryClose always runs, because the non-short-circuit & does not skip it.
		bool lQueryOk = true;
		if (lSingleEditMode) 
        {
			lQueryOk = (bool)oTabWindow.QueryClose(oEvent);
        }
		else if (lEnableMultipleEdit)
		{
			lQueryOk = (bool)oMultiEditDialog.QueryClose(oEvent);
        }

		return (bool)base.QueryClose(oEvent) & lQueryOk;
    }



	public virtual void Search(string cSearch)
	{
		Library_XSharp.Functions.DebugOutput("ERROR: Search must be overwritten");
		// Without an override, a search empties the list and redraws it.
		aItems = new array();
		base.RefreshListView();

        return;
	}





	public virtual void SetEditSingleView(bool lToSingleView)
	{
		// A call for the mode already in effect does nothing. When leaving single view with
		// lEnableMultipleEdit unset, the flag changes but pane 2 keeps its client.
		if (lToSingleView == lSingleEditMode)
		{
			return;
		}

        lSingleEditMode = lToSingleView;
		if (lToSingleView)
		{
			SetPaneClient(oTabWindow, 2);
		}
		else if (lEnableMultipleEdit)
		{
			SetPaneClient(oMultiEditDialog, 2);

		}
        return;
	}
	public override __Usual Show(params __Usual[] a)
	{
		var n = a != null && a.Length > 0 ? a[0] : default;
		base.Show(n);
		oSLE.SetFocus();
		return NIL;
    }
}

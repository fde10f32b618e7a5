/*
 * Consignation equipment gets its status changes, edits and removals through menus, Ctrl+digit
 * shortcuts and dialogs. ConsignationMenu appends one status item per option from the project's
 * consignation manager and fills a HashMap mapping both the new menu item id and the option's
 * digit to the status text. ConsignationStatusListManager receives such a map and resolves either
 * a menu id or a Ctrl+digit key to a status, which it writes to each selected record of its list
 * window before saving and refreshing the row. Most entry points return early when the user's
 * ConsignationRights value is above 1.
 */
using galteNix;
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Domain;
using VO;
using XSharp;
using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using Room = Torvoza.Galtenix.Classes.Room;
using VOWin32APILibrary;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public partial class ConsignationMenu : ContextMenu
{
	/// <summary>
	/// Keys are uint menu item ids and shortcut digits, values are status strings. It stays null
	/// until AddStatusMenus runs, and StatusMenuIdMap returns whatever it holds.
	/// </summary>
	protected HashMap oHM;

	public virtual HashMap StatusMenuIdMap { get { return oHM; } }

	/// <summary>ConsignationMenu(aIDs, oProject, nPermissionGroup, nType): as ContextMenu.</summary>
	public ConsignationMenu(params __Usual[] args) : base(args)
	{
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void AddStatusMenus(params __Usual[] args)
	{
		// Users above right level 1 get no status items, but the map is still created empty so
		// lookups in it find nothing.
		if ((Int32)oProject.User.ConsignationRights > 1)
		{
			oHM = new HashMap(1);
			return;
		}
		__Array i = ((ConsignationManager)(object)oProject.ConsignationManager).ConsignationEquipmentStatusOptions;
		uint l;
		uint o = ALen(i);
		// Each option adds two entries, one for its menu id and one for its digit, so the capacity
		// is twice the option count.
		oHM = new HashMap(o * 2u);
		if (o > 0u)
		{
			oMenu.AppendItem(-1);
			for (l = 1u; l <= o; l++)
			{
				// Add submenu item and Ctrl-key shortcut to hashmap as status menu and status key
				oHM.Put((uint)AddItem((string)((__Usual)(Language.GetLang("LANG_SET_STATUS_TO") + ": ") + i[(int)l - 1] + "\t" + " (Ctrl + " + AsString(l) + ")"), new __Symbol("NotAnExistingMethodThisMustBeCoughtInMenuCommand"), 1, true), i[(int)l - 1]);
				// The 1-based position is the shortcut digit. For example, the third option is
				// stored under 3, which OnKey reaches with Ctrl+3. Only positions 1 to 9 can be
				// reached that way.
				oHM.Put(l, i[(int)l - 1]);
			}
		}
	}
}

public class ConsignationOccurrenceSplitWindow : PurchaseOccurrenceSplitWindow
{
	/// <summary>
	/// ConsignationOccurrenceSplitWindow(oOwner, oProject): the consignation order's articles (ConsignationArticleWindow)
	/// above the equipment in rooms of the article selected there (ConsignationEquipmentWindow).
	/// </summary>
	public ConsignationOccurrenceSplitWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		// One column of two panes: articles in pane 1 above equipment in pane 2.
		this.Layout = new Dimension(1, 2);
		this.oArticleWin = new ConsignationArticleWindow(new __Usual(this), new __Usual(oProject), null);
		this.oOccurrenceWin = new ConsignationEquipmentWindow(new __Usual(this), new __Usual(oProject), null);
		// The two windows are linked both ways so a selection in one can drive the other.
		this.oOccurrenceWin.ArticleWin = this.oArticleWin;
		this.oArticleWin.OccurrenceInItemWin = this.oOccurrenceWin;
		this.SetPaneClient(oArticleWin, 1);
		this.SetPaneClient(oOccurrenceWin, 2);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oFocusChangeEvent" })]
	public override __Usual FocusChange(params __Usual[] args)
	{
		__Usual oFocusChangeEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		base.FocusChange(oFocusChangeEvent);

		// Gaining focus is passed on to the article pane.
		if (!Empty(oFocusChangeEvent) && (bool)IVarGet(__Usual.ToObject(oFocusChangeEvent), "GotFocus") && !Empty(oArticleWin))
		{
			oArticleWin.SetFocus();
		}
		return __Usual._NIL;
	}

	public override bool Load(LevelItem oLI, bool lForceReload)
	{
		((ConsignationEquipmentWindow)(object)oOccurrenceWin).Order = oLI;
		return base.Load(oLI, lForceReload);
	}
}

public class ConsignationOccurrenceTopWindow : VO.DialogWindow
{
	protected Project oProject;
	protected ConsignationArticleWindow oArticleWin;

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void EditAll(params __Usual[] args)
	{
		if ((Int32)oProject.User.ConsignationRights > 1)
		{
			return;
		}
		if (Empty(oArticleWin.Order))
		{
			return;
		}
		ConsignationEquipmentDetailDialog oDlg;
		oDlg = new ConsignationEquipmentDetailDialog(this, oProject);
		// The whole order's equipment is wrapped as one accumulated record so the dialog edits it
		// in a single multiple-edit pass.
		oDlg.LoadMultiple(new __Array(new __Usual[] { new ConsignationOrderLevelEquipmentAccumulated(__Usual._NIL, oArticleWin.Order, oProject) }));
		oDlg.Show(3);
		// The articles are refreshed only when the dialog ends with result 1.
		if (oDlg.Result == 1)
		{
			oArticleWin.Refresh();
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oRE" })]
	public override __Usual Resize(params __Usual[] args)
	{
		__Usual oRE = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		base.Resize(oRE);

		if (Empty(oRE))
		{
			return __Usual._NIL;
		}
		// Once the owner's canvas is taller than 30, pane 1 is pinned to a height of 26 and a
		// width of the canvas width plus 30.
		if (IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Height") > 30)
		{
			__InternalSend(this.Owner, "SetPaneSize", new __Usual[] { new VO.Dimension(IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "CanvasArea")), "Width") + 30, 26), 1 });
		}
		return __Usual._NIL;
	}
}

public class ConsignationStatusListManager
{
	/// <summary>
	/// Windows virtual-key code of the Ctrl key.
	/// </summary>
	private const int VK_CONTROL = 0x11;

	protected HashMap oStatusMenuIdMap;
	protected Project oProject;
	protected DBRecordListWindow oListWin;

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oProject", "oListWin", "oStatusMenuIdMap" })]
	public ConsignationStatusListManager(params __Usual[] args)
	{
		int nArgs = args != null ? args.Length : 0;
		oProject = (Project)__Usual.ToObject(nArgs >= 1 ? args[0] : __Usual._NIL);
		oListWin = (DBRecordListWindow)__Usual.ToObject(nArgs >= 2 ? args[1] : __Usual._NIL);
		oStatusMenuIdMap = (HashMap)__Usual.ToObject(nArgs >= 3 ? args[2] : __Usual._NIL);
	}

	public virtual bool MenuCommand(MenuCommandEvent oMCE)
	{
		if (Empty(oMCE))
		{
			return false;
		}
		// The cast matches the uint keys stored by AddStatusMenus.
		if (oStatusMenuIdMap.ContainsKey((uint)oMCE.ItemID))
		{
			return SetStatus((string)oStatusMenuIdMap.Get((uint)oMCE.ItemID));
		}
		return false;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "wKeyCode" })]
	public virtual bool OnKey(params __Usual[] args)
	{
		__Usual wKeyCode = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		if ((Int32)oProject.User.ConsignationRights > 1)
		{
			return false;
		}
		// GetKeyState is negative while Ctrl is held, and codes 49 to 57 are the characters '1' to
		// '9'. For example, 51 becomes "3" through Chr and then 3 through Val, which is then
		// looked up in the map.
		if (VOWin32APILibrary.Functions.GetKeyState(VK_CONTROL) < 0 && wKeyCode >= 49 && wKeyCode <= 57)
		{
			uint i = (uint)Val(XSharp.Core.Functions.Chr((uint)wKeyCode));
			if (oStatusMenuIdMap.ContainsKey(i))
			{
				return SetStatus((string)oStatusMenuIdMap.Get(i));
			}
		}
		return false;
	}

	public virtual bool Open(bool lForceMultipleEdit)
	{
		ConsignationEquipmentDetailDialog oDlg;
		if ((Int32)oProject.User.ConsignationRights > 1)
		{
			return false;
		}
		__Array aSelected = oListWin.GetSelectedDBRecords();
		uint l;
		uint o = ALen(aSelected);
		if (o == 0u)
		{
			return false;
		}
		oDlg = new ConsignationEquipmentDetailDialog(oListWin, oProject);
		// A single record opens in normal edit mode unless multiple edit is forced. Otherwise
		// every selected record is edited together.
		if (o == 1u && !lForceMultipleEdit)
		{
			oDlg.Load((DBRecord)__Usual.ToObject(aSelected[0]), true);
		}
		else
		{
			oDlg.LoadMultiple(aSelected);
		}
		oDlg.Show(3);
		if (oDlg.Result == 1)
		{
			// After confirmation, each selected row is redrawn from its record.
			for (l = 1u; l <= o; l++)
			{
				oListWin._UpdateItem((DBRecord)__Usual.ToObject(aSelected[(int)l - 1]), new __Symbol("Update"));
			}
			return true;
		}
		return false;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual bool RemoveFromConsignation(params __Usual[] args)
	{
		DBItem oItem;
		uint l;
		uint o;
		if ((Int32)oProject.User.ConsignationRights > 1)
		{
			return false;
		}
		__Array aSelected = oListWin.GetSelectedDBRecords();
		o = ALen(aSelected);
		// The warning box appears only when something is selected, and the method returns false if
		// the user declines.
		if (o > 0u
			&& YesNoBox(Language.GetLang("LANG_CONFIRM_CONTINUE"), Language.GetLang("LANG_REMOVE_FROM_CONSIGNATION_WARNING"), oListWin))
		{
			ShowWaitCursor();
			for (l = 1u; l <= o; l++)
			{
				oItem = (DBItem)__Usual.ToObject(aSelected[(int)l - 1]);
				// Removing from consignation means clearing the Received flag and saving each
				// record.
				IVarPut(oItem, "Received", false);
				Send(oItem, new __Symbol("Save"));
				oListWin._UpdateItem(oItem, new __Symbol("Update"));
			}
			ShowNormalCursor();
			return true;
		}
		return false;
	}

	public virtual bool SetStatus(string cStatus)
	{
		if ((Int32)oProject.User.ConsignationRights > 1)
		{
			return false;
		}
		ShowWaitCursor();
		DBItem oItem;
		uint l;
		__Array aSelected = oListWin.GetSelectedDBRecords();
		uint o = ALen(aSelected);
		for (l = 1u; l <= o; l++)
		{
			oItem = (DBItem)__Usual.ToObject(aSelected[(int)l - 1]);
			IVarPut(oItem, "Status", cStatus);
			// Only rows whose save succeeds are refreshed.
			if (oItem.Save())
			{
				oListWin._UpdateItem(oItem, new __Symbol("Update"));
			}
		}
		ShowNormalCursor();
		// The result is true whenever records were selected, even if some saves failed.
		return o != 0u;
	}
}

public class ConsignationExcelUpdaterDialogStarter
{
	private Project oProject;
	private EquipmentListType oListType;
	private ListWindowCommon oListWindow;
	private Room oRoom;

	/// <summary>
	/// The dialog service calls this factory with the parent handle. The parameters are ignored and
	/// the dialog uses the project stored by Start.
	/// </summary>
	public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
	{
		return new ConsignationExcelUpdaterDialog(oParentPointer, oProject);
	}

	public virtual void Start(Project oProject)
	{
		// The project is stored before the dialog is shown because BuildWindow reads it.
		this.oProject = oProject;
		VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildWindow));
	}
}

/*
 * Shows the breaches a rule check finds in a list window, one row per room and article.
 * CheckProject runs one rule over every root level of the project behind a cancellable progress
 * dialog, and CheckRoom runs the room rules for a single room. MenuInit chooses between
 * DoBuildMenu and DoBuildSubMenu by the class of the menu it gets, and both read the selected row.
 * The items they add lead to EditRFP, EditArticle and EditEquipmentInRoom, or through MenuCommand
 * to a quantity window for the equipment list carried in the item. A separate wrapper passes
 * export, save, close and change queries on to an inner flat window, but only when one is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;

using XSharp;
using VO;

using Domain.Services;

using Library;
using Library_XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using static Library_XSharp.Functions;
using VOGUIClasses;
using Domain;
using static XSharp.RT.Functions;
using static XSharp.Core.Functions;
using static VOGUIClasses.Functions;
using Article = Torvoza.Galtenix.Classes.Article;
using Room = Torvoza.Galtenix.Classes.Room;
using Range = VO.Range;

public partial class RuleRunWindow : ListWindow
{
	/// <summary>
	/// Used for every query parameter, for the room and article managers, and for each Room or
	/// Article built from a row.
	/// </summary>
	protected Project oProject;
	protected int nEditEquipmentAID;

	/// <summary>
	/// RuleRunWindow(oOwner, oProject): the breaches a rule check finds, one row per room and
	/// article, with the context menu DoBuildMenu fills from the row.
	/// </summary>
	public RuleRunWindow(__Usual oOwner, __Usual oProject)
		: base(__Usual.ToObject(oOwner))
	{
		this.oProject = (Project)__Usual.ToObject(oProject);
		// The four column arrays are parallel, with room_id at index 0 and article_id at index 1,
		// so they must keep the same length and order. The field names are the keys the menu and
		// edit methods later read back with GetText.
		aListViewColumFields = new __Array(new __Usual[] { "room_id", "article_id" });
		aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_ROOM") + ":", Language.GetLang("LANG_ARTICLE") + ":" });
		aListViewColumWidth = new __Array(new __Usual[] { 10, 10 });
		aListViewColumType = new __Array(new __Usual[] { "N", "N" });
		BuildListView();
		// The context menu uses group 2, and MenuInit rebuilds its items from the selected row
		// each time it opens.
		oListView.ContextMenu = new RuleRunWindowMenu(this.oProject, 2);
	}


	/// <summary>
	/// lReverse is passed to the SQL function and also chooses between the over- and
	/// under-programmed wording in the caption.
	/// </summary>
	public virtual void CheckProject(int nRuleId, bool lReverse)
	{
		ShowWaitCursor();

		Caption = Language.GetLang("LANG_RESULT_FOR") + " " + Language.GetLang("LANG_SMALL_RULE") + " " +
			AllTrim(Str(nRuleId)) + " " + Language.GetLang("LANG_ON_ALL_ROOMS") + " (" +
			Lower(lReverse ? Language.GetLang("LANG_OVERPROGRAMMED") : Language.GetLang("LANG_UNDERPROGRAMMED")) + ")";

		// Only root levels (parent IS NULL) are queried, and check_rule_in_level is run once for
		// each of them.
		var oQuery = new SQLQuery(
			"SELECT id FROM room_function_structure WHERE parent IS NULL AND project_id=?", new __Array(new __Usual[] { oProject.Number }));

		var oDialog = new ProgressBarMLDialog(this, 320, 200, false, true);

		// The range is the number of root levels, and each finished level advances the bar by one.
		oDialog.Range = new Range(0, oQuery.RowCount);
		oDialog.EnableCancelButton();
		oDialog.Show(3);

		// Processes pending events so the dialog paints before the first query; the call inside
		// the loop lets a Cancel click register before IsCanceled is read.
		ApplicationExec(1);
		while (!oQuery.EOF)
		{
			var oQueryAux = new SQLQuery("SELECT * FROM check_rule_in_level(?,?,?)",
				new __Array(new __Usual[] { oQuery.FieldGet(1), nRuleId, lReverse }));

			// A failed query closes both cursors and the dialog and restores the normal cursor
			// before returning.
			if (!oQueryAux.Success)
			{
				oQueryAux.Close();
				oQuery.Close();
				oDialog.EndDialog();
				ShowNormalCursor();

				return;
			}

			oDialog.AppendProgress(AsString(oQueryAux.RowCount) + " " + Language.GetLang("LANG_ERRORS_FOUND"));
			FillListView(oQueryAux, false);

			ApplicationExec(1);

			// The cancel check comes before AdvanceProgress. With 3 levels and Cancel pressed
			// during the second, both levels' rows are already in the list but the bar has
			// advanced only once.
			if (oDialog.IsCanceled)
			{
				oQueryAux.Close();
				// Breaking skips Skip and AdvanceProgress, and the cleanup after the loop still
				// closes oQuery and the dialog.
				break;
			}

			oQuery.Skip(1);
			oQueryAux.Close();

			oDialog.AdvanceProgress();
		}

		oQuery.Close();
		oDialog.EndDialog();

		ShowNormalCursor();
	}


	/// <summary>
	/// cRoomFuncNo is used only in the caption. The query rows come sorted by article_id.
	/// </summary>
	public virtual void CheckRoom(int nRoomId, string cRoomFuncNo)
	{
		ShowWaitCursor();

		Caption = Language.GetLang("LANG_RESULT_FOR") +
			" " + Language.GetLang("LANG_SMALL_RULE") + ": " + Language.GetLang("LANG_ROOM") +
			" " + cRoomFuncNo;

		var oQuery = new SQLQuery("SELECT * FROM check_rules_in_room2(?) ORDER BY article_id", new __Array(new __Usual[] { nRoomId }));

		// On failure the window stays hidden and the normal cursor is restored.
		if (!oQuery.Success)
		{
			oQuery.Close();
			ShowNormalCursor();

			return;
		}

		// On success the rows are filled before the query is closed, and only then is the window
		// shown.
		FillListView(oQuery);

		oQuery.Close();
		Show();
		ShowNormalCursor();
	}


	public virtual void EditArticle(params object[] args)
	{
		var oAM = new ArticleManager(oProject);
		var itemNIL = GetSelectedItem();

		if (!XSharp.RT.Functions.Empty(itemNIL))
		{
			var item = itemNIL;
			// Val of empty cell text gives 0, which Empty treats as no article, so nothing opens.
			var nArticleId = (int)Val(item.GetText(f._article_id));

			if (!XSharp.RT.Functions.Empty(nArticleId))
			{
				oAM.OpenArticle(new Article(nArticleId, oProject, null, false), null);
			}
		}
	}


	public virtual void EditEquipmentInRoom(params object[] args)
	{
		RoomManager oRM = (RoomManager)oProject.RoomManager;
		var itemNIL = GetSelectedItem();

		if (!XSharp.RT.Functions.Empty(itemNIL))
		{
			var item = itemNIL;

			var nRoomId = (int)Val(item.GetText(f._room_id));
			var nArticleId = (int)Val(item.GetText(f._article_id));

			if (!XSharp.RT.Functions.Empty(nRoomId) && !XSharp.RT.Functions.Empty(nArticleId))
			{
				// GROUP BY yields each equipment list type in which the article occurs in the room
				// once.
				var oQuery = new SQLQuery(
					$@"SELECT equipment_list_type_id FROM article_occurence('room', ?) WHERE article_id = ? GROUP BY equipment_list_type_id",
					new __Array(new __Usual[] { nRoomId, nArticleId }));

				// The first window opened gets false as its last argument and every later one gets
				// true. With two list types, the calls pass false and then true.
				var setNewEquipmentListAsCurrent = true;
				if (oQuery.Success)
				{
					while (!oQuery.EOF)
					{
						var oEqListType = oProject.RoomPreferencesManager.EquipmentListTypeByID(oQuery.FieldGetIntByName("equipment_list_type_id"));

						oRM.OpenRoomArticleQuantityWindow(new Room(nRoomId, oProject), this, oEqListType, !setNewEquipmentListAsCurrent);
						setNewEquipmentListAsCurrent = false;


						oQuery.Skip(1);
					}
				}
				// Runs whether or not the query succeeded.
				oQuery.Close();
			}
		}
	}


	public virtual void EditRFP(params object[] args)
	{
		RoomManager oRM = (RoomManager)oProject.RoomManager;
		var itemNIL = GetSelectedItem();

		if (!XSharp.RT.Functions.Empty(itemNIL))
		{
			var item = itemNIL;
			var nRoomId = (int)Val(item.GetText(f._room_id));

			if (!XSharp.RT.Functions.Empty(nRoomId))
			{
				// An RFP edit needs only the room id, so rows without an article still work.
				oRM.EditRFP(new Room(nRoomId, oProject), null, true);
			}
		}
	}



	public virtual object ShowDialog(params object[] args)
	{
		return null;
	}


	/// <summary>
	/// Menus of any other class are left as they are, and NIL is always returned.
	/// </summary>
	public override __Usual MenuInit(params __Usual[] args)
	{
		// object oMenuEvent    StdWindowMenu
		var oMenuEvent = args.Length >= 1 ? args[0] : __Usual._NIL;

		if (IsInstanceOfUsual(IVarGet(oMenuEvent, "Menu"), f._rulerunwindowmenu))
		{
			var oMenu = (RuleRunWindowMenu)IVarGet(oMenuEvent, "Menu");

			DoBuildMenu(oMenu);
		}
		else if (IsInstanceOfUsual(IVarGet(oMenuEvent, "Menu"), f._rulerunwindowsubcontextmenu))
		{
			var oSubMenu = (RuleRunWindowSubContextMenu)IVarGet(oMenuEvent, "Menu");

			DoBuildSubMenu(oSubMenu);
		}
		return __Usual._NIL;
	}

	/// <summary>
	/// Clearing first removes the items left from the previously selected row. With no row selected
	/// the menu stays empty.
	/// </summary>
	private void DoBuildMenu(RuleRunWindowMenu oMenu)
	{
		int nArticleID;
		var itemNIL = GetSelectedItem();

		// if no item under mouse don't build a menu
		oMenu.ClearMenu();
		if (XSharp.RT.Functions.Empty(itemNIL))
		{
			return;
		}

		oMenu.Add(Language.GetLang("LANG_RFP"), f._editrfp, 3, true, 3);

		var nMenuEditArticle = oMenu.Add(Language.GetLang("LANG_ARTICLE"), f._editarticle, 3, true, 3);

		var item = itemNIL;
		nArticleID = (int)Val(item.GetText(f._article_id));
		var aEquipmentListTypes = new Room((int)Val(item.GetText(f._room_id)), oProject).GetEquipmentLists();
		// With article id 0 the article item is disabled, and equipment is offered by list type
		// instead. More than one list gives a submenu, exactly one gives a single item carrying
		// that list, and none gives no equipment item. For example, a room with 3 lists gives a
		// 3-entry submenu.
		if (XSharp.RT.Functions.Empty(nArticleID))
		{
			oMenu.DisableItem(nMenuEditArticle);
			if (aEquipmentListTypes.Count > 1)
			{
				CreateEditEquipmentSubMenuForEquipmentListsNew(oMenu, aEquipmentListTypes);
				return;
			}
			else
			if (aEquipmentListTypes.Count == 1)
			{
				CreateSingleEditEquipmentContextMenuItemForEquipmentList(oMenu, aEquipmentListTypes[0]);
				return;
						// else, don't provide an edit equipment item.
			}
		}
		else
		{
			// With an article in the row, the plain equipment item leads to EditEquipmentInRoom,
			// which finds the lists through the article.
			CreateSingleEditEquipmentContextMenuItem(oMenu);
		}
	}
	/// <summary>
	/// Adds one item per equipment list, labelled with its Name and carrying the list itself, which
	/// MenuCommand later reads back as the HyperLabel cargo.
	/// </summary>
	private void DoBuildSubMenu(RuleRunWindowSubContextMenu oSubMenu)
	{
		oSubMenu.ClearMenu();

		foreach (var sublevelItem in oSubMenu.EquipmentListsForRoom)
		{
			oSubMenu.AppendItemFor(f._multipleequipmentlists, sublevelItem.Name, sublevelItem, true, 3);
		}
	}
	private void CreateSingleEditEquipmentContextMenuItem(_Menu oMenu)
	{
		// Add one item to the context menu
		oMenu.Add(Language.GetLang("LANG_EQUIPMENT_IN_ROOM"), f._editequipmentinroom, 3, true, 3);
	}
	/// <summary>
	/// The list type is handed to AppendItemFor so the chosen item can give it back when the
	/// command fires.
	/// </summary>
	private void CreateSingleEditEquipmentContextMenuItemForEquipmentList(_Menu oMenu, EquipmentListType oListType)
	{
		// Add one item to the context menu
		oMenu.AppendItemFor(f._editequipmentinequipentroom, Language.GetLang("LANG_EQUIPMENT_IN_ROOM"), oListType, true, 2);
	}
	private void CreateEditEquipmentSubMenuForEquipmentListsNew(RuleRunWindowMenu oMenu, List<EquipmentListType> equipmentListsForRoom)
	{
		// The submenu keeps the room's lists, and its MenuInit fills it through DoBuildSubMenu.
		// EnableSubMenu finds it by caption, so both calls must use the same text.
		oMenu.AppendItem(new RuleRunWindowSubContextMenu(oProject, 2, equipmentListsForRoom), 3, Language.GetLang("LANG_EQUIPMENT_LISTS"));
		oMenu.EnableSubMenu(Language.GetLang("LANG_EQUIPMENT_LISTS"), true);
	}


	public override __Usual MenuCommand(params __Usual[] args)
	{
		// object oEvent    ***MenuEvent  ***StdWindowMenuEvent
		var oEvent = args.Length >= 1 ? args[0] : __Usual._NIL;

		// Only items whose id is above 2048 and that carry a hyper label are handled here; the
		// room is read from the selected row, so the row must still be selected when the submenu
		// item fires (with none selected the item opens nothing). Every event is then passed on
		// to the base class.
		if (IVarGet(oEvent, "ItemId") > 2048 && !XSharp.RT.Functions.Empty(IVarGet(oEvent, "HyperLabel")))
		{

			var item = GetSelectedItem(); // better: item as method parameter since it isn't selected when the submenu appears
			var nRoomIDBecauseRoomCoreIsFirstColumnInThisWindow = XSharp.RT.Functions.Empty(item) ? 0 : (int)Val(item.GetText(f._room_id));


			if (!XSharp.RT.Functions.Empty(nRoomIDBecauseRoomCoreIsFirstColumnInThisWindow)
				&& (IVarGet(IVarGet(oEvent, "HyperLabel"), "NameSym") == f._multipleequipmentlistslisttype
				|| IVarGet(IVarGet(oEvent, "HyperLabel"), "NameSym") == f._editequipmentinequipentroomlisttype))
			{
				// The cargo is the EquipmentListType the item was built with in DoBuildSubMenu or
				// CreateSingleEditEquipmentContextMenuItemForEquipmentList.
				var oAggregatedLevel = (EquipmentListType)__Usual.ToObject(IVarGet(IVarGet(oEvent, "HyperLabel"), "Cargo"));
				OpenRoomArticleQuantityWindow(nRoomIDBecauseRoomCoreIsFirstColumnInThisWindow, oAggregatedLevel);
			}
		}
		return base.MenuCommand(oEvent);
	}

	/// <summary>
	/// Always passes true as the last argument, unlike the first window opened by
	/// EditEquipmentInRoom.
	/// </summary>
	private void OpenRoomArticleQuantityWindow(int nRoomID, EquipmentListType oListType)
	{
		((RoomManager)oProject.RoomManager).OpenRoomArticleQuantityWindow(new Room(nRoomID, oProject), this, oListType, true);
	}
}
/// <summary>
/// Holds the equipment lists given at construction, and DoBuildSubMenu turns each of them into an
/// item.
/// </summary>
public class RuleRunWindowSubContextMenu : ContextMenu
{
	private List<EquipmentListType> _equipmentListsForRoom;
	public virtual List<EquipmentListType> EquipmentListsForRoom
	{
		get
		{
			return _equipmentListsForRoom;
		}
	}
	public RuleRunWindowSubContextMenu(object oProject, object nGroup, List<EquipmentListType> equipmentListsForRoom) : base(new XSharp.__Array(), new __Usual(oProject), new __Usual(nGroup), 3)
	{ // emtpy __Array allows the call of the derrived contextmenu class
		_equipmentListsForRoom = equipmentListsForRoom;
	}
}
public class RoomCoreChanged
{
	public RoomCoreChanged()
	{
	}
}
/// <summary>
/// Every member checks oFlatWindow with Empty first, so the wrapper also works before an inner flat
/// window is set.
/// </summary>
public class DynFlatTabPageWrapper : FixedSplitWindow
{
	protected FlatFlagWindow oFlatWindow;
	protected Project oProject;
	protected LevelItem oCurrentItem;
	protected bool lToolbarAdded;

	/// <summary>
	/// Reports no change when there is no inner window.
	/// </summary>
	public virtual bool HasChanged
	{
		get
		{
			return !XSharp.RT.Functions.Empty(oFlatWindow) && oFlatWindow.HasChanged;
		}
	}

	public virtual void _AddToolbar(params object[] args)
	{
	} //nothing because dynflattabpage has its own toolbar

	public virtual void Export2Excel()
	{
		if (!XSharp.RT.Functions.Empty(oFlatWindow))
		{
			oFlatWindow.ExportAll2Excel();
		}
	}

	public virtual void Export2Word()
	{
		if (!XSharp.RT.Functions.Empty(oFlatWindow))
		{
			oFlatWindow.ExportAll2Word();
		}
	}

	/// <summary>
	/// Returns the inner window's answer, so its own close checks decide. Without an inner window
	/// it returns true.
	/// </summary>
	public override __Usual QueryClose(params __Usual[] args)
	{
		__Usual rvValue = __Usual._NIL;
		// object oEvent    ***Event
		var oEvent = args.Length >= 1 ? args[0] : __Usual._NIL;

		if (!XSharp.RT.Functions.Empty(oFlatWindow))
		{
			rvValue = oFlatWindow.QueryClose(oEvent);

			return rvValue;
		}
		return true;
	}

	/// <summary>
	/// Reports failure when there is no inner window to save.
	/// </summary>
	public virtual bool Save(params object[] args)
	{
		return !XSharp.RT.Functions.Empty(oFlatWindow) && oFlatWindow.Save();
	}
}

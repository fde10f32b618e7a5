/*
 * Keeps an array of DBRecord objects in step with a ListView, reading each row's record back from
 * the row's value under the first column's name. The Add variants append to aItems and then call
 * _UpdateItem with an action symbol, which decides whether a row is created, where it goes, and
 * whether selection and focus move. Remove deletes the record, and saves it unless it is new,
 * before dropping it from the array and the view. RefreshListView rebuilds every row from aItems
 * through the overridable _BuildListViewItem and PreAdd hooks. A second class holds list-window
 * settings with defaults set in its constructor.
 */
using System;
using XSharp;
using VO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

public abstract class DBRecordListWindowCommon : ListWindowCommon
{
	/// <summary>
	/// Action symbols are built once and compared against the sAction argument of _UpdateItem, so
	/// callers pass these symbols rather than strings.
	/// </summary>
	private static readonly __Symbol symAdd = String2Symbol("ADD");
	private static readonly __Symbol symAddAfter = String2Symbol("ADDAFTER");
	private static readonly __Symbol symAddAfterSelected = String2Symbol("ADDAFTERSELECTED");
	private static readonly __Symbol symAddNoFocus = String2Symbol("ADDNOFOCUS");
	private static readonly __Symbol symNoAdd = String2Symbol("NOADD");
	private static readonly __Symbol symRemove = String2Symbol("REMOVE");
	private static readonly __Symbol symNoRemove = String2Symbol("NOREMOVE");
	private static readonly __Symbol symNoFocus = String2Symbol("NOFOCUS");
	protected static readonly __Symbol symUpdate = String2Symbol("UPDATE");
	private static readonly __Symbol symNotify = String2Symbol("NOTIFY");
	private static readonly __Symbol symOnReturnKeyDown = String2Symbol("ONRETURNKEYDOWN");

	protected Project oProject;
	#region Fields
	/// <summary>
	/// 1-based XSharp array in insertion order, not the view's sort order; AScan positions in it
	/// become the row numbers handed to _BuildListViewItem.
	/// </summary>
	protected __Array aItems;

	protected DBRecordListWindowCommon()
	{
	}

	/// <summary>DBRecordListWindowCommon(oOwner, oProject, cListHeader): an empty list of the project's records.</summary>
	protected DBRecordListWindowCommon(object oOwner, Project oProject, string cListHeader = null)
		: base(oOwner, cListHeader)
	{
		this.oProject = oProject;
		// Starts as an empty array rather than NIL, so AScan, ALen and AAdd work before Items is
		// ever assigned.
		aItems = new __Array(new __Usual[0]);
	}
	protected string cDialogCaption;
	protected __Array aDialogElementWidths;
	protected __Array aDialogCharacterWidths;
	protected __Array aDialogGUIElements;
	protected bool lGUIElementsDialogAsReadOnly;
	protected bool lDefaultCheckBoxValue;
	/// <summary>
	/// Carries the insert position from AddAfter into _UpdateItem, whose signature only takes the
	/// record and the action.
	/// </summary>
	protected uint nTmpAddAfter;

	#endregion

	public abstract override bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle);

	#region Properties
	public virtual bool DefaultCheckBoxValue
	{
		set
		{
			lDefaultCheckBoxValue = value;
		}
	}

	public virtual __Array Items
	{
		get
		{
			return aItems;
		}
		set
		{
			// Replacing the array discards every existing row; RefreshListView rebuilds them all
			// from the new array.
			aItems = value;
			RefreshListView();
		}
	}

	public virtual __Array ItemsChecked
	{
		get
		{
			__Array aCheckedItems = new __Array(new __Usual[0]);
			__Symbol cCheckBoxValueColumnSymbol;
			DBRecord oItem;
			uint nItemNo;
			uint nMaxItemNo;
			ListView oView = oListView;
			// The record lookup needs column 1, so a list without checkboxes or columns yields an
			// empty array.
			if (!oView.CheckBoxes || oView.ColumnCount == 0)
			{
				return aCheckedItems;
			}
			cCheckBoxValueColumnSymbol = ((ListViewColumn)__Usual.ToObject(oView.GetColumn(1))).NameSym;
			nMaxItemNo = (uint)oView.ItemCount;
			for (nItemNo = 1; nItemNo <= nMaxItemNo; nItemNo++)
			{
				ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oView.GetItemAttributes(nItemNo));
				if (oLVI != null)
				{
					if (oLVI.Checked)
					{
						oItem = (DBRecord)__Usual.ToObject(oLVI.GetValue(cCheckBoxValueColumnSymbol));
						if (oItem != null)
						{
							AAdd(aCheckedItems, new __Usual(oItem));
						}
					}
				}
			}
			return aCheckedItems;
		}
	}
	#endregion

	public virtual void _BuildListViewItem(ListViewItem oLVI, DBRecord oItem, uint nRowNo)
	{
		// Base version only writes debug output; subclasses must fill the row, including the
		// record value under the first column's name.
		Library_XSharp.Functions.DebugOutput("ERROR: must be overwritten", ClassName(this));
	}

	public override void _SelectAll(bool l)
	{
		uint nMaxItemNo;
		ListView oView = oListView;
		nMaxItemNo = (uint)oView.ItemCount;
		if (oView.ColumnCount == 0 || nMaxItemNo == 0)
		{
			return;
		}
		// Without checkboxes, selection is toggled; with checkboxes, the check state is set and,
		// if cCheckBoxValueField is set, the same flag is written into each row's record.
		if (!oView.CheckBoxes)
		{
			for (uint i = 1; i <= nMaxItemNo; i++)
			{
				oListView.SelectItem(i, l);
			}
		}
		else
		{
			for (uint i = 1; i <= nMaxItemNo; i++)
			{
				ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oView.GetItemAttributes(i));
				if (oLVI != null)
				{
					oLVI.Checked = l;
					if (!Empty(cCheckBoxValueField))
					{
						IVarPut(GetDBRecord(oLVI), (string)String2Symbol(cCheckBoxValueField), l);
					}
					// Changes to oLVI take effect only after they are written back with
					// SetItemAttributes.
					oView.SetItemAttributes(new __Usual(oLVI));
				}
			}
		}
	}

	public virtual void _UpdateItem(DBRecord oItem, __Symbol sAction)
	{
		uint nItemIndex;
		ListViewItem oLVI;
		bool preAdded = false;
		if (oItem == null)
		{
			return;
		}
		ListView oView = oListView;
		try
		{
			// A failing lookup is treated as nothing to update.
			oLVI = (ListViewItem)__Usual.ToObject(oView.FindByValue(new __Usual(oItem)));
		}
		catch (Exception)
		{
			return;
		}
		// A new record, or any add action, gets a fresh row when none exists; NOADD blocks this
		// even for new records.
		if (oItem.IsNew || sAction == symAddNoFocus || sAction == symAddAfter || sAction == symAddAfterSelected || sAction == symAdd)
		{
			if (sAction != symNoAdd)
			{
				if (oLVI == null)
				{
					oLVI = new ListViewItem();
					preAdded = true;
				}
			}
		}
		if (oLVI == null)
		{
			return;
		}
		// After deleting row x, the row that moved into x is selected, or x-1 if the last row
		// went. With 5 rows, deleting row 5 leaves 4 rows and selects row 4; deleting the only row
		// selects nothing.
		if (oItem.IsDeleted || sAction == symRemove)
		{
			if (sAction != symNoRemove)
			{
				uint x = (uint)oLVI.ItemIndex;
				oView.DeleteItem(x);
				if (x <= (uint)oView.ItemCount)
				{
					oView.SelectItem(x, true);
					oLVI = (ListViewItem)__Usual.ToObject(oView.GetItemAttributes(x));
					oLVI.Focused = true;
					oView.SetItemAttributes(new __Usual(oLVI));
				}
				else if (x - 1 > 0 && (uint)oView.ItemCount > 0)
				{
					oView.SelectItem(x - 1, true);
					oLVI = (ListViewItem)__Usual.ToObject(oView.GetItemAttributes(x - 1));
					oLVI.Focused = true;
					oView.SetItemAttributes(new __Usual(oLVI));
				}
				oView.SetFocus();
				return;
			}
		}
		// Yields 0 when the record is not yet in aItems, as on the AddAfter path, which inserts
		// into the array only after this call.
		nItemIndex = AScan(aItems, new __Usual(oItem));
		_BuildListViewItem(oLVI, oItem, nItemIndex);
		if (preAdded)
		{
			__Array aSelected = GetSelectedItems();
			uint nlen = ALen(aSelected);
			uint nItemNo = 1;
			uint nSelectedItemIndex = 0;
			// Unless the action is ADDAFTERSELECTED or ADDNOFOCUS, existing selections are
			// cleared; the loop also remembers the index of the last selected row.
			while (nItemNo <= nlen)
			{
				ListViewItem oSLVI = (ListViewItem)__Usual.ToObject(aSelected[(int)nItemNo - 1]);
				if (sAction != symAddAfterSelected && sAction != symAddNoFocus)
				{
					oSLVI.Selected = false;
					oSLVI.Focused = false;
				}
				nSelectedItemIndex = (uint)oSLVI.ItemIndex;
				oView.SetItemAttributes(new __Usual(oSLVI));
				nItemNo++;
			}
			if (sAction != symAddNoFocus)
			{
				oLVI.Focused = true;
				oLVI.Selected = true;
			}
			// With nothing selected, ADDAFTERSELECTED falls through to a plain AddItem.
			if (sAction == symAddAfterSelected && nSelectedItemIndex > 0)
			{
				oView.InsertItem(new __Usual(oLVI), nSelectedItemIndex);
			}
			else if (sAction == symAddAfter)
			{
				oView.InsertItem(new __Usual(oLVI), nTmpAddAfter);
			}
			else
			{
				oView.AddItem(new __Usual(oLVI));
			}
			// Appended rows are re-sorted and scrolled into view; positional inserts keep the
			// position they were given.
			if (sAction != symAddAfterSelected && sAction != symAddAfter)
			{
				oListView.DoSort();
				oView.EnsureVisible(oLVI.ItemIndex, true);
			}
		}
		else
		{
			// An existing row is rebuilt in place and written back.
			oView.SetItemAttributes(new __Usual(oLVI));
		}
		if (sAction != symNoFocus && sAction != symAddNoFocus)
		{
			oView.SetFocus();
		}
	}

	public virtual void Add(DBRecord oDBRecord)
	{
		// Re-creates the array if it is empty, so AAdd always has a valid target.
		if (Empty(aItems))
		{
			aItems = new __Array(new __Usual[0]);
		}
		AAdd(aItems, new __Usual(oDBRecord));
		_UpdateItem(oDBRecord, symAdd);
	}

	public virtual void AddAfter(DBRecord oItem, uint nItemPosistion)
	{
		nTmpAddAfter = nItemPosistion;
		if (Empty(aItems))
		{
			aItems = new __Array(new __Usual[0]);
		}
		_UpdateItem(oItem, symAddAfter);
		AAdd(aItems, __Usual._NIL);
		// With aItems {A,B,C} and position 1: AAdd gives {A,B,C,NIL}, AIns at 2 gives {A,NIL,B,C},
		// and zero-based index 1 then receives the record.
		AIns(aItems, nItemPosistion + 1);
		aItems[(int)nItemPosistion] = new __Usual(oItem);
	}

	public virtual void AddAfterSelected(DBRecord oDBRecord)
	{
		if (Empty(aItems))
		{
			aItems = new __Array(new __Usual[0]);
		}
		AAdd(aItems, new __Usual(oDBRecord));
		_UpdateItem(oDBRecord, symAddAfterSelected);
	}

	public virtual void AddNoFocus(DBRecord oDBRecord)
	{
		if (Empty(aItems))
		{
			aItems = new __Array(new __Usual[0]);
		}
		AAdd(aItems, new __Usual(oDBRecord));
		_UpdateItem(oDBRecord, symAddNoFocus);
	}

	public virtual bool Contains(DBRecord oDBRecord)
	{
		return AScan(aItems, new __Usual(oDBRecord)) != 0;
	}

	/// <summary>
	/// Matches by class name and ID, so a different instance of the same stored record also counts.
	/// </summary>
	public virtual bool ContainsByTypeAndID(DBRecord oDBRecord)
	{
		uint nLen = ALen(aItems);
		for (uint i = 1; i <= nLen; i++)
		{
			object o = __Usual.ToObject(aItems[(int)i - 1]);
			if (ClassName(o) == ClassName(oDBRecord) && IVarGet(o, "ID") == (__Usual)oDBRecord.ID)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void DoOpen(DBRecord oItem)
	{
	}

	public virtual void EnsureVisible(DBRecord oItem, bool lPartly)
	{
		ListView oView = oListView;
		// Finds the row by its value; records with no row are ignored.
		ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oView.Seek(new __Usual(oItem), 1));
		if (oLVI != null)
		{
			oView.EnsureVisible(oLVI.ItemIndex, lPartly);
		}
	}

	public virtual DBRecord GetDBRecord(ListViewItem oLVI)
	{
		ListView oView = oListView;
		// Returns null when the view has no columns or no row is given.
		if (oView.ColumnCount <= 0)
		{
			return null;
		}
		ListViewColumn oCol = (ListViewColumn)__Usual.ToObject(oView.GetColumn(1));
		if (oLVI != null)
		{
			return (DBRecord)__Usual.ToObject(oLVI.GetValue(oCol.NameSym));
		}
		return null;
	}

	public virtual int GetImageIndex(DBRecord oItem)
	{
		return 0;
	}

	public virtual __Usual GetListItemDesc(params __Usual[] args)
	{
		int nArgs = args == null ? 0 : args.Length;
		__Usual oItem = nArgs < 1 ? __Usual._NIL : args[0];
		__Usual cDefaultName = nArgs < 2 ? __Usual._NIL : args[1];
		// The item and default name are passed to DBRecordListItemDesc in reverse order; missing
		// arguments become NIL.
		return new __Usual(new DBRecordListItemDesc(cDefaultName, oItem));
	}

	public virtual int GetOverlayImageIndex(DBRecord oItem)
	{
		return 0;
	}

	public virtual DBRecord GetSelectedDBRecord(params __Usual[] args)
	{
		ListViewItem oLVI = (ListViewItem)__Usual.ToObject(oListView.GetSelectedItem());
		return GetDBRecord(oLVI);
	}

	public virtual __Array GetSelectedDBRecords(params __Usual[] args)
	{
		__Array aSelected;
		__Array aData = new __Array(new __Usual[0]);
		ListView oView = oListView;
		// Returns null rather than an empty array when the view has no columns.
		if (oView.ColumnCount == 0)
		{
			return null;
		}
		aSelected = GetSelectedItems();
		uint nLen = ALen(aSelected);
		ListViewColumn oCol = (ListViewColumn)__Usual.ToObject(oView.GetColumn(1));
		for (uint i = 1; i <= nLen; i++)
		{
			__Usual data = aSelected[(int)i - 1];
			DBRecord oSelected = (DBRecord)__Usual.ToObject(Send(data, "GetValue", oCol.NameSym));
			AAdd(aData, new __Usual(oSelected));
		}
		return aData;
	}

	public virtual int GetSelectedId(params __Usual[] args)
	{
		return 0;
	}

	public override __Usual OnReturnKeyDown(params __Usual[] args)
	{
		__Usual oListView = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		// The owner's own ONRETURNKEYDOWN handler takes precedence; otherwise Return acts like a
		// double-click.
		if (IsMethod(__Usual.ToObject(Owner), (string)symOnReturnKeyDown))
		{
			Send(Owner, symOnReturnKeyDown, oListView);
		}
		else
		{
			ListViewMouseButtonDoubleClick();
		}
		return __Usual._NIL;
	}

	/// <summary>
	/// Hook called only by RefreshListView, not when _UpdateItem adds a single row.
	/// </summary>
	public virtual void PreAdd(ListViewItem oLVI, DBRecord oItem)
	{
	}

	public virtual void RefreshListView(params __Usual[] args)
	{
		uint nIndex, nItems;
		__Array aItems = this.aItems;
		nItems = ALen(aItems);
		ListView oView = oListView;
		oView.DeleteAll();
		for (nIndex = 1; nIndex <= nItems; nIndex++)
		{
			DBRecord oItem = (DBRecord)__Usual.ToObject(aItems[(int)nIndex - 1]);
			ListViewItem oLVI = new ListViewItem();
			_BuildListViewItem(oLVI, oItem, nIndex);
			PreAdd(oLVI, oItem);
			oView.AddItem(new __Usual(oLVI));
		}
		// Sorting once after all rows are added leaves the view order set by DoSort, not by
		// aItems.
		oListView.DoSort();
	}

	public virtual bool Remove(DBRecord oDBRecord)
	{
		uint nIndex;
		bool lRemoved = false;
		nIndex = AScan(aItems, new __Usual(oDBRecord));
		if (nIndex != 0)
		{
			// A new record is only marked deleted; a stored one must also save successfully,
			// otherwise nothing is removed and false is returned.
			if (oDBRecord.IsNew)
			{
				lRemoved = true;
				oDBRecord.Delete();
			}
			else
			{
				oDBRecord.Delete();
				if (oDBRecord.Save())
				{
					lRemoved = true;
				}
			}
			if (lRemoved)
			{
				// ADel shifts later elements up and leaves a NIL at the end, which ASize then
				// trims.
				ADel(aItems, nIndex);
				ASize(aItems, ALen(aItems) - 1);
				if (IsMethod(__Usual.ToObject(Owner), (string)symNotify))
				{
					// The owner is told with UPDATE before the row disappears from the view.
					Send(Owner, symNotify, symUpdate, new __Usual(oDBRecord));
				}
				_UpdateItem(oDBRecord, symRemove);
			}
		}
		return lRemoved;
	}

	public virtual void SelectDbRecord(DBRecord oItem)
	{
		if (oItem == null)
		{
			return;
		}
		ListView oView = oListView;
		ListViewItem oLVI;
		__Array aSelected = oListView.GetSelectedArray();
		uint nLen = ALen(aSelected);
		// Existing selections are cleared first, so a record without a row leaves nothing
		// selected.
		for (uint i = 1; i <= nLen; i++)
		{
			oLVI = (ListViewItem)__Usual.ToObject(aSelected[(int)i - 1]);
			oView.SelectItem(oLVI.ItemIndex, false);
		}
		oLVI = (ListViewItem)__Usual.ToObject(oView.Seek(new __Usual(oItem), 1));
		if (oLVI == null)
		{
			return;
		}
		oLVI.Focused = true;
		oView.SetItemAttributes(new __Usual(oLVI));
		oView.SelectItem(oLVI.ItemIndex);
		oView.EnsureVisible(oLVI.ItemIndex, false);
		oView.SetFocus();
	}

	public virtual unsafe void UpdateAllItems(params __Usual[] args)
	{
		__Array aTmpItems = this.aItems;
		uint nMaxItemNo = ALen(aTmpItems);
		// Locking window updates keeps the control from repainting after each row; passing null
		// releases the lock.
		VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
		for (uint nItemNo = 1; nItemNo <= nMaxItemNo; nItemNo++)
		{
			// UPDATE rebuilds existing rows, and a new record without a row gets one added,
			// because IsNew alone triggers row creation.
			_UpdateItem((DBRecord)__Usual.ToObject(aTmpItems[(int)nItemNo - 1]), symUpdate);
		}
		VOWin32APILibrary.Functions.LockWindowUpdate(null);
	}

	public virtual void UpdateCurrentItem(params __Usual[] args)
	{
		DBRecord oItem = GetSelectedDBRecord();
		if (oItem != null)
		{
			_UpdateItem(oItem, symUpdate);
		}
	}

	public virtual void UpdateSelectedItems(params __Usual[] args)
	{
		__Array aData = GetSelectedDBRecords();
		uint nDataLength = ALen(aData);
		for (uint nSelectedItemsNo = 1; nSelectedItemsNo <= nDataLength; nSelectedItemsNo++)
		{
			_UpdateItem((DBRecord)__Usual.ToObject(aData[(int)nSelectedItemsNo - 1]), symUpdate);
		}
	}
}

public class DBRecordListWindowProperties
{
	public int nPermissionGroup;
	public int nWritePermission;
	public bool lEnableDelete;
	public bool lEnableCopy;
	public bool lEnableCopyMultiple;
	public bool lCheckboxes;
	public DBRecordListColumn oCheckBoxColumn;
	public bool lDefaultCheckBoxValue;
	public __Symbol sDefaultAction;
	public __Symbol sDefaultView;
	public DBRecordListColumn oDefaultGroupColumn;
	public DBRecordListColumn oDefaultTileInfoColumn;
	public string cUniqueSavedListColumnsKey;
	public bool lShowViewMenu;
	public bool lMultipleSelect;

	/// <summary>
	/// Arguments are ignored; fields not set here keep their type defaults.
	/// </summary>
	public DBRecordListWindowProperties(params __Usual[] args)
	{
		nPermissionGroup = 888;
		nWritePermission = 1;
		sDefaultAction = String2Symbol("DOOPEN");
		sDefaultView = String2Symbol("REPORTVIEW");
		// The field is still null here, so it always ends up as an empty string.
		cUniqueSavedListColumnsKey = cUniqueSavedListColumnsKey ?? "";
	}
}

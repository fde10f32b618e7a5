/*
 * Manages the view-filter types kept in a type table. It fills a combo box from that table and
 * lets the user add, rename, clone and delete types with SQL built from the table and key names
 * given to the constructor. After each change it reloads the list, selects the affected type and
 * calls the owning admin window's UserViewTypeChanged, so the tree pane switches to that type.
 * Rename and delete also notify the view filter manager when one has been set. Save either writes
 * the trees' filters under the selected type or saves the type already loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using XSharp;
using VO;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

public class DynamicViewFilterAdminDetailWindow : VO.DialogWindow
{
	protected internal ComboBox oViewsCB;	// Listbox control
	protected Torvoza.Galtenix.Classes.Project oProject;	// Project

	protected DynamicViewFilterAdminWindow oViewWin;	// Window of the tree view
	protected string cViewTable;	// Name of the table which contains the views
	protected string cTypeTable;	// Name of the table which contains types
	protected string cPrimaryKey;	// Name of the primary key

	protected PushButton oPBSave;	// Pushbutton control
	protected PushButton oPBNew;	// Pushbutton control
	protected PushButton oPBDelete;	// Pushbutton control
	protected PushButton oPBEdit;	// Pushbutton control
	protected PushButton oPBCopy;	// Pushbutton control
	protected FixedText oFT;	// FixedText control

	/// <summary>
	/// Optional; while it is null, rename and delete send no notifications.
	/// </summary>
	private Torvoza.Galtenix.ProjectLibrary.IViewFilterManager oViewFilterManager;

	/// <summary>
	/// DynamicViewFilterAdminDetailWindow(oViewWin, oProject, cViewTable, cTypeTable, cPrimaryKey):
	/// the type combo box and the New, Edit, Copy, Delete and Save buttons of the admin window's
	/// top pane, filled from cTypeTable.
	/// </summary>
	public DynamicViewFilterAdminDetailWindow(DynamicViewFilterAdminWindow oViewWin, Torvoza.Galtenix.Classes.Project oProject, string cViewTable, string cTypeTable, string cPrimaryKey)
		: base(oViewWin)
	{
		this.oViewWin = oViewWin;
		this.oProject = oProject;
		this.cViewTable = cViewTable;
		this.cTypeTable = cTypeTable;
		this.cPrimaryKey = cPrimaryKey;
		oFT = new FixedText(this, -1, new Point(5, 5), new Dimension(60, 20), Language.GetLang("LANG_VIEW_FILTER") + ":");
		oViewsCB = new ComboBox(this, 100, new Point(70, 3), new Dimension(200, 200));
		oPBNew = _AddButton(1, "NewViewType", "LANG_NEW");
		oPBEdit = _AddButton(2, "Edit", "LANG_EDIT");
		oPBCopy = _AddButton(3, "Copy", "LANG_COPY");
		oPBDelete = _AddButton(4, "Delete", "LANG_DELETE");
		oPBSave = _AddButton(5, "Save", "LANG_SAVE");
		// Runs last because it fills oViewsCB, which must already exist.
		Load();
	}

	private PushButton _AddButton(int nPos, string cMethod, string cLangKey)
	{
		// The control ID is 100 + nPos and x is 200 + 85 * nPos. For example, button 1 sits at x
		// 285 and button 5 at x 625, and 80-pixel widths leave 5-pixel gaps. The HyperLabel symbol
		// names the method the button triggers.
		var oPB = new PushButton(this, 100 + nPos, new Point(200 + 85 * nPos, 3), new Dimension(80, 24), Language.GetLang(cLangKey));
		oPB.HyperLabel = new HyperLabel(new __Symbol(cMethod), Language.GetLang(cLangKey));
		return oPB;
	}
	public virtual Torvoza.Galtenix.ProjectLibrary.IViewFilterManager ViewFilterManager
	{
		set { oViewFilterManager = value; }
	}

	public virtual void Delete(params __Usual[] cuParam)
	{
		string cType;
		cType = AsString(oViewsCB.Value);

		// An empty value is the blank first entry that Load adds, so nothing is deleted when no
		// type is selected.
		if (!Empty(cType) && YesNoBox(Language.GetLang("LANG_DELETE"), Language.GetLang("LANG_CONFIRM_DELETE") + " " + cType, this))
		{
			// Only the row in the type table is removed here.
			new SQLQuery("DELETE FROM " + cTypeTable + " WHERE " + cPrimaryKey + "=?", new __Array(new __Usual[] { cType }), false).Close();
			this.Load();
			// Passing "" makes UserViewTypeChanged skip its save prompt, because the selected type
			// no longer exists.
			oViewWin.UserViewTypeChanged("");
			if (oViewFilterManager != null)
			{
				oViewFilterManager.NotifyViewFilterRemoved(cType);
			}
		}
	}

	public virtual void Edit(params __Usual[] cuParam)
	{
		string cNow, cNew;
		DynamicGUIDialogNew oDlg;

		cNow = AsString(oViewsCB.Value);
		if (Empty(cNow))
		{
			return;
		}

		// The current name goes in as the dialog parameter, and BuildEditViewTypeDialog shows it
		// as the initial value.
		oDlg = (DynamicGUIDialogNew)VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildEditViewTypeDialog), new List<object> { cNow });
		if (oDlg.Result == 1)
		{
			cNew = XSharp.Core.Functions.AllTrim((string)oDlg.Values[0]);
			if (Empty(cNew))
			{
				InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_NAME_CAN_NOT_BE_EMPTY"), this);
				return;
			}

			// Renames the key in the type table only.
			new SQLQuery("UPDATE " + cTypeTable + " SET " + cPrimaryKey + "=? WHERE " + cPrimaryKey + "=?", new __Array(new __Usual[] { cNew, cNow }), false).Close();

			// Load leaves the blank entry selected, so the new name is selected again afterwards.
			this.Load();
			oViewsCB.Value = cNew;
			oViewWin.UserViewTypeChanged(cNew);
			if (oViewFilterManager != null)
			{
				oViewFilterManager.NotifyViewFilterRenamed(cNow, cNew);
			}
		}
	}

	public virtual void Copy(params __Usual[] cuParam)
	{
		DynamicGUIDialog oDlg;
		string cType;
		string cCloneType;
		SQLQuery oSQL;

		cType = AsString(oViewsCB.Value);
		if (Empty(cType))
		{
			return;
		}

		oDlg = new DynamicGUIDialog(new __Usual[] { new __Usual(this), 1, Language.GetLang("LANG_NEW_USER_VIEW_TYPE"), new __Array(new __Usual[] { Language.GetLang("LANG_NAME") }), new __Array(new __Usual[] { "C" }) });
		oDlg.Show(3);

		// Cancel
		if (oDlg.Result != 1)
		{
			return;
		}

		cCloneType = XSharp.Core.Functions.AllTrim((string)oDlg.Values[0]);
		if (Empty(cCloneType))
		{
			InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_NAME_CAN_NOT_BE_EMPTY"), this);
			return;
		}

		// Two statements run in one query. The first inserts the new type. The second duplicates
		// every cViewTable row of the source type under the new name. For example, cloning "A" to
		// "B" adds B and then a B row for each A row. Parameters bind in order: new name, new
		// name, source type.
		oSQL = new SQLQuery("INSERT INTO " + cTypeTable + " (" + cPrimaryKey + ") VALUES (?); INSERT INTO " + cViewTable + " (type, flag_no, group_no, group_element_no) SELECT ?, flag_no, group_no, group_element_no FROM " + cViewTable + " WHERE type=?", new __Array(new __Usual[] { cCloneType, cCloneType, cType }), false);
		if (!oSQL.Success)
		{
			// On failure the combo box and trees stay as they were.
			return;
		}

		this.Load();
		oViewsCB.Value = cCloneType;
		oViewWin.UserViewTypeChanged(cCloneType);
	}

	public virtual void HideNewDelete(params __Usual[] cuParam)
	{
		oPBNew.Hide();
		oPBEdit.Hide();
		oPBDelete.Hide();
		oPBCopy.Hide();
	}

	public virtual void HideSelect(params __Usual[] cuParam)
	{
		oFT.Hide();
		oViewsCB.Hide();
		oPBNew.Hide();
		oPBEdit.Hide();
		oPBDelete.Hide();
		oPBCopy.Hide();
	}

	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		// The first argument is the control event, or NIL when none was passed.
		__Usual oControlEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		Control oControl = null;

		if (__Usual.ToObject(oControlEvent) != null)
		{
			// Reads the event's Control through late binding.
			oControl = (Control)__Usual.ToObject(IVarGet(__Usual.ToObject(oControlEvent), "Control"));
		}

		base.ListBoxSelect(oControlEvent);

		// Only selections in the type combo box switch the loaded type.
		if (oControl == oViewsCB)
		{
			oViewWin.UserViewTypeChanged(AsString(oViewsCB.Value));
		}

		return __Usual._NIL;
	}

	public virtual bool Load(params __Usual[] cuParam)
	{
		SQLQuery oSQL;
		// The list starts with an empty entry, which stands for "no type".
		__Array aElem = new __Array(new __Usual[] { "" });
		bool lOK = true;

		// Rows are ordered by the type column but read through cPrimaryKey.
		oSQL = new SQLQuery("SELECT * FROM " + cTypeTable + " ORDER BY type", new __Array(new __Usual[0]), false);
		if (oSQL.Success)
		{
			while (!oSQL.EOF)
			{
				AAdd(aElem, FromDBToString(oSQL.FieldGetByName(cPrimaryKey)));
				oSQL.Skip(1);
			}
		}
		else
		{
			DebugOutput("ERROR: Unable to build userviews combobox");
			// On failure the combo box still receives the single blank entry.
			lOK = false;
		}

		// Closed whether or not the query succeeded.
		oSQL.Close();

		oViewsCB.FillUsing(aElem);
		// Selects the blank first entry, so callers that want a specific type set Value
		// afterwards.
		oViewsCB.CurrentItemNo = 1;

		return lOK;
	}

	public virtual void NewViewType(params __Usual[] cuParam)
	{
		string cType;
		DynamicGUIDialogNew oDlg;

		oDlg = (DynamicGUIDialogNew)VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(BuildNewViewTypeDialog));
		if (oDlg.Result == 1)
		{
			cType = XSharp.Core.Functions.AllTrim((string)oDlg.Values[0]);
			if (Empty(cType))
			{
				InformationBox(Language.GetLang("LANG_ERROR"), Language.GetLang("LANG_NAME_CAN_NOT_BE_EMPTY"), this);
				return;
			}

			new SQLQuery("INSERT INTO " + cTypeTable + " (" + cPrimaryKey + ") VALUES (?)", new __Array(new __Usual[] { cType }), false).Close();
			this.Load();
			oViewsCB.Value = cType;
			oViewWin.UserViewTypeChanged(cType);
		}
	}

	public override __Usual Resize(params __Usual[] args)
	{
		__Usual oRE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		base.Resize(oRE);

		if (oViewWin != null)
		{
			// Keeps the top pane 30 pixels high and as wide as the parent's canvas.
			oViewWin.SetPaneSize(new __Usual(new Dimension(IVarGet(__Usual.ToObject(oViewWin.CanvasArea), "Width"), 30)), 1);
		}

		return __Usual._NIL;
	}

	public virtual void Save(params __Usual[] cuParam)
	{
		string cType;

		cType = AsString(oViewsCB.Value);

		// Yes saves the trees under the selected type. No, or an empty selection, falls through to
		// saving the currently loaded type, which also notifies the registered window.
		if (!Empty(cType) && YesNoBox(Language.GetLang("LANG_SAVE") + " " + cType + "?", Language.GetLang("LANG_OVERRIDE_TDB_USER_VIEW"), this))
		{
			oViewWin.SaveUserView(cType);
		}
		else
		{
			oViewWin.SaveCurrentTYpe();
		}
	}

	public virtual IVulcanDialog BuildNewViewTypeDialog(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
	{
		return new DynamicGUIDialogNew(new __Usual[] { (__Usual)oParentPointer, 1, Language.GetLang("LANG_NEW_USER_VIEW_TYPE"), new __Array(new __Usual[] { Language.GetLang("LANG_NAME") }), new __Array(new __Usual[] { "C" }) });
	}

	public virtual IVulcanDialog BuildEditViewTypeDialog(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
	{
		List<object> aVals;
		aVals = oDialogParams.ToList();
		// aVals[0] is the current type name passed in by Edit.
		return new DynamicGUIDialogNew(new __Usual[] { (__Usual)oParentPointer, 1, Language.GetLang("LANG_VIEW_FILTER"), new __Array(new __Usual[] { Language.GetLang("LANG_NAME") }), new __Array(new __Usual[] { "C" }), new __Array(new __Usual[] { (string)aVals[0] }) });
	}
}

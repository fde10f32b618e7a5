/*
 * Manages logging of saves to change lists or log notes. ChangeListManager starts logging for
 * either one save inside a database transaction or a whole session, and records the choice in a
 * temporary database table that commit drops. It also keeps the subscribed save buttons and menus
 * in step with the session state. ChooseChangeListDialog lets the user pick, create or delete a
 * change list. SaveChangeListSplitButtonController builds the save kinds a form offers and
 * remembers which kind was used last. Begin and commit must be called in pairs with the same
 * scope, and a failed step goes through rollback, which resets state and the shell caption.
 */
using XSharp;
using __ClipperCall = XSharp.Internal.ClipperCallingConventionAttribute;
using RTFunctions = XSharp.RT.Functions;
using LibraryFunctions = Library_XSharp.Functions;

public class ChangeListManager
{
	/// <summary>
	/// Supplies the SQL context, the shell window whose caption shows the active list, and the
	/// dialogs' owner data.
	/// </summary>
	protected Torvoza.Galtenix.Classes.Project oProject;
	/// <summary>
	/// Non-null only while session-wide logging is active; every begin/commit/rollback branches on
	/// it.
	/// </summary>
	protected Torvoza.Galtenix.Classes.Changelist oSessionLogToChangeList;
	/// <summary>
	/// True when the active session logs to a real change list, false when it logs to a free log
	/// note; meaningful only while the session field is set.
	/// </summary>
	protected bool lSessionChangeList;
	/// <summary>
	/// Caption saved before the suffix is appended, so commit and rollback can restore it; an empty
	/// value skips restoring.
	/// </summary>
	protected string cOrgShellCaption;
	/// <summary>
	/// Subscribed SaveChangeListSplitButtonController and SaveDropDownMenu objects, notified when a
	/// session starts or ends.
	/// </summary>
	protected __Array aSaveControlsToNotify;
	/// <summary>
	/// Never null: both constructors set a NullTransaction, and only a non-session begin replaces
	/// it with a real transaction used by commit and rollback.
	/// </summary>
	private Infrastructure.Data.ISqlTransaction oTransaction;

	public virtual __Array ChangeLists
	{
		get
		{
			// Each element is a pair {name, Changelist}, the shape the dialog's combo box is
			// filled with.
			var aChangelists = new __Array(new __Usual[0]);
			SQLQuery oQ = new SQLQuery("SELECT * FROM change_list ORDER BY name", new __Array(new __Usual[0]), false);

			if (!oQ.Success)
			{
				oQ.Close();
				// A failed query yields an empty list, not null, so callers can always take ALen.
				return new __Array(new __Usual[0]);
			}
			while (!oQ.EOF)
			{
				var oCL = new Torvoza.Galtenix.Classes.Changelist((int)oQ.FieldGetByName("id"), oProject);
				// Loading stops at the first record that fails, returning only the lists read
				// before it.
				if (!oCL.Load(oQ))
				{
					break;
				}
				RTFunctions.AAdd(aChangelists, new __Array(new __Usual[] { oCL.Name, new __Usual(oCL) }));
				oQ.Skip(1);
			}
			oQ.Close();
			return aChangelists;
		}
	}

	public virtual bool SessionLoggingUsingChangeList
	{
		get
		{
			if (oSessionLogToChangeList == null)
			{
				return false;
			}
			return lSessionChangeList;
		}
	}

	public virtual bool SessionLoggingUsingLogNote
	{
		get
		{
			if (oSessionLogToChangeList == null)
			{
				return false;
			}
			return !lSessionChangeList;
		}
	}

	/// <summary>
	/// Begins logging in one of two scopes. With lSessionWide false it opens a transaction for a
	/// single save. With it true it stores the choice for the whole session and opens no
	/// transaction. The chosen list, or a log note wrapped as a Changelist, is written to a
	/// temporary table. Every failure returns false through _RollbackLogToChangeList.
	/// </summary>
	public virtual bool _BeginLogToChangeList(bool lOnlyUseNote, VO.Window oOwnerWindow, bool lSessionWide)
	{
		Torvoza.Galtenix.Classes.Changelist oCL;
		SQLQuery oQ;
		int nID;
		string cLogNote = "";
		string cBoxText = "";

		// While a session is active, a single-save begin does nothing and reports success, because
		// the session's table row already covers the save.
		if (oSessionLogToChangeList != null && !lSessionWide)
		{
			return true;
		}

		if (lOnlyUseNote)
		{
			oCL = GetLogNoteToUse(oOwnerWindow);
		}
		else
		{
			oCL = GetChangeListToUse(oOwnerWindow);
		}

		if (oCL == null)
		{
			return false;
		}

		if (lOnlyUseNote)
		{
			cBoxText = Languages.Language.GetLang("LANG_LOG_NOTE") + ": " + oCL.LogNote;
		}
		else
		{
			cBoxText = Languages.Language.GetLang("LANG_CHANGE_LIST") + ": " + oCL.Name;
		}

		cOrgShellCaption = oProject.ShellWindow.Caption;
		// The caption gets a suffix such as "Change list: Sprint" so the user sees where saves go.
		oProject.ShellWindow.Caption = cOrgShellCaption + " - " + cBoxText;

		if (lSessionWide)
		{
			oSessionLogToChangeList = oCL;
			lSessionChangeList = !lOnlyUseNote;
		}
		else
		{
			object uBeginTransactionResult = oProject.SqlExecuter.BeginTransaction();

			if (uBeginTransactionResult == null)
			{
				LibraryFunctions.DebugOutput("ERROR: Unable to begin transaction");
				// Undoes the caption change, since no rollback path runs for this failure.
				oProject.ShellWindow.Caption = cOrgShellCaption;
				return false;
			}
			oTransaction = (Infrastructure.Data.ISqlTransaction)uBeginTransactionResult;
		}

		// The table holds exactly one row with the list id and note. For a log note the id is 0,
		// as GetLogNoteToUse builds the Changelist with ID 0.
		oQ = new SQLQuery("CREATE TEMP TABLE log_to_change_list (id int4, log_note text)", new __Array(new __Usual[0]), false);
		if (!oQ.Success)
		{
			oQ.Close();
			// Rollback always returns false, so returning its result reports the failure.
			return _RollbackLogToChangeList(lSessionWide);
		}
		oQ.Close();

		nID = oCL.ID;
		cLogNote = oCL.LogNote;
		oQ = new SQLQuery("INSERT INTO log_to_change_list (id, log_note) VALUES (?,?)", new __Array(new __Usual[] { nID, cLogNote }), new __Array(new __Usual[] { true, true }));
		if (!oQ.Success)
		{
			oQ.Close();
			return _RollbackLogToChangeList(lSessionWide);
		}
		oQ.Close();
		return true;
	}

	/// <summary>
	/// Ends logging for the given scope by dropping the temporary table. A single save's
	/// transaction is committed only when no session is active; a session-wide commit clears the
	/// session fields instead. The caption is restored in both cases.
	/// </summary>
	public virtual bool _CommitLogToChangeList(bool lSessionWide)
	{
		SQLQuery oQ;
		// Mirrors the begin guard: a single-save commit inside a session leaves the table in place
		// for later saves.
		if (oSessionLogToChangeList != null && !lSessionWide)
		{
			return true;
		}

		oQ = new SQLQuery("DROP TABLE IF EXISTS log_to_change_list", new __Array(new __Usual[0]), false);
		if (!oQ.Success)
		{
			oQ.Close();
			return _RollbackLogToChangeList(lSessionWide);
		}
		oQ.Close();

		if (oSessionLogToChangeList == null)
		{
			oTransaction.Commit();
		}
		else
		{
			oSessionLogToChangeList = null;
			lSessionChangeList = false;
		}
		if (!RTFunctions.Empty(cOrgShellCaption))
		{
			oProject.ShellWindow.Caption = cOrgShellCaption;
		}
		return true;
	}

	/// <summary>
	/// Walks the 1-based XSharp array, subtracting 1 for the indexer. Starting a session locks each
	/// control to the session's save kind: the drop-down is disabled and the default action becomes
	/// the change-list or note save. Ending the session restores the drop-down and plain save.
	/// Elements of any other type are skipped.
	/// </summary>
	public virtual void _NotifySaveButtonsSessionChangeList(bool lStartSession)
	{
		uint nLen = RTFunctions.ALen(aSaveControlsToNotify);
		for (uint i = 1; i <= nLen; i++)
		{
			if (RTFunctions.IsInstanceOfUsual(aSaveControlsToNotify[(int)i - 1], "SaveChangeListSplitButtonController"))
			{
				var oSCLSBC = (SaveChangeListSplitButtonController)__Usual.ToObject(aSaveControlsToNotify[(int)i - 1]);
				if (lStartSession)
				{
					oSCLSBC.DisableDropDownButton();
					if (SessionLoggingUsingChangeList)
					{
						oSCLSBC.SetDefaultAction(new __Symbol("BUTTONSAVECHANGELIST"));
					}
					else
					{
						oSCLSBC.SetDefaultAction(new __Symbol("BUTTONSAVENOTE"));
					}
				}
				else
				{
					oSCLSBC.EnableDropDownButton();
					oSCLSBC.SetDefaultAction(new __Symbol("BUTTONSAVE"));
				}
			}
			else if (RTFunctions.IsInstanceOfUsual(aSaveControlsToNotify[(int)i - 1], "SaveDropDownMenu"))
			{
				var oSDM = (SaveDropDownMenu)__Usual.ToObject(aSaveControlsToNotify[(int)i - 1]);
				if (lStartSession)
				{
					oSDM.EnableOnlyDefaultDropDown(true);
					if (SessionLoggingUsingChangeList)
					{
						oSDM.SetDefaultAction(new __Symbol("BUTTONSAVECHANGELIST"));
					}
					else
					{
						oSDM.SetDefaultAction(new __Symbol("BUTTONSAVENOTE"));
					}
				}
				else
				{
					oSDM.EnableOnlyDefaultDropDown(false);
					oSDM.SetDefaultAction(new __Symbol("BUTTONSAVE"));
				}
			}
		}
	}

	/// <summary>
	/// Always returns false. Session scope clears the session fields without touching a
	/// transaction. Single scope rolls back the transaction only when no session is active. A
	/// single-save rollback during a session returns early and leaves the caption as it is.
	/// </summary>
	public virtual bool _RollbackLogToChangeList(bool lSessionWide)
	{
		if (lSessionWide)
		{
			oSessionLogToChangeList = null;
			lSessionChangeList = false;
		}
		else if (oSessionLogToChangeList == null)
		{
			LibraryFunctions.DebugOutput("ERROR occured - try to roolback");
			oTransaction.Rollback();
		}
		else
		{
			return false;
		}
		if (!RTFunctions.Empty(cOrgShellCaption))
		{
			oProject.ShellWindow.Caption = cOrgShellCaption;
		}
		return false;
	}

	public virtual bool BeginLogToChangeList(bool lOnlyUseNote, VO.Window oOwnerWindow)
	{
		return _BeginLogToChangeList(lOnlyUseNote, oOwnerWindow, false);
	}

	/// <summary>
	/// Subscribers are notified only after the session state is set, so
	/// SessionLoggingUsingChangeList already reflects the new choice.
	/// </summary>
	public virtual bool BeginLogToSessionChangeList(bool lOnlyUseNote, VO.Window oOwnerWindow)
	{
		if (_BeginLogToChangeList(lOnlyUseNote, oOwnerWindow, true))
		{
			_NotifySaveButtonsSessionChangeList(true);
			return true;
		}

		return false;
	}

	[__ClipperCall(new string[] { })]
	public virtual bool CommitLogToChangeList(params __Usual[] args)
	{
		return _CommitLogToChangeList(false);
	}

	[__ClipperCall(new string[] { })]
	public virtual bool CommitLogToSessionChangeList(params __Usual[] args)
	{
		// Subscribers are released only if the commit succeeded; a failed commit has already
		// cleared session state through rollback.
		if (_CommitLogToChangeList(true))
		{
			_NotifySaveButtonsSessionChangeList(false);
			return true;
		}

		return false;
	}

	public virtual Torvoza.Galtenix.Classes.Changelist GetChangeListToUse(VO.Window oOwnerWin)
	{
		var oChooseChangeListDialog = new ChooseChangeListDialog(new __Usual(oOwnerWin), new __Usual(oProject));
		oChooseChangeListDialog.Show(3);
		// Result 1 is set by the dialog's Ok method, which also copied the typed log note onto the
		// selected list.
		if (oChooseChangeListDialog.Result == 1)
		{
			return oChooseChangeListDialog.SelectedChangeList;
		}
		return null;
	}

	public virtual Torvoza.Galtenix.Classes.Changelist GetLogNoteToUse(VO.Window oOwnerWin)
	{
		DynamicGUIDialog oDynGUIDialog;

		oDynGUIDialog = new DynamicGUIDialog(new __Usual(oOwnerWin), 1, Languages.Language.GetLang("LANG_LOG_NOTE"),
			new __Array(new __Usual[] { Languages.Language.GetLang("LANG_LOG_NOTE") }),
			new __Array(new __Usual[] { "D" }),
			new __Array(new __Usual[0]),
			true,
			new __Array(new __Usual[] { new __Array(new __Usual[] { 200, 3 }) }));

		oDynGUIDialog.Show(3);
		// Cancel or a non-string field value yields null, which makes _BeginLogToChangeList fail
		// without side effects.
		if (oDynGUIDialog.Result != 1 ||
			!RTFunctions.IsString(oDynGUIDialog.Values[0]))
		{
			return null;
		}

		Torvoza.Galtenix.Classes.Changelist oLogNote;
		// ID 0 marks a list that is not stored; only its LogNote carries meaning.
		oLogNote = new Torvoza.Galtenix.Classes.Changelist(0, oProject);
		oLogNote.LogNote = (string)oDynGUIDialog.Values[0];
		if (RTFunctions.Empty(oLogNote.LogNote))
		{
			LibraryFunctions.InformationBox(Languages.Language.GetLang("LANG_WARNING"), Languages.Language.GetLang("LANG_WARNING_MUST_CHOOSE_DATA"), oOwnerWin);
			// A blank note warns and reopens the dialog by recursion, repeating until the user
			// enters text or cancels.
			return GetLogNoteToUse(oOwnerWin);
		}

		return oLogNote;
	}

	public virtual void SubscribeToSessionChangelistUpdates(object oMenuOrButton)
	{
		// Only the two control types handled by _NotifySaveButtonsSessionChangeList are accepted;
		// anything else is logged and ignored.
		if (!RTFunctions.IsInstanceOfUsual(new __Usual(oMenuOrButton), "SaveChangeListSplitButtonController") &&
			!RTFunctions.IsInstanceOfUsual(new __Usual(oMenuOrButton), "SaveDropDownMenu"))
		{
			LibraryFunctions.DebugOutput("ERROR - unable to add this object to subscription! ", new __Usual(oMenuOrButton));
			return;
		}

		RTFunctions.AAdd(aSaveControlsToNotify, new __Usual(oMenuOrButton));

		// Check if this should be enabled
		if (SessionLoggingUsingChangeList || SessionLoggingUsingLogNote)
		{
			// Subscribing during an active session re-notifies every subscriber, so the new
			// control starts out locked like the others.
			_NotifySaveButtonsSessionChangeList(true);
		}
	}

	public virtual void UnsubscribeToSessionChangelistUpdates(object oMenuOrButton)
	{
		if (RTFunctions.Empty(aSaveControlsToNotify))
		{
			return;
		}

		uint nLen = RTFunctions.ALen(aSaveControlsToNotify);
		for (uint i = 1; i <= nLen; i++)
		{
			// Removes only the first match; ADel takes the 1-based index and shifts later elements
			// down, then ASize drops the freed last slot.
			if (aSaveControlsToNotify[(int)i - 1] == new __Usual(oMenuOrButton))
			{
				RTFunctions.ADel(aSaveControlsToNotify, i);
				RTFunctions.ASize(aSaveControlsToNotify, nLen - 1);
				return;
			}
		}

		LibraryFunctions.DebugOutput("WARNING - unable to unsubscribe object. Not found", RTFunctions.AsString(new __Usual(oMenuOrButton)));
	}

	public ChangeListManager(Torvoza.Galtenix.Classes.Project oProject)
	{
		cOrgShellCaption = "";
		oTransaction = new Infrastructure.Data.NullTransaction();
		this.oProject = oProject;
		aSaveControlsToNotify = new __Array(new __Usual[0]);
	}

	/// <summary>
	/// Carries over the session state and saved caption from an earlier manager, but not its
	/// subscribers or transaction, which start fresh.
	/// </summary>
	public ChangeListManager(Torvoza.Galtenix.Classes.Project oProject, ChangeListManager oPreviousState)
	{
		cOrgShellCaption = "";
		oTransaction = new Infrastructure.Data.NullTransaction();
		this.oProject = oProject;
		aSaveControlsToNotify = new __Array(new __Usual[0]);
		if (oPreviousState != null)
		{
			oSessionLogToChangeList = oPreviousState.oSessionLogToChangeList;
			lSessionChangeList = oPreviousState.lSessionChangeList;
			cOrgShellCaption = oPreviousState.cOrgShellCaption;
		}
	}

	[__ClipperCall(new string[] { })]
	public virtual bool RollbackLogToChangeList(params __Usual[] args)
	{
		return _RollbackLogToChangeList(false);
	}
}

public partial class ChooseChangeListDialog : VO.DialogWindow
{
	/// <summary>
	/// Set from the combo box on load and selection; Ok and Delete are enabled only while it is
	/// non-null.
	/// </summary>
	protected Torvoza.Galtenix.Classes.Changelist oSelectedChangeList;
	protected Torvoza.Galtenix.Classes.Project oProject;
	protected GUIElementComboBox oChangeListGE;
	protected GUIElementMultiLine oLogNoteGE;
	protected VO.PushButton oOKPB;
	protected VO.PushButton oDelPB;

	/// <summary>
	/// ChooseChangeListDialog(oOwner, oProject): the project's change lists in a combo box with a
	/// log note under it; New and Delete edit the list, OK (result 1) takes the chosen one.
	/// </summary>
	public ChooseChangeListDialog(__Usual oOwner, __Usual oProject)
		: base(__Usual.ToObject(oOwner), "IDD_DEFDLG", true)
	{
		// The project is kept for reading change lists through its manager and for creating new
		// ones.
		this.oProject = (Torvoza.Galtenix.Classes.Project)__Usual.ToObject(oProject);
		this.Caption = Languages.Language.GetLang("LANG_CHANGE_LIST");

		var oDrawer = new DynamicGUIDrawer();
		// The combo's values are the Changelist objects from each {name, Changelist} pair, with
		// the names shown as text.
		oChangeListGE = new GUIElementComboBox(new __Array(), 4, new VO.Dimension(300, 20), "", false);
		oDrawer.Add(Languages.Language.GetLang("LANG_CHANGE_LIST"), oChangeListGE);
		oLogNoteGE = new GUIElementMultiLine(new __Array(new __Usual[] { 300, 4 }), 2);
		oDrawer.Add(Languages.Language.GetLang("LANG_LOG_NOTE"), oLogNoteGE);
		oDrawer.Draw(this, new VO.Point(5, 5));

		var oNewPB = new VO.PushButton(this, 101, new VO.Point(5, 5), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_NEW"));
		// Each hyperlabel name matches one of the methods New, Delete, Ok and Cancel below.
		oNewPB.HyperLabel = new VO.HyperLabel(new __Symbol("New"), Languages.Language.GetLang("LANG_NEW"));
		oDelPB = new VO.PushButton(this, 102, new VO.Point(90, 5), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_DELETE"));
		oDelPB.HyperLabel = new VO.HyperLabel(new __Symbol("Delete"), Languages.Language.GetLang("LANG_DELETE"));
		oOKPB = new VO.PushButton(this, 103, new VO.Point(175, 5), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_OK"));
		oOKPB.HyperLabel = new VO.HyperLabel(new __Symbol("Ok"), Languages.Language.GetLang("LANG_OK"));
		var oCancelPB = new VO.PushButton(this, 104, new VO.Point(260, 5), new VO.Dimension(80, 24), Languages.Language.GetLang("LANG_CANCEL"));
		oCancelPB.HyperLabel = new VO.HyperLabel(new __Symbol("Cancel"), Languages.Language.GetLang("LANG_CANCEL"));

		_LoadChangeLists(null);
	}

	public virtual Torvoza.Galtenix.Classes.Changelist SelectedChangeList
	{
		get { return oSelectedChangeList; }
	}

	/// <summary>
	/// Refills the combo from the database after any change. With no list given it selects the
	/// first loaded one: element [1] of the first pair is its Changelist. Selection goes by name
	/// text, then the combo's value becomes the selected object. If nothing loads, the previous
	/// selection is kept.
	/// </summary>
	public virtual void _LoadChangeLists(Torvoza.Galtenix.Classes.Changelist oChangeListToSelect)
	{
		var oComboBox = (VO.ComboBox)(object)oChangeListGE.Control;
		__Array aChangeLists = ((ChangeListManager)oProject.ChangeListManager).ChangeLists;
		oComboBox.FillUsing(aChangeLists);
		if (oChangeListToSelect == null && RTFunctions.ALen(aChangeLists) > 0)
		{
			// Example: with lists {"A", oA}, {"B", oB}, aChangeLists[0][1] is oA.
			oChangeListToSelect = (Torvoza.Galtenix.Classes.Changelist)__Usual.ToObject(((__Array)aChangeLists[0])[1]);
		}

		if (oChangeListToSelect != null)
		{
			oComboBox.TextValue = oChangeListToSelect.Name;
			oSelectedChangeList = (Torvoza.Galtenix.Classes.Changelist)__Usual.ToObject(oComboBox.Value);
		}
		_UpdateButtons();
	}

	[__ClipperCall(new string[] { })]
	public virtual void _UpdateButtons(params __Usual[] aUpdate)
	{
		if (oSelectedChangeList != null)
		{
			oOKPB.Enable();
			if (oDelPB != null)
			{
				oDelPB.Enable();
			}
		}
		else
		{
			oOKPB.Disable();
			if (oDelPB != null)
			{
				oDelPB.Disable();
			}
		}
	}

	[__ClipperCall(new string[] { })]
	public virtual void Cancel(params __Usual[] args)
	{
		EndDialog(0);
	}

	[__ClipperCall(new string[] { })]
	public virtual void Delete(params __Usual[] args)
	{
		if (!RTFunctions.IsInstanceOfUsual(oChangeListGE.Value, "Changelist"))
		{
			LibraryFunctions.DebugOutput("ERROR - no selected changelist. Unable to delete");
			return;
		}

		var oChangeList = (Torvoza.Galtenix.Classes.Changelist)__Usual.ToObject(oChangeListGE.Value);
		// Deletion runs only after a yes/no confirmation naming the list.
		if (LibraryFunctions.YesNoBox(Languages.Language.GetLang("LANG_CONFIRM_DELETE") + " " + oChangeList.Name, LibraryFunctions.StringMerge(Languages.Language.GetLang("LANG_CONFIRM_DELTE_CHANGE_LIST"), oChangeList.Name), this))
		{
			oChangeList.Delete();
			// The list is deleted in memory and then saved; the combo is reloaded only if the save
			// succeeds, which reselects the first remaining list.
			if (oChangeList.Save())
			{
				_LoadChangeLists(null);
			}
		}
	}

	[__ClipperCall(new string[] { "oControlEvent" })]
	public override __Usual ListBoxSelect(params __Usual[] args)
	{
		__Usual oControlEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
		base.ListBoxSelect(oControlEvent);
		// A non-Changelist value (no entry chosen) clears the selection, so the buttons are
		// disabled.
		if (RTFunctions.IsInstanceOfUsual(oChangeListGE.Value, "Changelist"))
		{
			oSelectedChangeList = (Torvoza.Galtenix.Classes.Changelist)__Usual.ToObject(oChangeListGE.Value);
		}
		else
		{
			oSelectedChangeList = null;
		}
		_UpdateButtons();

		return __Usual._NIL;
	}

	[__ClipperCall(new string[] { })]
	public virtual void New(params __Usual[] args)
	{
		DynamicGUIDialog oDynGUIDialog;

		string cName = "";
		// Loops until a name is non-empty after trimming. For example "  " trims to "", shows an
		// error and asks again; cancel leaves the method without creating anything.
		while (RTFunctions.Empty(cName))
		{
			oDynGUIDialog = new DynamicGUIDialog(new __Usual(this), 1, Languages.Language.GetLang("LANG_NEW"),
				new __Array(new __Usual[] { Languages.Language.GetLang("LANG_NAME") }),
				new __Array(new __Usual[] { "C" }),
				__Usual._NIL,
				true,
				new __Array(new __Usual[] { 200 }));

			oDynGUIDialog.Show(3);
			if (oDynGUIDialog.Result != 1)
			{
				return;
			}

			cName = XSharp.Core.Functions.AllTrim((string)oDynGUIDialog.Values[0]);
			if (RTFunctions.Empty(cName))
			{
				LibraryFunctions.InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_YOU_MUST_ENTER_NAME"), this);
			}
		}

		var oChangeList = new Torvoza.Galtenix.Classes.Changelist(0, oProject);
		oChangeList.Name = cName;
		if (!oChangeList.Save())
		{
			return;
		}
		// Reloading with the new object selects it by name.
		_LoadChangeLists(oChangeList);
	}

	[__ClipperCall(new string[] { })]
	public virtual void Ok(params __Usual[] args)
	{
		if (oSelectedChangeList == null)
		{
			LibraryFunctions.DebugOutput("ERROR - empty selected - should not happend...");
			return;
		}

		// Copies the note typed here onto the chosen list, so _BeginLogToChangeList inserts that
		// note along with the list id.
		oSelectedChangeList.LogNote = (string)oLogNoteGE.Value;

		EndDialog(1);
	}
}

public class NotifyDestroyButton : VO.PushButton
{
	public NotifyDestroyButton(object oOwner, object nId = null, object oPoint = null, object oDimension = null) : base(oOwner, nId, oPoint, oDimension)
	{
	}

	protected object oObjectToNotify;

	public virtual object ObjectToNotify
	{
		set { oObjectToNotify = value; }
	}

	[__ClipperCall(new string[] { })]
	public override __Usual Destroy(params __Usual[] args)
	{
		// Without a target or a ButtonDestroyed method the message is skipped and logged, but the
		// button is still destroyed.
		if (oObjectToNotify == null || !RTFunctions.IsMethod(oObjectToNotify, "ButtonDestroyed"))
		{
			LibraryFunctions.DebugOutput("ERROR - unable to send message. Empty object or no implementation of method 'ButtonDestroyed'", new __Usual(this), new __Usual(oObjectToNotify));
			return base.Destroy();
		}

		// Notifies before the base Destroy, so the target still sees a live button.
		RTFunctions.Send(new __Usual(oObjectToNotify), new __Symbol("BUTTONDESTROYED"), new __Usual(this));

		return base.Destroy();
	}
}

public class SaveButtonsController
{
	public SaveButtonsController()
	{
	}
}

public class SaveChangeListSplitButtonController : SplitButtonController
{
	/// <summary>
	/// SaveChangeListSplitButtonController(oProject, cSavedPreferenceKey, lForceChangeList,
	/// lAllowChangeList, lAllowLogNote): the save button of a form with its drop-down of save kinds:
	/// plain save (left out when saving in a change list is forced), save in a change list and save
	/// with a log note, as allowed; each option is {symbol, menu text, button text}, the button
	/// texts those of SaveDropDownMenu. The last kind chosen is kept under the preference key.
	/// </summary>
	public SaveChangeListSplitButtonController(Torvoza.Galtenix.Classes.Project oProject, string cSavedPreferenceKey, bool lForceChangeList, bool lAllowChangeList, bool lAllowLogNote)
		: base(new __Usual(oProject), new __Usual(_SaveButtonOptions(lForceChangeList, lAllowChangeList, lAllowLogNote)), cSavedPreferenceKey)
	{
	}

	/// <summary>
	/// Builds options as {symbol, menu text, button text}. Example: force true, note allowed gives
	/// two options, change list then note; all flags false gives only plain save. Forcing a change
	/// list adds it even when lAllowChangeList is false.
	/// </summary>
	private static __Array _SaveButtonOptions(bool lForceChangeList, bool lAllowChangeList, bool lAllowLogNote)
	{
		__Array aOptions = new __Array();
		if (!lForceChangeList)
		{
			RTFunctions.AAdd(aOptions, new __Array(new __Usual[] { new __Symbol("BUTTONSAVE"), Languages.Language.GetLang("LANG_SAVE"), Languages.Language.GetLang("LANG_SAVE") }));
		}
		if (lForceChangeList || lAllowChangeList)
		{
			RTFunctions.AAdd(aOptions, new __Array(new __Usual[] { new __Symbol("BUTTONSAVECHANGELIST"), Languages.Language.GetLang("LANG_SAVE") + " (" + Languages.Language.GetLang("LANG_CHANGE_LIST") + ")", Languages.Language.GetLang("LANG_SAVE") + " (*)" }));
		}
		if (lAllowLogNote)
		{
			RTFunctions.AAdd(aOptions, new __Array(new __Usual[] { new __Symbol("BUTTONSAVENOTE"), Languages.Language.GetLang("LANG_SAVE") + " (" + Languages.Language.GetLang("LANG_LOG_NOTE") + ")", Languages.Language.GetLang("LANG_SAVE") }));
		}
		return aOptions;
	}

	/// <summary>
	/// The save kind last used or shown by default; read by SaveUsingChangeList and
	/// SaveUsingLogNote.
	/// </summary>
	protected __Symbol symLastSaveType;

	public virtual bool SaveUsingChangeList
	{
		get { return symLastSaveType == new __Symbol("BUTTONSAVECHANGELIST"); }
	}

	/// <summary>
	/// Reading this has a side effect: a note save reports true once and then resets the kind to
	/// BUTTONSAVE, so a second read returns false.
	/// </summary>
	public virtual bool SaveUsingLogNote
	{
		get
		{
			// Set the first method to #ButtonSave, so next time the right method will be used.
			if (symLastSaveType == new __Symbol("BUTTONSAVENOTE"))
			{
				symLastSaveType = new __Symbol("BUTTONSAVE");
				return true;
			}

			return false;
		}
	}

	/// <summary>
	/// Removes this controller from the manager's subscribers when its button goes away, so later
	/// session changes do not reach a destroyed button.
	/// </summary>
	public override void ButtonDestroyed(VO.PushButton oPB)
	{
		base.ButtonDestroyed(oPB);
		if (oProject == null)
		{
			return;
		}

		if (oProject.ChangeListManager == null)
		{
			return;
		}

		((ChangeListManager)oProject.ChangeListManager).UnsubscribeToSessionChangelistUpdates(this);
	}

	/// <summary>
	/// Subscribes after the base has drawn the button, because subscribing during an active session
	/// changes the button right away. The initial save kind comes from the main button's hyperlabel
	/// name.
	/// </summary>
	public override void Draw(VO.Window oOwner, VO.Point oPoint, VO.Dimension oDimension)
	{
		base.Draw(oOwner, oPoint, oDimension);

		((ChangeListManager)oProject.ChangeListManager).SubscribeToSessionChangelistUpdates(this);
		symLastSaveType = (__Symbol)RTFunctions.IVarGet(__Usual.ToObject(oMainButton.HyperLabel), "NameSym");
	}

	/// <summary>
	/// Only plain and change-list saves become the default action; a note save is recorded but not
	/// kept as default, matching SaveUsingLogNote's reset.
	/// </summary>
	public virtual void SaveMethodCalled(__Symbol symMethodName)
	{
		if (symMethodName == new __Symbol("BUTTONSAVE") || symMethodName == new __Symbol("BUTTONSAVECHANGELIST"))
		{
			SetDefaultAction(symMethodName);
		}

		symLastSaveType = symMethodName;
	}
}

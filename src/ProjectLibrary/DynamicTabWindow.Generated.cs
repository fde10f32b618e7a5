using XSharp;
using VO;
using Languages;
using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.ProjectLibrary;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using static VOWin32APILibrary.Functions;

/// <summary>
/// Window that shows one record's fields in a DynamicTabDialog. lEdited tracks unsaved edits and is
/// mirrored in the caption suffix.
/// </summary>
public class DynamicTabWindow : NextPrevSplitWindow
{
	protected DynamicTabDialog oTabDialog;
	protected bool lEdited;
	protected bool lIsReadOnly;
	protected FieldDataManager oFieldDataManager;
	protected IDynamicCacheFilter oDynamicCacheFilter;
	protected WindowCache oWindowCache;
	protected TabWindowDrawerProperties oTabWindowDrawerProperties;
	protected bool lDrawButtonPane;
	protected int nTabControlHeight;
	protected int nPane;
	protected Project oProject;

	public DynamicTabWindow()
	{
	}

	/// <summary>
	/// DynamicTabWindow(oOwner, oProject): the split window whose pane nPane (the first) holds the
	/// tab dialog; the subclass sets the window cache and drawer properties and draws it through
	/// DrawDynamicTabDialog, as Redraw does.
	/// </summary>
	public DynamicTabWindow(__Usual oOwner, Project oProject)
		: base(__Usual.ToObject(oOwner))
	{
		this.oProject = oProject;
		nPane = 1;
		oTabDialog = new DynamicTabDialog(this, oProject);
	}

	public virtual IDynamicCacheFilter DynamicCacheFilter
	{
		get
		{
			return oDynamicCacheFilter;
		}
		set
		{
			// Setting the filter rebuilds the whole tab dialog, because the filter is only handed
			// to the dialog when it is drawn.
			oDynamicCacheFilter = value;
			Redraw();
		}
	}

	/// <summary>
	/// Returns false only when the user cancels or the answer is unknown. With no field manager or
	/// no edits it returns true without asking.
	/// </summary>
	public virtual bool _QuerySave(params __Usual[] args)
	{
		if (Empty(oFieldDataManager))
		{
			return true;
		}
		int nAnswer;
		if (lEdited)
		{
			this.SetFocus();
			nAnswer = YesNoCancelBox(Language.GetLang("LANG_DATA_CHANGED_CAPTION"), Language.GetLang("LANG_DATA_CHANGED_DESC"), this);
		}
		else
		{
			nAnswer = 0;
		}
		switch (nAnswer)
		{
			case 1: /*YesBOX*/
				this.Save();
				break;
			case 2: /*NoBOX*/
				// Answering No still sends SAVED so the caption suffix and lEdited are cleared,
				// even though nothing was written.
				this.Notify(new __Symbol("SAVED"));
				break;
			case 3: /*CancelBOX, Cancel or x clicked*/
				return false;
			case 0: /*lEdited = false*/
				break;
			default:
				ErrorMsgBox("", "DynamicTabDialog:_QuerySave() - Unknown error: " + AsString(nAnswer), this);
				return false;
		}
		return true;
	}

	// Must be overwritten by all windows where Dynamic Tab Window is shown.
	public virtual DBItem CreateDbItemFromId(int nId)
	{
		// The base version only reports an error and returns null, so FillDataSavingFirst fails
		// for numeric ids unless a subclass overrides this.
		ErrorMsgBox("", "DynamicTabWindow:CreateDbItemFromId() Must be overwritten by all windows navigating on ListWindows.", this);
		return null;
	}

	public virtual void DrawDynamicTabDialog(params __Usual[] args)
	{
		this.SetPaneClient(oTabDialog, nPane);
		oTabDialog.DynamicCacheFilter = oDynamicCacheFilter;
		oTabDialog.DrawTabs(oWindowCache, oTabWindowDrawerProperties, nTabControlHeight, lDrawButtonPane);
	}

	public override void EnableAccelerators(params __Usual[] args)
	{
		// Also disable tab used in dynamic tabdialog
		this.Accelerator = new _Accelerator(9);
	}

	/// <summary>
	/// Accepts either a numeric id, resolved through CreateDbItemFromId, or a DBItem. It always
	/// asks about saving first and forces a reload.
	/// </summary>
	public override bool FillDataSavingFirst(__Usual xIn)
	{
		DBItem kDbItem = null;

		if (IsNumeric(xIn))
		{
			kDbItem = this.CreateDbItemFromId((int)xIn);
		}
		else if (IsInstanceOf(__Usual.ToObject(xIn), "DBITEM"))
		{
			kDbItem = (DBItem)__Usual.ToObject(xIn);
		}

		if (Empty(kDbItem))
		{
			ErrorMsgBox("", "DynamicTabWindow:FillDataSavingFirst() - Unable to fill item: " + AsString(xIn), this);
			return false;
		}
		return this.Load(kDbItem, true, true);
	}

	public virtual bool Load(DBItem oItem, bool lSavingFirst, bool lForceReload)
	{
		if (lSavingFirst)
		{
			// Asking before anything changes lets a Cancel keep the current record and its edits
			// untouched.
			if (!this._QuerySave())
			{
				return false;
			}
		}

		if (Empty(oFieldDataManager) || Empty(oItem))
		{
			return false;
		}

		this.DisableEnableToolBarItems();
		// The item is set on the shared field manager before the dialog loads from it.
		oFieldDataManager.Item = oItem;

		return oTabDialog.Load(oFieldDataManager, lForceReload);
	}

	// The only supported menu option is changing tabs between dynflags.
	// This is possible by using the DynamicTabs Menu.
	public override __Usual MenuCommand(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		// Next tab
		base.MenuCommand(oEvent);
		bool lSelectNext = false;
		if ((int)IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1123) //CL1_Next
		{
			lSelectNext = true;
		}
		else if ((int)IVarGet(__Usual.ToObject(oEvent), "ItemId") == 1124) //CL1_Prev
		{
			lSelectNext = false;
		}
		else
		{
			return __Usual._NIL;
		}
		oTabDialog.SelectNextFlag(lSelectNext);
		return __Usual._NIL;
	}

	public virtual __Usual Notify(params __Usual[] args)
	{
		__Usual sEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		string cText = "";
		string cOrgText;
		// The suffix is appended only on the first EDITED, so repeated edits never stack it in the
		// caption.
		if ((__Symbol)sEvent == new __Symbol("EDITED"))
		{
			if (!lEdited)
			{
				cText = (string)this.Caption;
				cText += Language.GetLang("LANG_DATA_EDITED");
				this.Caption = cText;
				lEdited = true;
			}
		}
		else if ((__Symbol)sEvent == new __Symbol("SAVED"))
		{
			if (lEdited)
			{
				cOrgText = (string)this.Caption;
				// Cuts off exactly the suffix length from the end. For example, a caption of 12
				// characters with a 3-character suffix keeps the first 9. This relies on the
				// caption still ending with the suffix added above.
				cText = SubStr(cOrgText, 1, XSharp.Core.Functions.SLen(cOrgText) - XSharp.Core.Functions.SLen(Language.GetLang("LANG_DATA_EDITED")));
				this.Caption = cText;
				lEdited = false;
			}
		}
		return __Usual._NIL;
	}

	public override __Usual QueryClose(params __Usual[] args)
	{
		__Usual oE = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		// Both checks always run, so the save prompt appears even when the base class refuses to
		// close.
		bool lReturn = (bool)base.QueryClose(oE);
		bool lSave = this._QuerySave();
		return lReturn && lSave;
	}

	public virtual unsafe void Redraw(params __Usual[] args)
	{
		string cFlagNo = "";

		if (!this._QuerySave())
		{
			return;
		}

		ShowWaitCursor();
		// Window painting is locked while the dialog is torn down and rebuilt, and unlocked at the
		// end.
		LockWindowUpdate(this.Handle());

		// dialog popped..
		if (IsInstanceOfUsual(((TabControl)oTabDialog.TabControl).SelectedTabPage, "DYNAMICFLAGWINDOW"))
		{
			// The selected flag is remembered so the same tab can be selected again after the
			// rebuild.
			cFlagNo = ((DynamicFlagWindow)__Usual.ToObject(((TabControl)oTabDialog.TabControl).SelectedTabPage)).FlagNo;
		}

		oTabDialog.EndDialog(1);
		oTabDialog = new DynamicTabDialog(this, oProject);
		this.DrawDynamicTabDialog();
		// Pending edits were already asked about before the old dialog was ended.
		this.Load(oFieldDataManager.Item, false, true);

		if (!Empty(cFlagNo))
		{
			oTabDialog.SelectFlag(cFlagNo);
		}

		LockWindowUpdate(null);
		ShowNormalCursor();
	}

	public virtual bool Save(params __Usual[] args)
	{
		bool lReturn;
		bool lNote = false;
		// The split save button's variant (drawn only with the button pane): a save in a change
		// list or with a log note runs inside the log the user chooses, and is committed with it.
		bool lLog = lDrawButtonPane && (oTabDialog.SaveUsingChangeList || (lNote = oTabDialog.SaveUsingLogNote));
		ChangeListManager oCLM = (ChangeListManager)oProject.ChangeListManager;
		if (lLog && !oCLM.BeginLogToChangeList(lNote, this))
		{
			return false;
		}
		lReturn = oTabDialog.Save();
		if (lLog)
		{
			lReturn = lReturn ? oCLM.CommitLogToChangeList() : oCLM.RollbackLogToChangeList();
		}
		// SAVED is sent even when the dialog save returns false, so the edited marker is cleared
		// either way.
		this.Notify(new __Symbol("SAVED"));
		return lReturn;
	}

	public virtual void SetReadOnly(bool lValue)
	{
		lIsReadOnly = lValue;
		oTabDialog.SetReadOnly(lValue);
	}
}

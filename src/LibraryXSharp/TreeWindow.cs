/*
 * A split window that shows a tree of numbered levels, which it loads from and writes through the
 * manager in oManager using late-bound RT.Send calls. BuildTreeView fills the tree by walking the
 * manager's level records. AddLevel, RenameLevel and DeleteLevel call the manager's database
 * methods first and change the tree only when those succeed. Item symbols are built from level
 * ids, and item text reads "number - name"; the GetSelected* methods parse these back. Search
 * state in cSearchString and oLastFound is shared by the search box, Search and the keys that
 * repeat a search, and selection changes are forwarded to the owner when it has the matching
 * methods.
 */
using XSharp;
using XSharp.Internal;
using VO;
using Languages;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Library_XSharp;

public class TreeWindow : FixedSplitWindow
{
	/// <summary>
	/// Tree-view style bit; TreeViewMouseButtonDoubleClick tests it to decide whether a
	/// double-click should confirm through the owner.
	/// </summary>
	private const int TVS_CHECKBOXES = 0x0100;
	/// <summary>
	/// Key code passed to GetKeyState, where a negative result means the key is held down.
	/// </summary>
	private const int VK_SHIFT = 0x10;

	/// <summary>
	/// An item whose symbol is NULL makes AddLevel send an empty parent id to the manager and show
	/// the new child in bold.
	/// </summary>
	private static readonly __Symbol symNull = RT.String2Symbol("NULL");
	private static readonly __Symbol symProject = RT.String2Symbol("PROJECT");
	private static readonly __Symbol symRoot = RT.String2Symbol("ROOT");
	private static readonly __Symbol symOnKey = RT.String2Symbol("ONKEY");
	private static readonly __Symbol symOk = RT.String2Symbol("OK");
	private static readonly __Symbol symLevelSelectionChanged = RT.String2Symbol("LEVELSELECTIONCHANGED");
	private static readonly __Symbol symDecideMenu = RT.String2Symbol("DECIDEMENU");

	protected TreeView oTreeView;
	/// <summary>
	/// Receiver of every RT.Send call to the database layer (GetLevels, AddLevelToDB,
	/// UpdateLevelInDB, DeleteLevelFromDB and others).
	/// </summary>
	protected __Usual oManager;
	/// <summary>
	/// Last level id that TreeViewSelectionChanged read; it is set only when the owner has
	/// LevelSelectionChanged and Shift is not held.
	/// </summary>
	protected int nLevelID;
	protected string cSearchString;
	/// <summary>
	/// Last search hit; Search continues after it when the same string is searched again.
	/// </summary>
	protected TreeViewItem oLastFound;
	/// <summary>
	/// Left null unless an override of SetCustomLayout sets it, in which case the constructor uses
	/// it as the split layout.
	/// </summary>
	protected Dimension oCustomLayout;
	protected int nTreeWiewPaneIndex;
	protected bool lEnableHorizontalDrag;

	public TreeWindow()
	{
	}

	/// <summary>
	/// A split window whose pane holds the tree view; a subclass may set another layout in
	/// SetCustomLayout.
	/// </summary>
	public TreeWindow(object oOwner, object oPoint = null, object oDimension = null, object kStyle = null)
		: base(oOwner)
	{
		// The tree view is created with control id 1000, position 0,0 and size 200x300 unless
		// other values are passed.
		nTreeWiewPaneIndex = 1;
		oTreeView = new TreeView(this, 1000, oPoint ?? new Point(0, 0), oDimension ?? new Dimension(200, 300),
			kStyle ?? (VOWin32APILibrary.Functions.TVS_HASBUTTONS | VOWin32APILibrary.Functions.TVS_HASLINES | VOWin32APILibrary.Functions.TVS_LINESATROOT | VOWin32APILibrary.Functions.TVS_SHOWSELALWAYS));
		// Runs after the tree view exists and before Layout is assigned, so an override can fill
		// oCustomLayout; without one the layout is 1x1.
		SetCustomLayout();
		Layout = oCustomLayout ?? new Dimension(1, 1);
	}

	public virtual int CurrentLevel
	{
		get { return nLevelID; }
	}

	public virtual __Usual Manager
	{
		get { return oManager; }
	}

	public virtual TreeView TreeView
	{
		get { return oTreeView; }
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void _ShowSearchBox(params __Usual[] a)
	{
		SimpleSearchDialogStarter oBox;

		oBox = new SimpleSearchDialogStarter();
		// The dialog opens pre-filled with the previous search string.
		oBox.Start(cSearchString);

		if (oBox.Window.Result == (__Usual)1)
		{
			// Clearing the string first makes Search treat the entry as a new search from the
			// first item, even if it equals the last one.
			cSearchString = "";
			this.Search(oBox.Window.SearchString);
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void AddLevel(params __Usual[] a)
	{
		TreeView oTV;
		TreeViewItem oLast;
		_DialogWindow oBrowser;
		TreeViewItem oNew;
		string cName;
		string cText;

		cName = "";
		cText = "";

		// Two-field character dialog (number, name) with empty initial values; a Result of 1 means
		// it was confirmed.
		oBrowser = new _DialogWindow(new __Usual(this), 2, Language.GetLang("LANG_ADD_LEVEL"),
			new __Array(new __Usual[] { Language.GetLang("LANG_NUMBER"), Language.GetLang("LANG_NAME") }),
			new __Array(new __Usual[] { "C", "C" }),
			new __Array(new __Usual[0]),
			__Usual._NIL,
			new __Array(new __Usual[] { 25, 120 }),
			new __Array(new __Usual[] { 2, 100 }));
		oBrowser.Show();

		oTV = this.TreeView;
		oLast = (TreeViewItem)__Usual.ToObject(oTV.GetSelectedItem());
		// The selection is checked only after the dialog closes, so with nothing selected the
		// entered values are dropped.
		if (oLast == null)
		{
			return;
		}
		if (__Usual.__InexactEquals(oBrowser.Result, (__Usual)1))
		{
			__Array aResult;

			aResult = oBrowser.Values;
			cName = Core.AllTrim(RT.AsString(aResult[0]));

			if (RT.Empty(cName))
			{
				new ErrorBox(__Usual._NIL, Language.GetLang("LANG_YOU_MUST_ENTER_NUMBER")).Show();
				return;
			}

			cText = Core.AllTrim(RT.AsString(aResult[1]));
			int nID;

			if (__Usual.__InexactEquals(oLast.NameSym, (__Usual)symNull))
			{
				// A manager result of 0 means no level was added, and the tree is left unchanged.
				nID = (int)RT.Send(oManager, "AddLevelToDB", "", cText, cName);
			}
			else
			{
				nID = (int)RT.Send(oManager, "AddLevelToDB", RT.Symbol2String(oLast.NameSym), cText, cName);
			}

			if (nID != 0)
			{
				oNew = new TreeViewItem(cName, cName + " - " + cText, __Usual._NIL, 1, 1);
				// Storing the id as the item symbol lets GetSelectedLevelID read it back with Val.
				oNew.NameSym = RT.String2Symbol(RT.Str(nID));

				if (__Usual.__InexactEquals(oLast.NameSym, (__Usual)symNull))
				{
					oNew.Bold = true;
				}

				// The new level is added as a child of the selected item.
				oTV.AddItem(oLast.NameSym, new __Usual(oNew));
				oTreeView.EnsureVisible(new __Usual(oNew));
			}
		}
	}

	public virtual void BuildTreeView(string cRootName)
	{
		TreeViewItem oItem;

		// If GetLevels returns false, no root item is added and the tree stays empty.
		if (!(bool)RT.Send(oManager, "GetLevels"))
		{
			return;
		}

		oItem = new TreeViewItem();
		oItem.NameSym = symProject;
		oItem.Value = new __Usual(new TreeItemDesc(3));
		oItem.TextValue = cRootName;
		oItem.StateImageIndex = 3;
		// The project root hangs under ROOT; every level without a parent is attached to it.
		oTreeView.AddItem(symRoot, new __Usual(oItem));

		while ((bool)RT.Send(oManager, "Has"))
		{
			__Symbol cParent;

			oItem = new TreeViewItem();

			// The manager reports a missing parent as the string "NIL".
			if (__Usual.__InexactEquals(RT.Send(oManager, "GetParentLevelId"), "NIL"))
			{
				cParent = symProject;
			}
			else
			{
				cParent = RT.String2Symbol((string)RT.Send(oManager, "GetParentLevelId"));
			}

			oItem.Bold = true;
			oItem.NameSym = RT.String2Symbol((string)RT.Send(oManager, "GetLevelId"));
			oItem.Value = RT.Send(oManager, "GetLevelValue");
			oItem.TextValue = RT.Send(oManager, "GetLevelTextValue");
			oItem.StateImageIndex = 3;

			oTreeView.AddItem(cParent, new __Usual(oItem));
			// Advances the manager's cursor; the loop ends when Has returns false.
			RT.Send(oManager, "Skip", 1);
		}

		// Called only after a successful GetLevels, once the loop has finished.
		RT.Send(oManager, "EndGet");

		oTreeView.Expand(symProject);
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void DeleteLevel(params __Usual[] a)
	{
		TreeView oTV;
		TreeViewItem oSelect;
		TreeViewItem oParent;

		oTV = this.TreeView;
		oSelect = (TreeViewItem)__Usual.ToObject(oTV.GetSelectedItem());
		if (oSelect == null)
		{
			return;
		}
		// The parent is looked up before the delete so that it can still be scrolled into view
		// afterwards.
		oParent = (TreeViewItem)__Usual.ToObject(oTV.GetParentItem(oSelect.NameSym));
		if (Library_XSharp.Functions.YesNoWarningBox(Language.GetLang("LANG_DELETE_LEVEL"), (string)((__Usual)(Language.GetLang("LANG_CONFIRM_DELETE") + " ") + oSelect.TextValue), this))
		{
			// The tree item is removed only if the database delete succeeded.
			if ((bool)RT.Send(oManager, "DeleteLevelFromDB", RT.Symbol2String(oSelect.NameSym)))
			{
				oTV.DeleteItem(oSelect.NameSym);
				oTreeView.EnsureVisible(new __Usual(oParent));
			}
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual TreeViewItem GetSelectedItem(params __Usual[] a)
	{
		return (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual int GetSelectedItemID(params __Usual[] a)
	{
		TreeViewItem oSelectedItem;

		oSelectedItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());

		if (oSelectedItem != null)
		{
			// Converts the symbol text from position 6 onward to a number; returns 0 when nothing
			// is selected.
			return (int)RT.Val(RT.SubStr(RT.Symbol2String(oSelectedItem.NameSym), 6));
		}
		else
		{
			return 0;
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual int GetSelectedLevelID(params __Usual[] a)
	{
		TreeViewItem oSelectedItem;

		oSelectedItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());

		if (oSelectedItem != null)
		{
			return (int)RT.Val(RT.Symbol2String(oSelectedItem.NameSym));
		}
		else
		{
			return 0;
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual string GetSelectedLevelName(params __Usual[] a)
	{
		TreeViewItem oSelectedItem;

		oSelectedItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());

		if (oSelectedItem != null)
		{
			// At gives the 1-based position of " - ", or 0. For "12 - Roof", At is 3, so the start
			// is 3-1+4 = 6 and the result is "Roof". Without a separator the unsigned arithmetic
			// wraps to 3, and the text from the third character is returned.
			return RT.SubStr(oSelectedItem.TextValue, Core.At(" - ", oSelectedItem.TextValue) - 1u + 4u);
		}

		return "";
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual __Usual GetSelectedValue(params __Usual[] a)
	{
		TreeViewItem oSelectedItem;

		oSelectedItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());

		if (oSelectedItem != null)
		{
			return oSelectedItem.Value;
		}
		return new __Usual(null);
	}

	protected virtual void SetCustomLayout()
	{
	}

	[ClipperCallingConvention(new string[] { })]
	public override __Usual Destroy(params __Usual[] a)
	{
		// The context menu is destroyed and cleared before the base window is destroyed.
		if (__Usual.__InexactNotEquals(oTreeView.ContextMenu, new __Usual(null)))
		{
			RT.Send(oTreeView.ContextMenu, "Destroy");
			oTreeView.ContextMenu = new __Usual(null);
		}
		return base.Destroy();
	}

	[ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
	public virtual __Usual OnKey(params __Usual[] a)
	{
		int nArgs = a != null ? a.Length : 0;
		__Usual oCon = nArgs >= 1 ? a[0] : __Usual._NIL;
		__Usual wKeyCode = nArgs >= 2 ? a[1] : __Usual._NIL;

		// The key is forwarded only when the owner has an ONKEY method.
		if (RT.IsMethod(__Usual.ToObject(this.Owner), (string)symOnKey))
		{
			RT.Send(this.Owner, symOnKey, oCon, wKeyCode);
		}
		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
	public virtual __Usual OnKeyDown(params __Usual[] a)
	{
		int nArgs = a != null ? a.Length : 0;
		__Usual wKeyCode = nArgs >= 2 ? a[1] : __Usual._NIL;

		// Key code 70 with key 17 held opens the search box; 114, or 71 with key 17 held, repeats
		// the last search if there is one.
		if (VOWin32APILibrary.Functions.GetKeyState(17) < 0 && wKeyCode == (__Usual)70)
		{
			this._ShowSearchBox();
		}
		else if (wKeyCode == (__Usual)114 || VOWin32APILibrary.Functions.GetKeyState(17) < 0 && wKeyCode == (__Usual)71)
		{
			if (!RT.Empty(cSearchString))
			{
				SearchNext();
			}
		}

		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void RenameLevel(params __Usual[] a)
	{
		TreeViewItem oSelect;
		_DialogWindow oBrowser;
		string cName = "";
		string cText = "";
		string cComp = "";

		oSelect = (TreeViewItem)__Usual.ToObject(TreeView.GetSelectedItem());
		cComp = oSelect.TextValue;
		// Position just before " - ", used to split the text into its number and name parts for
		// the dialog.
		uint nSearch = Core.At(" - ", cComp) - 1u;

		if (nSearch > 0)
		{
			cName = RT.SubStr(cComp, 0, nSearch);
		}
		else
		{
			cName = "";
		}

		cText = RT.SubStr(cComp, nSearch + 4u);

		// The dialog opens pre-filled with the current number and name.
		oBrowser = new _DialogWindow(new __Usual(this), 2, Language.GetLang("LANG_RENAME_LEVEL"),
			new __Array(new __Usual[] { Language.GetLang("LANG_NUMBER"), Language.GetLang("LANG_NAME") }),
			new __Array(new __Usual[] { "C", "C" }),
			new __Array(new __Usual[] { cName, cText }),
			__Usual._NIL,
			new __Array(new __Usual[] { 25, 120 }),
			new __Array(new __Usual[] { 2, 100 }));
		oBrowser.Show();

		if (__Usual.__InexactEquals(oBrowser.Result, (__Usual)1))
		{
			__Array aResult;

			aResult = oBrowser.Values;
			cName = Core.AllTrim(RT.AsString(aResult[0]));

			if (RT.Empty(cName))
			{
				new ErrorBox(__Usual._NIL, Language.GetLang("LANG_YOU_MUST_ENTER_NUMBER")).Show();
				return;
			}

			cText = Core.AllTrim(RT.AsString(aResult[1]));

			// The tree text is rebuilt only after the database update succeeds; SetItemAttributes
			// then pushes the new text to the control.
			if ((bool)RT.Send(oManager, "UpdateLevelInDB", RT.Symbol2String(oSelect.NameSym), cText, cName))
			{
				oSelect.TextValue = cName + " - " + cText;
				TreeView.SetItemAttributes(new __Usual(oSelect));
				TreeView.EnsureVisible(oSelect.NameSym);
			}
		}
	}

	public virtual void Search(string cString)
	{
		TreeViewItem oSearchItem;
		TreeViewItem oLast;
		oLast = oLastFound;
		oSearchItem = (TreeViewItem)__Usual.ToObject(oTreeView.GetFirstChildItem());

		// A search continues after the last hit only when the string is unchanged and an earlier
		// hit exists; otherwise it starts from the first child with no previous item.
		if (cString == cSearchString && oLastFound != null) // second search
		{
			oSearchItem = Library_XSharp.Functions.TreeViewItem_FindNext(oSearchItem, cString, ref oLast);
		}
		else
		{
			TreeViewItem oNone;
			oNone = null;
			oSearchItem = Library_XSharp.Functions.TreeViewItem_FindNext(oSearchItem, cString, ref oNone);
		}

		// With no hit, the search state and the current selection stay as they were.
		if (oSearchItem != null)
		{
			cSearchString = cString;
			oLastFound = oSearchItem;
			oTreeView.EnsureVisible(oSearchItem.NameSym);
			oTreeView.SelectItem(oSearchItem.NameSym);
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void SearchNext(params __Usual[] a)
	{
		this.Search(cSearchString);
	}

	[ClipperCallingConvention(new string[] { })]
	public override __Usual SetFocus(params __Usual[] a)
	{
		// Focus is passed on to the tree view rather than kept by the window.
		return oTreeView.SetFocus();
	}

	[ClipperCallingConvention(new string[] { "oTVME" })]
	public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] a)
	{
		__Usual oTVME = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;

		// The base handler runs before the owner is asked to confirm.
		base.TreeViewMouseButtonDoubleClick(oTVME);

		// A double-click confirms through the owner's OK only when the tree has no checkboxes.
		if (RT.IsMethod(__Usual.ToObject(this.Owner), (string)symOk) && !oTreeView.HasStyle(TVS_CHECKBOXES))
		{
			RT.Send(this.Owner, symOk);
		}
		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual TreeViewSelectionChanged(params __Usual[] a)
	{
		__Usual oEvent = (a != null ? a.Length : 0) >= 1 ? a[0] : __Usual._NIL;

		base.TreeViewSelectionChanged(oEvent);

		// The wait cursor stays on while the owner handles the selection change.
		Library_XSharp.Functions.ShowWaitCursor();

		// No level change is sent while Shift is held.
		if (RT.IsMethod(__Usual.ToObject(this.Owner), (string)symLevelSelectionChanged) && !(VOWin32APILibrary.Functions.GetKeyState(VK_SHIFT) < 0))
		{
			nLevelID = GetSelectedLevelID();
			// A level id of 0 (no selection or a non-numeric symbol) is not forwarded, although
			// nLevelID is still set to it.
			if (!RT.Empty(nLevelID))
			{
				RT.Send(this.Owner, "LevelSelectionChanged", nLevelID);
			}
		}

		// The menu update is independent of the Shift check above.
		if (RT.IsMethod(__Usual.ToObject(this.Owner), (string)symDecideMenu))
		{
			TreeViewItem oItem;
			oItem = GetSelectedItem();
			if (oItem != null)
			{
				RT.Send(this.Owner, "DecideMenu", new __Usual(oItem));
			}
		}

		Library_XSharp.Functions.ShowNormalCursor();

		return __Usual._NIL;
	}
}

/*
 * Hosts a tab control with three navigation pages: a system tree, a standard-component page and a
 * folder tree, all built in the constructor in that order. Most operations act only on the system
 * tree page and return early when another tab is showing. Drag and drop runs in two stages:
 * MouseDrag sets the cursor and drop highlight while hovering, then MouseButtonUp validates the
 * dropped list, asks for confirmation, moves each object with MoveTo and updates the tree. Tab
 * changes are reported to the view window through Notify with NAVIGATIONTABCHANGED, and node
 * changes are forwarded to the owner through LevelItemChanged.
 */
using Library_XSharp;
using galteNix;
using System;
using XSharp;
using XSharp.Internal;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Gui;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;
using Lib = Library_XSharp.Functions;

public class TdbSystemNavigationWindows : VO.DialogWindow
{
	/// <summary>
	/// Symbols are created once and compared by identity against tree item names and class-name
	/// symbols, for example SEARCH as the name of the search node and TDBSYSTEM as a dragged
	/// object's class.
	/// </summary>
	private static readonly __Symbol symSearch = RT.String2Symbol("SEARCH");
	private static readonly __Symbol symRoot = RT.String2Symbol("ROOT");
	private static readonly __Symbol symDropHighlight = RT.String2Symbol("DROPHIGHLIGHT");
	private static readonly __Symbol symLevelItemChanged = RT.String2Symbol("LEVELITEMCHANGED");
	private static readonly __Symbol symSystemTree = RT.String2Symbol("SYSTEMTREE");
	private static readonly __Symbol symStandardComponents = RT.String2Symbol("STANDARDCOMPONENTS");
	private static readonly __Symbol symFolderTree = RT.String2Symbol("FOLDERTREE");
	private static readonly __Symbol symNavigationTabChanged = RT.String2Symbol("NAVIGATIONTABCHANGED");
	private static readonly __Symbol symTdbSystem = RT.String2Symbol("TDBSYSTEM");
	private static readonly __Symbol symTdbSystemClassification = RT.String2Symbol("TDBSYSTEMCLASSIFICATION");
	private static readonly __Symbol symTdbComponent = RT.String2Symbol("TDBCOMPONENT");

	/// <summary>
	/// The page checks below compare SelectedTabPage or CurrentPage with these page fields by
	/// reference.
	/// </summary>
	protected MyTabControl oTC;
	protected Project oProject;
	protected TdbSystemTreeWindow oSystemTreeWindow;
	protected TdbFolderTreeWindow oFolderTreeWindow;
	protected TdbNavigateStandardComponentWindow oStandardComponentWindow;
	protected TdbViewWindow oTdbViewWindow;

	/// <summary>
	/// TdbSystemNavigationWindows(oViewWindow, oProject): the navigation of the Midafen window, a tab
	/// control with the system tree (SYSTEMTREE), the standard component classifications
	/// (STANDARDCOMPONENTS) and the document folders (FOLDERTREE).
	/// </summary>
	public TdbSystemNavigationWindows(TdbViewWindow oViewWindow, Project oProject)
		: base(oViewWindow, "IDD_DEFDLG", false)
	{
		this.oProject = oProject;
		// The tab control is sized to the whole canvas area as it is at construction time.
		int nWidth = (int)RT.IVarGet(__Usual.ToObject(this.CanvasArea), "Width");
		int nHeight = (int)RT.IVarGet(__Usual.ToObject(this.CanvasArea), "Height");
		oTC = new MyTabControl(this, 1, new VO.Point(0, 0), new VO.Dimension(nWidth, nHeight));
		// The trees are owned by this window: a node chosen in them reaches LevelItemChanged, which
		// hands it on to the view window.
		oSystemTreeWindow = new TdbSystemTreeWindow(this, oProject);
		oTC.AppendTab(symSystemTree, Languages.Language.GetLang("LANG_SYSTEMS"), oSystemTreeWindow, 0);
		// Unlike the two trees, this page is parented to the tab control rather than this window,
		// and it gets the view window passed in directly.
		oStandardComponentWindow = new TdbNavigateStandardComponentWindow(oTC, oProject, oViewWindow);
		oTC.AppendTab(symStandardComponents, Languages.Language.GetLang("LANG_STANDARD_COMPONENTS"), oStandardComponentWindow, 0);
		oFolderTreeWindow = new TdbFolderTreeWindow(this, oProject);
		oTC.AppendTab(symFolderTree, Languages.Language.GetLang("LANG_DOCUMENTS"), oFolderTreeWindow, 0);
		// The trees' context menus are built from the chosen item's ContextMenuAIDs when they open
		// (LevelItemTreeWindow.MenuInit).
		oSystemTreeWindow.TreeView.ContextMenu = new __Usual(new DynamicMenu(new __Usual(oProject), 6));
		oFolderTreeWindow.TreeView.ContextMenu = new __Usual(new DynamicMenu(new __Usual(oProject), 6));
		// Assigned last because the setter passes the view window on to oSystemTreeWindow, which
		// must already exist.
		this.TdbViewWindow = oViewWindow;
	}

	/// <summary>
	/// Write-only: keeps the view window for the Notify calls and hands it to the system tree page
	/// only; the other two pages are not updated here.
	/// </summary>
	public virtual TdbViewWindow TdbViewWindow
	{
		set
		{
			TdbViewWindow oViewWindow = value;
			oTdbViewWindow = oViewWindow;
			oSystemTreeWindow.TdbViewWindow = oViewWindow;
		}
	}

	/// <summary>
	/// Only TdbSystem instances are added, always to the system tree; any other item is silently
	/// ignored.
	/// </summary>
	public virtual void AddLevelItem(TdbLevelItem oLevelItem)
	{
		LevelItemTreeWindow oCtrl;
		if (RT.IsInstanceOf(oLevelItem, "TDBSYSTEM"))
		{
			oCtrl = oSystemTreeWindow;
		}
		else
		{
			return;
		}

		oCtrl.AddLevelItem(oLevelItem);
	}

	/// <summary>
	/// If the selected node is already the search node, only its text is refreshed: cSearch "pump"
	/// gives the search label plus " - 'pump'", and an empty cSearch gives the bare label.
	/// Otherwise a new bold search node holding a SearchLevelItem is added under ROOT.
	/// </summary>
	public virtual void AddSearchLevelToSysTree(string cSearch)
	{
		VO.TreeViewItem oItem;
		// Does nothing unless the system tree tab is selected.
		if (oTC.SelectedTabPage != oSystemTreeWindow || RT.Empty(oSystemTreeWindow))
		{
			return;
		}

		if (!RT.Empty(oSystemTreeWindow.TreeView))
		{
			oItem = (VO.TreeViewItem)__Usual.ToObject(oSystemTreeWindow.TreeView.GetSelectedItem());
			if (!RT.Empty(oItem) && (__Symbol)oItem.NameSym == symSearch)
			{
				oItem.TextValue = Languages.Language.GetLang("LANG_SEARCH") + (RT.Empty(cSearch) ? "" : " - '" + cSearch + "'");
				oSystemTreeWindow.TreeView.SetItemAttributes(new __Usual(oItem));
				return;
			}
		}
		else
		{
			return;
		}

		oItem = new VO.TreeViewItem();
		oItem.Bold = true;
		oItem.NameSym = symSearch;
		oItem.Value = new __Usual(new SearchLevelItem(0, "Search", new __Usual(oProject)));
		oItem.TextValue = Languages.Language.GetLang("LANG_SEARCH") + (RT.Empty(cSearch) ? "" : " - '" + cSearch + "'");
		oItem.StateImageIndex = 3;
		// Any existing search node is removed first so the SEARCH name stays unique in the tree
		// before the new node is added, selected and scrolled into view.
		oSystemTreeWindow.TreeView.DeleteItem(symSearch);
		oSystemTreeWindow.TreeView.AddItem(symRoot, new __Usual(oItem));
		oSystemTreeWindow.TreeView.SelectItem(symSearch);
		oSystemTreeWindow.TreeView.EnsureVisible(symSearch);
	}

	public virtual void RebuildSystemTree()
	{
		if (oTC.SelectedTabPage != oSystemTreeWindow || RT.Empty(oSystemTreeWindow))
		{
			return;
		}
		// Acts only while the system tree tab is selected.
		oSystemTreeWindow.RebuildSystemTree();
	}

	public virtual void RefreshSystemTree()
	{
		if (oTC.SelectedTabPage != oSystemTreeWindow || RT.Empty(oSystemTreeWindow))
		{
			return;
		}
		// An empty filter string is what refreshes the tree here.
		oSystemTreeWindow.SetFilter("");
	}

	/// <summary>
	/// Creates a system under the selected node through its Factory. When a system is selected, its
	/// parent is used instead, so the new system becomes a sibling. Nothing is added if the
	/// selection or the created object is empty; otherwise the model is appended first, then the
	/// tree.
	/// </summary>
	[ClipperCallingConvention(new string[] { })]
	public virtual void AddSystem(params __Usual[] args)
	{
		LevelItem oItem;
		TdbSystem oNew;

		// Uses CurrentPage, where the rebuild and refresh methods use SelectedTabPage.
		if (!(oTC.CurrentPage == oSystemTreeWindow))
		{
			Lib.DebugOutput("ERROR: only allowd for system tree");
			return;
		}

		oItem = (LevelItem)__Usual.ToObject(oSystemTreeWindow.GetSelectedValue());
		if (RT.Empty(oItem))
		{
			Lib.DebugOutput("ERROR: empty levelitem - not adding system");
			return;
		}
		if (RT.IsInstanceOf(oItem, "TDBSYSTEM"))
		{
			oItem = oItem.Parent;
		}
		oNew = (TdbSystem)oItem.Factory.CreateChild(new __Usual(oItem), new __Usual(oProject), 2);
		if (RT.Empty(oNew))
		{
			return;
		}
		oItem.AppendChild(oNew);
		oSystemTreeWindow.AddLevelItem(oNew);
	}

	public virtual void BuildTreeViews()
	{
		oSystemTreeWindow.BuildTreeView();
	}

	public virtual void DeleteLevelItem(TdbLevelItem oLevelItem)
	{
		// Tree nodes are named by the symbol of the item's StrId; GetSystemClassification,
		// SelectLevelItem and UpdateItem find nodes the same way. This always targets the system
		// tree, whatever the item type.
		oSystemTreeWindow.TreeView.DeleteItem(RT.String2Symbol(oLevelItem.StrId));
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void EndDragDrop(params __Usual[] args)
	{
		// Clears the drop highlight that MouseDrag sets while hovering.
		oSystemTreeWindow.TreeView.SelectItem(__Usual._NIL, symDropHighlight, false);
	}

	/// <summary>
	/// Returns the value of the system-tree node named by sLevelItemId, or null when the tree page
	/// or the node is empty.
	/// </summary>
	public virtual TdbSystemClassification GetSystemClassification(string sLevelItemId)
	{
		VO.TreeViewItem oTVItem;
		if (RT.Empty(oSystemTreeWindow))
		{
			return null;
		}
		oTVItem = (VO.TreeViewItem)__Usual.ToObject(oSystemTreeWindow.TreeView.GetItemAttributes(RT.String2Symbol(sLevelItemId)));
		if (RT.Empty(oTVItem))
		{
			return null;
		}

		return (TdbSystemClassification)__Usual.ToObject(oTVItem.Value);
	}

	public virtual void LevelItemChanged(LevelItem oLI, VO.TreeViewItem oOldTVI, VO.TreeViewItem oNewTVI)
	{
		// Forwarded by dynamic send, so the owner must answer LEVELITEMCHANGED.
		RT.Send(this.Owner, symLevelItemChanged, new __Usual(oLI), new __Usual(oOldTVI), new __Usual(oNewTVI));
	}

	/// <summary>
	/// aObjects is the array of dropped records. Drops count only on the system tree page and with
	/// a non-empty array.
	/// </summary>
	[ClipperCallingConvention(new string[] { "oMouseEvent", "aObjects" })]
	public override __Usual MouseButtonUp(params __Usual[] args)
	{
		int nArgs = args == null ? 0 : args.Length;
		__Usual oMouseEvent = nArgs < 1 ? __Usual._NIL : args[0];
		__Usual aObjects = nArgs < 2 ? __Usual._NIL : args[1];
		VO.TreeViewItem oSelected, oOwner;
		__Array aObjectList;
		uint nCount, i;
		DBRecord oObject;
		TdbLevelItem oOwnerItem, oLevelItem, oMovingLevelItem;
		ProgressBarDialog oProgressBar;
		VO.Point oPoint;
		string cLang = "";

		base.MouseButtonUp(oMouseEvent);

		if (oTC.CurrentPage != oSystemTreeWindow)
		{
			return __Usual._NIL;
		}
		if (RT.Empty(aObjects))
		{
			return __Usual._NIL;
		}

		object oPosition = __Usual.ToObject(RT.IVarGet(__Usual.ToObject(oMouseEvent), "Position"));
		// The Y position is shifted by 60 before hit-testing, the same offset MouseDrag uses, so
		// the highlighted node and the drop target match.
		oPoint = new VO.Point(RT.IVarGet(oPosition, "X"), RT.IVarGet(oPosition, "Y") - (__Usual)60);

		oOwner = (VO.TreeViewItem)__Usual.ToObject(oSystemTreeWindow.TreeView.GetItemAtPosition(new __Usual(oPoint)));
		if (!RT.Empty(oOwner))
		{
			oSystemTreeWindow.TreeView.SelectItem(__Usual._NIL, symDropHighlight, false);

			aObjectList = (__Array)__Usual.ToObject(aObjects);
			nCount = RT.ALen(aObjectList);

			// The target node must hold a level item, and an empty list is ignored.
			if (!RT.IsInstanceOf(__Usual.ToObject(oOwner.Value), "LEVELITEM") || nCount == 0)
			{
				return __Usual._NIL;
			}
			oOwnerItem = (TdbLevelItem)__Usual.ToObject(oOwner.Value);

			// A node without a parent is the root level, which accepts only classifications; only
			// the first object is checked.
			if (RT.Empty(oOwner.Parent) && !RT.IsInstanceOfUsual(aObjectList[0], "TDBSYSTEMCLASSIFICATION"))
			{
				Lib.InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_ONLY_CLASSIFICATION_CAN_BE_MOVED_TO_ROOT"), this);
				return __Usual._NIL;
			}

			// The next checks look at the first object only and silently ignore a drop onto
			// itself, a search item, its current parent, one of its own descendants, or a system
			// onto a system.
			oObject = (DBRecord)__Usual.ToObject(aObjectList[0]);
			if ((object)oObject == (object)oOwnerItem)
			{
				return __Usual._NIL;
			}
			if (RT.IsInstanceOf(oObject, "SEARCHLEVELITEM"))
			{
				return __Usual._NIL;
			}
			if (RT.IsInstanceOf(oObject, "LEVELITEM"))
			{
				oMovingLevelItem = (TdbLevelItem)oObject;
				if ((object)oMovingLevelItem.Parent == (object)oOwnerItem)
				{
					return __Usual._NIL;
				}
				if (oOwnerItem._IsAnyParent(oMovingLevelItem))
				{
					return __Usual._NIL;
				}
			}
			if (RT.IsInstanceOf(oObject, "TDBSYSTEM") && RT.IsInstanceOf(oOwnerItem, "TDBSYSTEM"))
			{
				return __Usual._NIL;
			}

			// A classification that has children but no system children rejects the drop, the same
			// rule MouseDrag uses for systems.
			if (RT.IsInstanceOf(oOwnerItem, "TDBSYSTEMCLASSIFICATION"))
			{
				TdbSystemClassification oLI = (TdbSystemClassification)oOwnerItem;
				if (oLI.HasChildren && !oLI.HasSystemChildren)
				{
					return __Usual._NIL;
				}
			}

			if (nCount > 1)
			{
				// Neighbours are compared pairwise, which makes every object share the first one's
				// class; for [A, A, B] the check fails at i = 3.
				for (i = 2; i <= nCount; i++)
				{
					if (RT.ClassName(__Usual.ToObject(aObjectList[(int)i - 2])) != RT.ClassName(__Usual.ToObject(aObjectList[(int)i - 1])))
					{
						Lib.InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_CAN_ONLY_MOVE_SAME_TYPE_OF_OBJECTS"), this);
						return __Usual._NIL;
					}
				}
			}

			// The message lists each object as "Number - Name" on its own indented line, then the
			// target the same way.
			cLang = Languages.Language.GetLang("LANG_CONFIRM_MOVE_1") + "\r\n";
			for (i = 1; i <= nCount; i++)
			{
				object oListObject = __Usual.ToObject(aObjectList[(int)i - 1]);
				cLang = (string)((__Usual)cLang + ((__Usual)((i <= 1 ? "" : "\r\n") + "    ") + RT.IVarGet(oListObject, "Number") + (__Usual)" - " + RT.IVarGet(oListObject, "Name")));
			}
			cLang = cLang + "\r\n" + Languages.Language.GetLang("LANG_CONFIRM_MOVE_2") + "\r\n    " + oOwnerItem.Number + " - " + oOwnerItem.Name;

			if (!Lib.YesNoBox(Languages.Language.GetLang("LANG_CONFIRM_CONTINUE"), cLang, this))
			{
				return __Usual._NIL;
			}
			oProgressBar = new ProgressBarDialog(new __Usual(this));
			// The range is 0 to nCount, and the position is set to the 1-based index before each
			// move.
			oProgressBar.Range = new VO.Range(0, nCount);
			oProgressBar.Caption = Languages.Language.GetLang("LANG_MOVING");
			oProgressBar.Show(3);
			for (i = 1; i <= nCount; i++)
			{
				oObject = (DBRecord)__Usual.ToObject(aObjectList[(int)i - 1]);
				oProgressBar.Position = (int)i;
				oProgressBar.AppendProgress(oObject.Name);
				// The first failed move shows an error and stops the loop; objects already moved
				// stay where they are.
				if (!oOwnerItem.MoveTo(oObject))
				{
					Lib.InformationBox(Languages.Language.GetLang("LANG_ERROR"), Languages.Language.GetLang("LANG_UNABLE_TO_MOVE_ITEM"), this);
					break;
				}
				if (RT.IsInstanceOf(oObject, "LEVELITEM"))
				{
					oLevelItem = (TdbLevelItem)oObject;
					oSelected = (VO.TreeViewItem)__Usual.ToObject(oSystemTreeWindow.TreeView.GetItemAttributes(RT.String2Symbol(oLevelItem.StrId)));
					if (!RT.Empty(oSelected))
					{
						// When the target's first child holds a DUMMYLEVELITEM value, the moved
						// node is only deleted from the tree; otherwise TreeView_MoveItem moves it
						// under the target node.
						if (!RT.Empty(oOwner.FirstChild) && RT.IsInstanceOfUsual(RT.IVarGet(__Usual.ToObject(oOwner.FirstChild), "Value"), "DUMMYLEVELITEM"))
						{
							oSystemTreeWindow.TreeView.DeleteItem(new __Usual(oSelected));
						}
						else
						{
							Lib.TreeView_MoveItem(oSystemTreeWindow.TreeView, oOwner.NameSym, oSelected);
						}
					}
					// UpdateItem refreshes only TdbSystem nodes.
					UpdateItem(oLevelItem);
				}
			}

			oProgressBar.EndDialog(1);

			// The target node is selected again after the progress dialog closes.
			oSystemTreeWindow.TreeView.SelectItem(new __Usual(oOwner));
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Sets the cursor on every drag move: an arrow where the drop is accepted and IDC_NO
	/// everywhere else, including off the system tree, over no node, with an empty list or with
	/// mixed classes.
	/// </summary>
	[ClipperCallingConvention(new string[] { "oMouseEvent", "aObjects" })]
	public override unsafe __Usual MouseDrag(params __Usual[] args)
	{
		int nArgs = args == null ? 0 : args.Length;
		__Usual oMouseEvent = nArgs < 1 ? __Usual._NIL : args[0];
		__Usual aObjects = nArgs < 2 ? __Usual._NIL : args[1];
		VO.TreeViewItem oOwner;
		__Array aObjectList;
		VO.Point oDragPoint;
		uint nCount, i;
		__Symbol symType;

		base.MouseDrag(oMouseEvent);

		if (oTC.CurrentPage != oSystemTreeWindow)
		{
			Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_NO)));
			return __Usual._NIL;
		}

		if (RT.Empty(aObjects))
		{
			return __Usual._NIL;
		}

		object oPosition = __Usual.ToObject(RT.IVarGet(__Usual.ToObject(oMouseEvent), "Position"));
		oDragPoint = new VO.Point(RT.IVarGet(oPosition, "X"), RT.IVarGet(oPosition, "Y") - (__Usual)60);
		oOwner = (VO.TreeViewItem)__Usual.ToObject(oSystemTreeWindow.TreeView.GetItemAtPosition(new __Usual(oDragPoint)));
		// The hovered node is scrolled into view and given the drop highlight.
		if (oOwner != null)
		{
			oSystemTreeWindow.TreeView.EnsureVisible(oOwner.NameSym);
			oSystemTreeWindow.TreeView.SelectItem(oOwner.NameSym, symDropHighlight);
		}
		else
		{
			Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_NO)));
			return __Usual._NIL;
		}

		aObjectList = (__Array)__Usual.ToObject(aObjects);
		nCount = RT.ALen(aObjectList);
		if (nCount > 0)
		{
			// symType is the first object's class name, and any object of another class forbids
			// the drop.
			symType = RT.ClassName(__Usual.ToObject(aObjectList[0]));
			for (i = 2; i <= nCount; i++)
			{
				if ((__Symbol)RT.ClassName(__Usual.ToObject(aObjectList[(int)i - 1])) != symType)
				{
					Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_NO)));
					return __Usual._NIL;
				}
			}
		}
		else
		{
			Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_NO)));
			return __Usual._NIL;
		}

		// Accepted cases: systems onto a classification with no children or with system children;
		// classifications onto a classification whose first child is not a TdbSystem; components
		// onto a system; classifications onto a top item. For example, two systems over a
		// classification holding only classifications get IDC_NO.
		if (RT.IsInstanceOfUsual(oOwner.Value, "TDBSYSTEMCLASSIFICATION"))
		{
			TdbSystemClassification oLI;
			if (symType == symTdbSystem)
			{
				oLI = (TdbSystemClassification)__Usual.ToObject(oOwner.Value);
				if (!(oLI.HasChildren && !oLI.HasSystemChildren))
				{
					Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_ARROW)));
					return __Usual._NIL;
				}
			}
			else if (symType == symTdbSystemClassification)
			{
				oLI = (TdbSystemClassification)__Usual.ToObject(oOwner.Value);
				if (!RT.IsInstanceOf(oLI.FirstChild, "TDBSYSTEM"))
				{
					Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_ARROW)));
					return __Usual._NIL;
				}
			}
		}
		else if (RT.IsInstanceOfUsual(oOwner.Value, "TDBSYSTEM"))
		{
			if (symType == symTdbComponent)
			{
				Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_ARROW)));
				return __Usual._NIL;
			}
		}
		else if (RT.IsInstanceOfUsual(oOwner.Value, "TDBSYSTEMTOPITEM"))
		{
			if (symType == symTdbSystemClassification)
			{
				Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_ARROW)));
				return __Usual._NIL;
			}
		}

		Win32.SetCursor(Win32.LoadCursor(null, new __Psz(Win32.IDC_NO)));
		return __Usual._NIL;
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void RemoveSearchLevelFromSysTree(params __Usual[] args)
	{
		// Removes the search node when the system tree page and its tree view exist.
		if (!RT.Empty(oSystemTreeWindow) && !RT.Empty(oSystemTreeWindow.TreeView))
		{
			oSystemTreeWindow.TreeView.DeleteItem(symSearch);
		}
	}

	/// <summary>
	/// Selects the item's node and returns whether a node with its id exists afterwards.
	/// </summary>
	public virtual bool SelectLevelItem(LevelItem oLevelItem)
	{
		__Symbol symLIId, symParentId;

		if (RT.Empty(oLevelItem))
		{
			Lib.DebugOutput("ERROR: empty list item. Not selecting");
			return false;
		}
		// The folder tree is used only when it is showing and the item is a TdbFolder. Otherwise
		// the system tree is used, and the user is first asked to switch to it if another tab is
		// showing; saying no returns false.
		LevelItemTreeWindow oCtrl = oFolderTreeWindow;
		if (!(oTC.CurrentPage == oFolderTreeWindow && RT.IsInstanceOf(oLevelItem, "TDBFOLDER")))
		{
			if (oTC.CurrentPage != oSystemTreeWindow)
			{
				if (!Lib.YesNoBox(Languages.Language.GetLang("LANG_CHOOSE_SYSTEM_TREE"), Languages.Language.GetLang("LANG_CHOOSE_SYSTEM_TREE_DESC"), this))
				{
					return false;
				}
				oTC.SelectTab(symSystemTree);
				oTdbViewWindow.Notify(symNavigationTabChanged, symSystemTree);
				oCtrl = oSystemTreeWindow;
			}
			else
			{
				oCtrl = oSystemTreeWindow;
			}
		}

		symLIId = RT.String2Symbol(oLevelItem.StrId);
		symParentId = RT.String2Symbol(oLevelItem.ParentStrId);

		// The parent found through ParentStrId is expanded first so the item's node can be
		// scrolled to and selected.
		oCtrl.TreeView.Expand(symParentId);
		oCtrl.TreeView.EnsureVisible(symLIId);
		oCtrl.TreeView.SelectItem(symLIId);

		return !RT.Empty(oCtrl.TreeView.GetItemAttributes(symLIId));
	}

	/// <summary>
	/// Returns false only for an empty component; otherwise it switches to the standard components
	/// tab and notifies the view window.
	/// </summary>
	public virtual bool SelectStandardComponent(TdbStandardComponent oStdComp)
	{
		if (RT.Empty(oStdComp))
		{
			Lib.DebugOutput("ERROR: Empty component - not selecting");
			return false;
		}

		oTC.SelectTab(symStandardComponents);
		oTdbViewWindow.Notify(symNavigationTabChanged, symStandardComponents);

		return true;
	}

	/// <summary>
	/// After the base handling, tells the view window which page is now showing. The standard
	/// components page also reloads the classifications in use each time it is selected.
	/// </summary>
	[ClipperCallingConvention(new string[] { "oCNE" })]
	public override __Usual TabSelect(params __Usual[] args)
	{
		int nArgs = args == null ? 0 : args.Length;
		__Usual oCNE = nArgs < 1 ? __Usual._NIL : args[0];

		base.TabSelect(oCNE);

		if (oTC.SelectedTabPage == oSystemTreeWindow)
		{
			oTdbViewWindow.Notify(symNavigationTabChanged, symSystemTree);
		}
		else if (oTC.SelectedTabPage == oStandardComponentWindow)
		{
			oTdbViewWindow.Notify(symNavigationTabChanged, symStandardComponents);
			oStandardComponentWindow.LoadClassificationsInUse();
		}
		else if (oTC.SelectedTabPage == oFolderTreeWindow)
		{
			oTdbViewWindow.Notify(symNavigationTabChanged, symFolderTree);
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Finds the node by the item's StrId and passes it to UpdateTreeViewItem; items that are not
	/// TdbSystem are ignored.
	/// </summary>
	public virtual void UpdateItem(TdbLevelItem oLevelItem)
	{
		LevelItemTreeWindow oLIW;
		if (RT.IsInstanceOf(oLevelItem, "TDBSYSTEM"))
		{
			oLIW = oSystemTreeWindow;
		}
		else
		{
			return;
		}

		oLIW.UpdateTreeViewItem((VO.TreeViewItem)__Usual.ToObject(oLIW.TreeView.GetItemAttributes(RT.String2Symbol(oLevelItem.StrId))));
	}
}

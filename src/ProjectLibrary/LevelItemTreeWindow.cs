/*
 * Shows a project's level items as a tree and keeps that tree in step with the item objects.
 * BuildTreeView adds the top item first. It then runs each factory's SQL query through
 * _BuildLevelItems, which links the returned items to their parents and inserts them over several
 * passes. aAddedLevelItems records every item placed in the tree, and parent lookups search it by
 * StrId. Tree nodes are addressed by symbols made from StrId. StartTreeEditMode must run before
 * F2, Del and Ins do anything and before label edits are accepted. Selection changes are passed to
 * the owner window through a reflected LevelItemChanged method.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using XSharp;

using Torvoza.Galtenix.Classes;
using Library_XSharp;
using VOWin32APILibrary;
using Languages;

using RT = XSharp.RT.Functions;

public class LevelItemTreeWindow : TreeWindow
{
	/// <summary>
	/// Tree-view style bits: TVS_EDITLABELS is set by StartTreeEditMode, and TVS_CHECKBOXES is
	/// tested by GetLevelItemsChecked.
	/// </summary>
	private const int TVS_EDITLABELS = 0x0008;
	private const int TVS_CHECKBOXES = 0x0100;
	/// <summary>
	/// Key codes compared with wKeyCode in OnKey; VK_SHIFT is passed to GetKeyState in
	/// TreeViewSelectionChanged.
	/// </summary>
	private const int K_INS = 45;
	private const int K_DEL = 46;
	private const int K_F2 = 113;
	private const int VK_SHIFT = 16;

	protected Torvoza.Galtenix.Classes.Project oProject;
	/// <summary>
	/// Factories that BuildTreeView runs in array order; items from a later factory can attach to
	/// items added by an earlier one.
	/// </summary>
	protected __Array aBuildFactories;
	/// <summary>
	/// Must be set before BuildTreeView runs; label edits and DeleteLevelItem both refuse to touch
	/// this item.
	/// </summary>
	protected Torvoza.Galtenix.Classes.LevelItem oTopLevelItem;
	/// <summary>
	/// Every item placed in the tree, in insertion order; _FindAddedLevelItem returns 1-based
	/// positions into it.
	/// </summary>
	private __Array aAddedLevelItems;
	/// <summary>
	/// Items from the current build whose tree parent has not been added yet; cleared by
	/// ClearTreeView.
	/// </summary>
	private __Array aRestLevelItems;
	/// <summary>
	/// Set only by StartTreeEditMode; gates the F2/Del/Ins keys and label edits.
	/// </summary>
	protected bool lUseEditMode;
	/// <summary>
	/// True only while EditInline's EditItemLabel call runs, so TreeViewItemEdit can tell whether
	/// that call started the edit.
	/// </summary>
	protected bool lEdit;
	/// <summary>
	/// Counter behind generated StrIds; ClearTreeView does not reset it, so generated ids keep
	/// rising across rebuilds.
	/// </summary>
	protected int nItemId;

	/// <summary>
	/// Leaves oProject and the three arrays unassigned.
	/// </summary>
	public LevelItemTreeWindow()
	{
	}

	/// <summary>
	/// The tree of a project's level items; the subclass gives the top item and the factories
	/// (aBuildFactories) that BuildTreeView reads the levels and items with.
	/// </summary>
	public LevelItemTreeWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, object oPoint = null, object oDimension = null, object kStyle = null)
		: base(oOwner, oPoint, oDimension, kStyle)
	{
		this.oProject = oProject;
		aBuildFactories = new __Array(new __Usual[0]);
		aAddedLevelItems = new __Array(new __Usual[0]);
		aRestLevelItems = new __Array(new __Usual[0]);
	}

	public virtual bool _AddLevelItem(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		// Returns false on an empty tree view or item, so callers such as Add and AddLevelItem
		// stop there.
		if (RT.Empty((object)oTreeView) || RT.Empty((object)oLevelItem))
		{
			Library_XSharp.Functions.DebugOutput("Unable to add item. Empty treeview or levelitem");
			return false;
		}

		VO.TreeViewItem oTVI;
		// An item without an id gets the next counter value as text; for example, with nItemId at
		// 4 it becomes "5".
		if (oLevelItem.StrId == "")
		{
			oLevelItem.StrId = RT.AsString(++nItemId);
		}

		oTVI = new VO.TreeViewItem();
		// for symbolic reference, we let treeview create tree item id and store our string id as symbol
		oTVI.NameSym = RT.String2Symbol(oLevelItem.StrId);
		oTVI.Value = new __Usual(oLevelItem);
		oTVI.TextValue = oLevelItem.Label;
		oTVI.ImageIndex = oLevelItem.TreeImageIndex;
		oTVI.SelectedImageIndex = oLevelItem.TreeSelectedImageIndex;
		oTVI.OverlayImageIndex = oLevelItem.StateImageIndex;

		// The parent symbol comes from PreAdd, which by default is the item's ParentStrId;
		// subclasses may return a different parent.
		__Symbol cPreHandle = PreAdd(oTVI, oLevelItem);

		if (!oTreeView.AddItem(cPreHandle, new __Usual(oTVI)))
		{
			Library_XSharp.Functions.DebugOutput("ERROR",
				"Unable TO add item TO treeview" +
				oLevelItem.Label +
				" (sym: " +
				oLevelItem.StrId +
				", TO: " +
				oLevelItem.ParentStrId +
				" OBJECT: " +
				RT.AsString(new __Usual(oLevelItem)) + ")"
				);
			return false;
		}

		// The item is recorded only after the tree accepted it, so parent lookups never see items
		// that failed to insert.
		RT.AAdd(aAddedLevelItems, new __Usual(oLevelItem));
		PostAdd(oTVI);
		return true;
	}

	/// <summary>
	/// Adds the item under the "ROOT" symbol in bold, and records it so factory items can find it
	/// as their parent.
	/// </summary>
	public virtual void _AddTopItem(Torvoza.Galtenix.Classes.LevelItem oTopLevelItem)
	{
		VO.TreeViewItem oTVI = new VO.TreeViewItem();
		oTVI.NameSym = RT.String2Symbol(oTopLevelItem.StrId);
		oTVI.Value = new __Usual(oTopLevelItem);
		oTVI.TextValue = oTopLevelItem.Label;
		oTVI.ImageIndex = oTopLevelItem.TreeImageIndex;
		oTVI.SelectedImageIndex = oTopLevelItem.TreeSelectedImageIndex;
		oTVI.OverlayImageIndex = oTopLevelItem.StateImageIndex;
		oTVI.Bold = true;

		oTreeView.AddItem(new __Symbol("ROOT"), new __Usual(oTopLevelItem == null ? null : (object)oTVI));

		RT.AAdd(aAddedLevelItems, new __Usual(oTopLevelItem));
	}

	/// <summary>
	/// Runs the factory query, builds items from its rows, links each item to its parent object,
	/// then inserts items into the tree once their parent node exists; returns false only when the
	/// query fails.
	/// </summary>
	public virtual bool _BuildLevelItems(Torvoza.Galtenix.Classes.LevelItemFactory oFactory)
	{
		LevelItem oLevelItem;
		LevelItem oParentLevelItem = null;
		SQLQuery oQuery;
		__Array ex = oFactory.ExtraParams;

		// Only use this in windows where user has rights to delete items in another project
		if (oFactory.lProjectIDParam)
		{
			// Grows the parameter array by one, then shifts every element right so the first slot
			// is free. For example, {7,"x"} becomes {7,"x",NIL} and then {NIL,7,"x"}, and slot 0
			// then takes the project number.
			RT.ASize(ex, RT.ALen(ex) + 1u);
			RT.AIns(ex, 1u);
			// Let the calling code decide which project number to use - for example to get subitems from projects
			if (!RT.Empty((object)oFactory.Project))
			{
				ex[0] = oFactory.Project.Number;
			}
			else
			{
				ex[0] = oProject.Number;
			}
		}

		__Array queryParams;
		// LimitItemParams, when present, go before or after the extra parameters, depending on the
		// factory flag.
		if (!RT.Empty(oFactory.LimitItemParams))
		{
			if (oFactory.LimitItemParamsBeforeExtraParams)
			{
				queryParams = Library_XSharp.Functions.ArrayMerge(oFactory.LimitItemParams, ex);
			}
			else
			{
				queryParams = Library_XSharp.Functions.ArrayMerge(ex, oFactory.LimitItemParams);
			}
		}
		else
		{
			queryParams = ex;
		}

		oQuery = new SQLQuery(oFactory.Query, queryParams);

		if (!oQuery.Success)
		{
			oQuery.Close();
			return false;
		}

		// Keyed by StrId, so when rows repeat an id, only the first row's item is kept.
		Dictionary<string, LevelItem> dic = new Dictionary<string, LevelItem>();
		while (!oQuery.EOF)
		{
			oLevelItem = oFactory.Create(oQuery, oProject);
			if (!dic.ContainsKey(oLevelItem.StrId))
			{
				dic.Add(oLevelItem.StrId, oLevelItem);
			}
			oQuery.Skip(1);
		}
		oQuery.Close();

		IEnumerator e = dic.Values.GetEnumerator();
		uint nPos;
		while (e.MoveNext())
		{
			oLevelItem = (LevelItem)e.Current;
			oParentLevelItem = null;
			// The parent object is looked up first among this query's items, then among items
			// already in the tree; with neither found, the item keeps no parent link but is still
			// queued.
			if (dic.ContainsKey(oLevelItem.ParentStrId))
			{
				oParentLevelItem = dic[oLevelItem.ParentStrId];
			}
			else
			{
				nPos = _FindAddedLevelItem(oLevelItem.ParentStrId);
				if (nPos > 0u)
				{
					oParentLevelItem = (LevelItem)__Usual.ToObject(aAddedLevelItems[(int)nPos - 1]);
				}
			}
			if (oParentLevelItem != null)
			{
				oParentLevelItem.AppendChild(oLevelItem);
			}
			RT.AAdd(aRestLevelItems, new __Usual(oLevelItem));
		}

		// restItems might contain childs to topitems or disabled items on top level. we need this to support them (but max 10 levels)
		uint nLen;
		uint nI;
		uint nDepth = 1u;
		// Each pass inserts the queued items whose parent is already in aAddedLevelItems. An item
		// inserted early in a pass can serve as parent to items later in that same pass. Items
		// earlier in the list wait for the next pass. For example, with C (child of B), B (child
		// of A) and A (child of the top item) queued in that order, pass 1 adds A, pass 2 adds B
		// and pass 3 adds C. Whatever is still queued after 10 passes stays out of the tree.
		while (RT.ALen(aRestLevelItems) > 0u && nDepth <= 10u)
		{
			nLen = RT.ALen(aRestLevelItems);
			for (nI = 1u; nI <= nLen; nI++)
			{
				oLevelItem = (LevelItem)__Usual.ToObject(aRestLevelItems[(int)nI - 1]);
				nPos = _FindAddedLevelItem(oLevelItem.ParentStrId);
				if (nPos != 0u)
				{
					oParentLevelItem = (LevelItem)__Usual.ToObject(aAddedLevelItems[(int)nPos - 1]);
					this._AddLevelItem(oLevelItem);
					// The slot is set to NIL rather than removed, so nLen and the indexes stay
					// valid for the rest of this pass.
					aRestLevelItems[(int)nI - 1] = new __Usual(null);
				}
			}
			// Compacts the queue to the items still waiting, ready for the next pass.
			__Array aTemp = new __Array(new __Usual[0]);
			// put the real restitems back
			for (nI = 1u; nI <= nLen; nI++)
			{
				if (!RT.Empty(aRestLevelItems[(int)nI - 1]))
				{
					RT.AAdd(aTemp, aRestLevelItems[(int)nI - 1]);
				}
			}
			aRestLevelItems = aTemp;
			nDepth += 1u;
		}

		return true;
	}

	/// <summary>
	/// Linear search by StrId; returns a 1-based position, or 0 when no added item has that id.
	/// </summary>
	private uint _FindAddedLevelItem(string cParentStrId)
	{
		uint nLen = RT.ALen(aAddedLevelItems);
		for (uint nI = 1u; nI <= nLen; nI++)
		{
			if (RT.IVarGet(__Usual.ToObject(aAddedLevelItems[(int)nI - 1]), "StrId") == (__Usual)cParentStrId)
			{
				return nI;
			}
		}
		return 0u;
	}

	/// <summary>
	/// Removes the node's item from the tracking list before deleting the node from the tree.
	/// </summary>
	public virtual void _DeleteLevelItem(VO.TreeViewItem oTVI)
	{
		int n;
		Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(oTVI.Value);
		n = (int)RT.AScan(aAddedLevelItems, new __Usual(oLevelItem));
		if (n > 0)
		{
			Library_XSharp.Functions.ARemove(aAddedLevelItems, (uint)n);
		}
		oTreeView.DeleteItem(new __Usual(oTVI));
	}

	/// <summary>
	/// Depth-first walk: each child of oTVIParent is collected, then its own subtree, then its next
	/// sibling. With lOnlyCheced set, unchecked items are skipped, but their descendants are still
	/// visited.
	/// </summary>
	public virtual void _GetLevelItems(VO.TreeViewItem oTVIParent, __Array aRes, bool lOnlyCheced)
	{
		if (RT.Empty((object)oTVIParent))
		{
			return;
		}

		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetFirstChildItem(new __Usual(oTVIParent)));
		while (!RT.Empty((object)oTVI))
		{
			if (lOnlyCheced)
			{
				if (Library_XSharp.Functions.TreeView_ItemChecked(oTreeView, oTVI.NameSym))
				{
					RT.AAdd(aRes, oTVI.Value);
				}
			}
			else
			{
				RT.AAdd(aRes, oTVI.Value);
			}
			_GetLevelItems(oTVI, aRes, lOnlyCheced);
			oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetNextSiblingItem(new __Usual(oTVI)));
		}
	}

	/// <summary>
	/// Creates a child of the selected item through that item's factory and inserts it. The item is
	/// linked to its parent object only after the tree insert succeeds. The parent node is then
	/// refreshed and expanded, and the new node is selected.
	/// </summary>
	public virtual void Add(int nType)
	{
		Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oTreeView.GetSelectedItem()), "Value"));

		if (RT.Empty((object)oLevelItem))
		{
			return;
		}

		Torvoza.Galtenix.Classes.LevelItem oNewLevelItem = oLevelItem.Factory.CreateChild(new __Usual(oLevelItem), new __Usual(oProject), nType);

		if (!this._AddLevelItem(oNewLevelItem))
		{
			return;
		}

		oLevelItem.AppendChild(oNewLevelItem);
		UpdateTreeViewItem(null);
		oTreeView.Expand(RT.String2Symbol(oLevelItem.StrId));
		oTreeView.EnsureVisible(RT.String2Symbol(oNewLevelItem.StrId));
		oTreeView.SelectItem(RT.String2Symbol(oNewLevelItem.StrId));
	}

	/// <summary>
	/// Creates a type-0 child of the selected item and opens its label for editing. AddLevelItem
	/// selects the new node, so the following EditInline edits that node.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void AddInline(params __Usual[] args)
	{
		Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oTreeView.GetSelectedItem()), "Value"));

		if (RT.Empty((object)oLevelItem))
		{
			return;
		}

		Torvoza.Galtenix.Classes.LevelItemFactory oF = oLevelItem.Factory;
		if (RT.Empty(oF))
		{
			return;
		}

		Torvoza.Galtenix.Classes.LevelItem oNewLevelItem = oF.CreateChild(new __Usual(oLevelItem), new __Usual(oProject), 0);
		if (RT.Empty((object)oNewLevelItem))
		{
			return;
		}

		// Appends the item to its parent only when the factory did not already link it, so it is
		// not appended twice.
		if (RT.Empty((object)oNewLevelItem.Parent))
		{
			oLevelItem.AppendChild(oNewLevelItem);
		}

		this.AddLevelItem(oNewLevelItem);
		Library_XSharp.Functions.DebugOutput("ID, parentID", oNewLevelItem.StrId, oNewLevelItem.ParentStrId);
		this.EditInline();
	}

	public virtual void AddLevelItem(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		this.AddLevelItem(oLevelItem, true);
	}

	/// <summary>
	/// After a successful insert, an item with no Parent object is attached to the item behind the
	/// tree node named by ParentStrId. If no such node exists, an error box is shown instead.
	/// </summary>
	public virtual void AddLevelItem(Torvoza.Galtenix.Classes.LevelItem oLevelItem, bool lSelectItem)
	{
		if (this._AddLevelItem(oLevelItem))
		{
			string cParent = oLevelItem.ParentStrId;
			if (RT.Empty((object)oLevelItem.Parent))
			{
				VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetItemAttributes(RT.String2Symbol(cParent)));
				if (!RT.Empty((object)oTVI))
				{
					((Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(oTVI.Value)).AppendChild(oLevelItem);
				}
				else
				{
					Library_XSharp.Functions.ErrorMsgBox("Error", "ERROR: Unable to find parent in tree - possible inconsistence in tree", this);
				}
			}

			if (lSelectItem)
			{
				// Jump to new item in tree
				oTreeView.Expand(RT.String2Symbol(cParent));
				oTreeView.EnsureVisible(RT.String2Symbol(oLevelItem.StrId));
				oTreeView.SelectItem(RT.String2Symbol(oLevelItem.StrId));
			}
		}
	}

	/// <summary>
	/// Adds the item and then, recursively, each of its children, so a parent node always exists
	/// before its children. A failed insert does not stop the children from being tried.
	/// </summary>
	public virtual void AddLevelItemWithChilds(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		this._AddLevelItem(oLevelItem);
		int i;
		__Array aC = oLevelItem.Children;
		for (i = 1; i <= (int)RT.ALen(aC); i++)
		{
			this.AddLevelItemWithChilds((Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(aC[i - 1]));
		}
	}

	public virtual void AddTopItemWithChilds(Torvoza.Galtenix.Classes.LevelItem oTopLevelItem)
	{
		this._AddTopItem(oTopLevelItem);

		int i;
		__Array aC = oTopLevelItem.Children;
		for (i = 1; i <= (int)RT.ALen(aC); i++)
		{
			this.AddLevelItemWithChilds((Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(aC[i - 1]));
		}

		oTreeView.Expand(RT.String2Symbol(oTopLevelItem.StrId));
	}

	/// <summary>
	/// Stops at the first factory whose query fails and leaves the items already added in the tree;
	/// expand and show run only after every factory succeeds.
	/// </summary>
	public virtual void BuildTreeView()
	{
		if (RT.Empty((object)oTopLevelItem))
		{
			Library_XSharp.Functions.DebugOutput("TopLevelItem must be set before calling BuildTreeView()");
			return;
		}

		this._AddTopItem(oTopLevelItem);

		Torvoza.Galtenix.Classes.LevelItemFactory oF;
		uint nCt;
		uint nMaxFactories = RT.ALen(aBuildFactories);

		for (nCt = 1u; nCt <= nMaxFactories; nCt++)
		{
			oF = (Torvoza.Galtenix.Classes.LevelItemFactory)__Usual.ToObject(aBuildFactories[(int)nCt - 1]);
			if (!this._BuildLevelItems(oF))
			{
				Library_XSharp.Functions.ErrorMsgBox("", "Unable to build treeview", this);
				Library_XSharp.Functions.DebugOutput("Unable to build treeview, _BuildLevelItems() failed for factory: " + RT.AsString(new __Usual(oF)));
				return;
			}
		}

		oTreeView.Expand(RT.String2Symbol(oTopLevelItem.StrId));

		oTreeView.Show();
	}

	/// <summary>
	/// Un-bolds each tracked item by itself, without walking parents.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void ClearAllBold(params __Usual[] args)
	{
		uint nCt;
		uint nMaxItems = RT.ALen(aAddedLevelItems);
		for (nCt = 1u; nCt <= nMaxItems; nCt++)
		{
			Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(aAddedLevelItems[(int)nCt - 1]);
			this.SetStrIdBold(oLevelItem.StrId, false, false);
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void ClearTreeView(params __Usual[] args)
	{
		// Resets the tree and the tracking lists; BuildTreeView needs oTopLevelItem set again
		// afterwards.
		oTreeView.DeleteAll();
		aAddedLevelItems = new __Array(new __Usual[0]);
		aRestLevelItems = new __Array(new __Usual[0]);
		this.oTopLevelItem = null;
	}

	/// <summary>
	/// Removes the node and its tracking entry only; unlike DeleteLevel and DeleteLevelItem, it
	/// does not call Remove on the item.
	/// </summary>
	public virtual void DeleteLevelItem2(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetItemAttributes(RT.String2Symbol(oLevelItem.StrId)));
		if (!RT.Empty((object)oTVI))
		{
			_DeleteLevelItem(oTVI);
		}
	}

	/// <summary>
	/// Asks for no confirmation. The node goes only after the item's Remove succeeds, and the
	/// parent is then scrolled into view.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override void DeleteLevel(params __Usual[] args)
	{
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());
		if (RT.Empty((object)oTVI) || RT.Empty(oTVI.Value))
		{
			return;
		}
		VO.TreeViewItem oTVIParent;
		LevelItem oLevelItem = (LevelItem)__Usual.ToObject(oTVI.Value);
		oTVIParent = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetParentItem(oTVI.NameSym));

		if (oLevelItem.Remove())
		{
			this._DeleteLevelItem(oTVI);
			oTreeView.EnsureVisible(new __Usual(oTVIParent));
		}
	}

	/// <summary>
	/// Asks for confirmation using the item's type text and label. The node is deleted only when
	/// Remove succeeds, and the parent node is then selected.
	/// </summary>
	public virtual void DeleteLevelItem()
	{
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());
		if (RT.Empty((object)oTVI) || oTVI.Value == new __Usual(oTopLevelItem))
		{
			return;
		}
		VO.TreeViewItem oTVIParent;
		Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(oTVI.Value);
		oTVIParent = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetParentItem(oTVI.NameSym));
		string cMsg = Languages.Language.GetLang("LANG_DELETE") + " " + XSharp.Core.Functions.Lower(oLevelItem.TypeText);
		string cDel = Languages.Language.GetLang("LANG_CONFIRM_DELETE2") + " " + XSharp.Core.Functions.Lower(oLevelItem.TypeText) + ": " + oLevelItem.Label;
		if (Library_XSharp.Functions.YesNoWarningBox(cMsg, cDel, this))
		{
			if (oLevelItem.Remove())
			{
				this._DeleteLevelItem(oTVI);
				oTreeView.SetFocus();
				oTreeView.SelectItem(oTVIParent.NameSym);
			}
		}
	}

	/// <summary>
	/// Starts a label edit on the selected node unless it is the top item. lEdit brackets the call
	/// so TreeViewItemEdit allows this edit to begin.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void EditInline(params __Usual[] args)
	{
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetSelectedItem());
		if (!RT.Empty((object)oTVI) && __Usual.__InexactNotEquals(oTVI.Value, new __Usual(oTopLevelItem)))
		{
			lEdit = true;
			oTreeView.EditItemLabel(new __Usual(oTVI));
			lEdit = false;
		}
	}

	/// <summary>
	/// Starts from the tree's first root node, so the result holds that node's descendants but not
	/// the node itself.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Array GetLevelItems(params __Usual[] args)
	{
		__Array aRes = new __Array(new __Usual[0]);
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetFirstChildItem());
		this._GetLevelItems(oTVI, aRes, false);
		return aRes;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual __Array GetLevelItemsChecked(params __Usual[] args)
	{
		// IF NOT CHECKBOXES, THEN OPT OUT
		if (!oTreeView.HasStyle(TVS_CHECKBOXES))
		{
			// Without the checkbox style this returns null, not an empty array.
			return null;
		}

		__Array aRes = new __Array(new __Usual[0]);
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetFirstChildItem());
		this._GetLevelItems(oTVI, aRes, true);
		return aRes;
	}

	/// <summary>
	/// Returns 0 when no level item is selected.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override int GetSelectedLevelID(params __Usual[] args)
	{
		Torvoza.Galtenix.Classes.LevelItem oLevelItem = GetSelectedLevelItem();
		if (!RT.Empty((object)oLevelItem))
		{
			return oLevelItem.ID;
		}
		return 0;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual Torvoza.Galtenix.Classes.LevelItem GetSelectedLevelItem(params __Usual[] args)
	{
		// Returns null when nothing is selected or the selected node's value is not a LevelItem.
		if (RT.Empty((object)GetSelectedItem()) || !RT.IsInstanceOfUsual(GetSelectedItem().Value, "LEVELITEM"))
		{
			return null;
		}
		return (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(GetSelectedItem().Value);
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void StartTreeEditMode(params __Usual[] args)
	{
		this.oTreeView.SetStyle(TVS_EDITLABELS);
		lUseEditMode = true;
	}

	/// <summary>
	/// Forwards the item to the owner's LEVELITEMUPDATED method, late-bound, only when the owner
	/// has that method.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oLevelItem" })]
	public virtual void LevelItemUpdated(params __Usual[] args)
	{
		__Usual oLevelItem = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;

		if (RT.IsMethod(__Usual.ToObject(this.Owner), "LEVELITEMUPDATED"))
		{
			RT.Send(this.Owner, new __Symbol("LEVELITEMUPDATED"), new __Usual[] { oLevelItem });
		}
	}

	/// <summary>
	/// Rebuilds a dynamic menu from the selected item's context-menu ids; with no item selected,
	/// the cleared menu stays empty.
	/// </summary>
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oME" })]
	public override __Usual MenuInit(params __Usual[] args)
	{
		__Usual oME = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;

		// check if this is an DynamicMenu
		if (RT.IsInstanceOf(__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oME), "Menu")), "DYNAMICMENU"))
		{
			// cleanup old menu
			DynamicMenu dm = (DynamicMenu)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oME), "Menu"));
			dm.ClearMenu();

			// get selected levelitem
			Torvoza.Galtenix.Classes.LevelItem oLevelItem = GetSelectedLevelItem();
			if (!RT.Empty((object)oLevelItem))
			{
				// build new menu accoriding to the levelitem
				dm.BuildMenu(oLevelItem.ContextMenuAIDs);
			}
		}
		return __Usual._NIL;
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oCon", "wKeyCode" })]
	public override __Usual OnKey(params __Usual[] args)
	{
		int nArgs = args != null ? args.Length : 0;
		__Usual oCon = nArgs >= 1 ? args[0] : __Usual._NIL;
		__Usual wKeyCode = nArgs >= 2 ? args[1] : __Usual._NIL;

		// The base handler runs first; the edit keys below apply only once StartTreeEditMode has
		// been called.
		base.OnKey(oCon, wKeyCode);

		if (lUseEditMode)
		{
			// Edit label of the TreeViewItem: F2
			if (wKeyCode == (__Usual)K_F2)
			{
				this.EditInline();
			}
			// Delete Level: DEL
			else if (wKeyCode == (__Usual)K_DEL)
			{
				this.DeleteLevelItem();
			}
			// Add Level: INS
			else if (wKeyCode == (__Usual)K_INS)
			{
				this.AddInline();
			}
		}
		return __Usual._NIL;
	}

	public virtual void PostAdd(VO.TreeViewItem oTVI)
	{
		// post - process treeviewitem
	}

	/// <summary>
	/// Hook that returns the symbol of the node to insert under; the default uses the item's
	/// ParentStrId.
	/// </summary>
	public virtual __Symbol PreAdd(VO.TreeViewItem oTVI, Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		// processing treeviewitem before adding it to the treeview i.e. changing the parent
		return RT.String2Symbol(oLevelItem.ParentStrId);
	}

	public virtual void SetStrIdBold(string cStrId, bool lSetBold, bool lRecursiveParents)
	{
		// symbolic reference!
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(this.oTreeView.GetItemAttributes(RT.String2Symbol(cStrId)));
		this.SetTVIBold(oTVI, lSetBold, lRecursiveParents);
	}

	/// <summary>
	/// Changes a node only when its bold state differs. With lRecursiveParents set, the walk stops
	/// at the first ancestor already in the wanted state. For example, bolding C under B under A,
	/// with B already bold, bolds only C.
	/// </summary>
	public virtual void SetTVIBold(VO.TreeViewItem oTVI, bool lSetBold, bool lRecursiveParents)
	{
		if (RT.Empty((object)oTVI))
		{
			return;
		}
		if (oTVI.Bold != lSetBold)
		{
			oTVI.Bold = lSetBold;
			oTreeView.SetItemAttributes(new __Usual(oTVI));

			// set parents of set/unset items to bold also
			if (lRecursiveParents)
			{
				this.SetTVIBold((VO.TreeViewItem)__Usual.ToObject(oTVI.Parent), lSetBold, lRecursiveParents);
			}
		}
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oTreeViewEditEvent" })]
	public override __Usual TreeViewItemEdit(params __Usual[] args)
	{
		__Usual oTreeViewEditEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;

		VO.TreeViewItem oTVI;
		VO.TreeViewEditEvent oEvt;
		Torvoza.Galtenix.Classes.LevelItem oLevelItem;
		string cName = "";

		oEvt = (VO.TreeViewEditEvent)__Usual.ToObject(oTreeViewEditEvent);

		// Setting EventReturnValue to -1 refuses the edit, unless it came from EditInline while
		// edit mode is on.
		if (oEvt.EditBeginning)
		{
			// block editing unless started by EditInline in edit mode
			if (!lEdit || !lUseEditMode)
			{
				this.EventReturnValue = -1;
				return __Usual._NIL;
			}
			return base.TreeViewItemEdit(new __Usual(oEvt));
		}

		oTVI = oEvt.TreeViewItem;

		if (oTVI.Value == new __Usual(this.oTopLevelItem) || !this.lUseEditMode)
		{
			return __Usual._NIL;
		}

		// Back up the old name
		oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(oTVI.Value);
		// The old name is kept so it can be restored if saving fails.
		cName = oLevelItem.Name;
		// Save the new Name
		if (!RT.Empty(oEvt.EditText))
		{
			oLevelItem.Name = oEvt.EditText.Trim();
		}

		if (oLevelItem.Save())
		{
			// Gets the content of the database
			oTVI.TextValue = oLevelItem.Label;
			oTreeView.SetItemAttributes(new __Usual(oTVI));
			this.LevelItemUpdated(new __Usual(oLevelItem));
		}
		else
		{
			// On a failed save, the old name is restored and the editor reopens on the selected
			// node.
			oLevelItem.Name = cName;
			this.EditInline();
		}

		return __Usual._NIL;
	}

	/// <summary>
	/// Hook called on every selection change to a level item, before the owner is notified.
	/// </summary>
	public virtual void LevelItemChanged(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
	}

	[XSharp.Internal.ClipperCallingConvention(new string[] { "oTreeViewSelectionEvent" })]
	public override __Usual TreeViewSelectionChanged(params __Usual[] args)
	{
		__Usual oTreeViewSelectionEvent = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;

		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "NewTreeViewItem"));
		if (RT.Empty((object)oTVI) || !RT.IsInstanceOfUsual(oTVI.Value, "LEVELITEM"))
		{
			return __Usual._NIL;
		}

		Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(oTVI.Value);
		if (RT.Empty((object)oLevelItem))
		{
			return __Usual._NIL;
		}

		LevelItemChanged(oLevelItem);

		// notify the owner window unless shift is held down
		if (VOWin32APILibrary.Functions.GetKeyState(VK_SHIFT) >= 0 && !RT.Empty(this.Owner))
		{
			Type[] aTypes;
			object[] aArgs;
			MethodInfo oMethod;
			VO.Window oOwner = (VO.Window)__Usual.ToObject(this.Owner);
			Type oType = oOwner.GetType();
			aTypes = new Type[] { typeof(Torvoza.Galtenix.Classes.LevelItem) };
			// A public one-argument LevelItemChanged on the owner is preferred; otherwise an
			// overload that also takes the old and new tree items is used, and with neither
			// nothing is called.
			oMethod = oType.GetMethod("LevelItemChanged", aTypes);
			if (oMethod != null)
			{
				aArgs = new object[] { oLevelItem };
				oMethod.Invoke(oOwner, aArgs);
			}
			else
			{
				aTypes = new Type[] { typeof(Torvoza.Galtenix.Classes.LevelItem), typeof(VO.TreeViewItem), typeof(VO.TreeViewItem) };
				oMethod = oType.GetMethod("LevelItemChanged", aTypes);
				if (oMethod != null)
				{
					aArgs = new object[] {
						oLevelItem,
						__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "OldTreeViewItem")),
						__Usual.ToObject(RT.IVarGet(__Usual.ToObject(oTreeViewSelectionEvent), "NewTreeViewItem"))
					};
					oMethod.Invoke(oOwner, aArgs);
				}
			}
		}
		return __Usual._NIL;
	}

	/// <summary>
	/// Updates the node in place when its parent has not changed. Otherwise it deletes the node and
	/// adds the item again through AddLevelItem, which also selects it.
	/// </summary>
	public virtual void UpdateLevelItem(Torvoza.Galtenix.Classes.LevelItem oLevelItem)
	{
		if (RT.Empty((object)oLevelItem))
		{
			return;
		}
		VO.TreeViewItem oTVI = (VO.TreeViewItem)__Usual.ToObject(oTreeView.GetItemAttributes(RT.String2Symbol(oLevelItem.StrId)));
		if (RT.Empty((object)oTVI))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: unable to get tree view item for object ", new __Usual(oLevelItem), " sym ", oLevelItem.StrId);
			return;
		}

		// Update TreeItem if item hasn't moved on TreeView
		if (oLevelItem.ParentStrId == "" && oTVI.Parent == new __Usual(null) || RT.String2Symbol(oLevelItem.ParentStrId) == (__Symbol)RT.IVarGet(__Usual.ToObject(oTVI.Parent), "NameSym"))
		{
			oTVI.TextValue = oLevelItem.Label;
			oTVI.ImageIndex = oLevelItem.TreeImageIndex;
			oTVI.SelectedImageIndex = oLevelItem.TreeSelectedImageIndex;
			oTVI.OverlayImageIndex = oLevelItem.StateImageIndex;
			// update the attributes
			oTreeView.SetItemAttributes(new __Usual(oTVI));
			return;
		}

		// item has moved, we need to delete and add it again
		oTreeView.DeleteItem(new __Usual(oTVI));
		this.AddLevelItem(oLevelItem);
	}

	/// <summary>
	/// With no node given, refreshes the selected node; both image indexes are set from
	/// TreeImageIndex.
	/// </summary>
	public virtual void UpdateTreeViewItem(VO.TreeViewItem oTVI)
	{
		if (RT.Empty((object)oTVI))
		{
			oTVI = GetSelectedItem();
		}
		if (!RT.Empty((object)oTVI))
		{
			Torvoza.Galtenix.Classes.LevelItem oLevelItem = (Torvoza.Galtenix.Classes.LevelItem)__Usual.ToObject(oTVI.Value);
			if (!RT.Empty((object)oLevelItem))
			{
				oTVI.TextValue = oLevelItem.Label;
				oTVI.ImageIndex = oTVI.SelectedImageIndex = oLevelItem.TreeImageIndex;
				oTVI.OverlayImageIndex = oLevelItem.StateImageIndex;
				oTreeView.SetItemAttributes(new __Usual(oTVI));
			}
		}
	}
}

/*
 * Level tree that loads its children lazily. PostAdd gives each item whose NoMembers is above zero
 * but which has no children yet a bold label and a dummy child, so the node can be expanded.
 * Expanding a node runs _BuildLazyLoadItems, which swaps the dummy for items built by the shared
 * oItemFactory. Selecting a node does the same when lCreateChildrenOnSelect is set and key 16 is
 * not held. _AddLevelItem declines items under a parent whose first child is still the dummy.
 */
using System.Linq;
using VO;
using XSharp;
using array = XSharp.__Array;
using static XSharp.RT.Functions;
using Torvoza.Galtenix.Classes;
using static VOWin32APILibrary.Functions;

public class PartialLevelItemTreeWindow : LevelItemTreeWindow
{
    protected bool lCreateChildrenOnSelect;
    protected LevelItemFactory oItemFactory;

    public PartialLevelItemTreeWindow()
    {
    }

    public PartialLevelItemTreeWindow(object oOwner, Project oProject, object oPoint = null, object oDimension = null)
        : base(oOwner, oProject, oPoint, oDimension)
    {
    }
    public override bool _AddLevelItem(LevelItem oLevelItem)
    {
        TreeViewItem oChild;

        if (Empty(oTreeView))
        {
            Library_XSharp.Functions.DebugOutput("ERROR: empty treeview");
            return false;
        }

        if (Empty(oLevelItem))
        {
            Library_XSharp.Functions.DebugOutput("ERROR: unable to add empty levelitem");
            return false;
        }

        // Example: once parent P has DUMMY_CHILD_P as its first child, adding another item with
        // ParentStrId P returns true without touching the tree. The dummy itself is added only
        // while P has no dummy first child yet.
        oChild = oTreeView.GetFirstChildItem(String2Symbol(oLevelItem.ParentStrId));
        if (!Empty(oChild) && IsInstanceOfUsual(oChild.Value, h._dummylevelitem))
        {
            // line is replacing dummy-line. no need to re-add item.
            return true;
        }
        return base._AddLevelItem(oLevelItem);
    }





	public virtual void _BuildLazyLoadItems(TreeViewItem oTVI)
	{
		LevelItem oParent;
		TreeViewItem oChild;
		if (Empty(oTVI))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: unable to build lazy items for empty level");
            return;
        }
		if (! IsInstanceOfUsual(oTVI.Value, h._levelitem))
		{
			Library_XSharp.Functions.DebugOutput("ERROR: wrong class in value: " , oTVI.Value);
            return;
        }
        oParent = (LevelItem)oTVI.Value;
        oChild = oTreeView.GetFirstChildItem(oTVI.NameSym);
        // Only a node still holding its dummy is built, so expanding a node twice builds its
        // children once.
        if (!Empty(oChild) && IsInstanceOfUsual(oChild.Value, h._dummylevelitem))
		{
			// line is replacing dummy-line. no need to re-add item.
			// remove reference to dummyline
			// remove TreeViewItem for dummyline
			// build new treelines from relevant Levelitems

			// remove dummy item from Level Item references
			oParent.RemoveChild((LevelItem)oChild.Value);
			// The dummy leaves both the parent's child list and the tree before building, so later
			// _AddLevelItem calls for this parent are no longer skipped.
			oTreeView.DeleteItem(oChild);
			LevelItemFactory oFactory = GetFactoryForExpandingItem(oParent);
			if (! Empty(oFactory))
			{
				if (! _BuildLevelItems(oFactory))
				{
					Library_XSharp.Functions.DebugOutput("ERROR: An error occurred when building items");
                    return;
                }
            }
			else
			{
				Library_XSharp.Functions.DebugOutput("ERROR: Unable to build items because of empty factory");
            }

        }
    }



	public virtual void CreateDummyItem(LevelItem oParentLevel)
	{
		LevelItem oNew;
		// Id -1 and a StrId of DUMMY_CHILD_ plus the parent's StrId mark the placeholder.
		// ParentStrId is set before _AddLevelItem, which looks up the parent by it.
		oNew = new DummyLevelItem(-1 ,
		"DUMMY_CHILD_" +
		oParentLevel.StrId ,
		oProject);
		oParentLevel.AppendChild(oNew) ;
		oNew.ParentStrId = oParentLevel.StrId;
		_AddLevelItem(oNew);
    }



	public virtual LevelItemFactory GetFactoryForExpandingItem(LevelItem oParentLevelItem)
	{
		// One factory serves every parent. Each call overwrites ExtraParams with this parent's ID,
		// so the factory must be used before the next call.
		oItemFactory.ExtraParams = new array(oParentLevelItem.ID);
		return oItemFactory;
    }




	public override void PostAdd(TreeViewItem oTVI)
	{
		LevelItem oLI;
		TreeViewItem oParent;
        oLI = (LevelItem)oTVI.Value;
        if (oLI.NoMembers > 0 && ! oLI.HasChildren)
		{
			oTVI.Bold = true;
			CreateDummyItem(oLI);
            oParent = oTreeView.GetParentItem(oTVI);
            // Ancestors are bolded upward until one is already bold. Example: with A above B,
            // adding C under B bolds B and A, while a later D under B stops at B.
            while (!(Empty(oParent)) && oParent.Bold == false)
			{
				oParent.Bold = true;
				oTreeView.SetItemAttributes(oParent);
                oParent = oTreeView.GetParentItem(oParent);
            }
			oTreeView.SetItemAttributes(oTVI);
        }
        return;
	}




	public override __Usual TreeViewItemExpanding(params __Usual[] a) 
	{
		var oTVIE = a != null && a.Length > 0 ? a[0] : __Usual._NIL;
		base.TreeViewItemExpanding(oTVIE);
        if (Empty(oTVIE) || Empty(IVarGet((object)oTVIE, "TreeViewItem")))
		{
			return __Usual._NIL;
		}
        TreeViewItem oItem = (TreeViewItem)IVarGet((object)oTVIE, "TreeViewItem");
        // Building runs only while the node is still collapsed, under a wait cursor.
        if (!oItem.Expanded)
		{
			Library_XSharp.Functions.ShowWaitCursor();
			_BuildLazyLoadItems(oItem);
			Library_XSharp.Functions.ShowNormalCursor();
        }
        return __Usual._NIL;
	}
	public override __Usual TreeViewSelectionChanged(params __Usual[] a) 
	{
		var oTreeViewSelectionEvent = a != null && a.Length > 0 ? a[0] : __Usual._NIL;
		// GetKeyState is negative while the key is down, so holding key 16 skips the lazy build on
		// selection.
		if (lCreateChildrenOnSelect && ! Empty(oTreeViewSelectionEvent) && VOWin32APILibrary.Functions.GetKeyState(16) >= 0)
		{
			_BuildLazyLoadItems((TreeViewItem)IVarGet((object)oTreeViewSelectionEvent, "NewTreeViewItem"));
		}

		return base.TreeViewSelectionChanged(oTreeViewSelectionEvent);
    }
}

/*
 * A tree-view pane that lets a function-program window pick dynamic fields and filter its data by
 * tree level. It keeps the owning top window and hands filter, add-field, remove and tab actions
 * to it. It manages the tree itself: it rebuilds the tree from a top level item, and it expands it
 * fully or one level depending on a flag that is written to the registry when toggled. It also
 * moves GUI cache levels between a parent's shown children and its not-added children. The context
 * menu is rebuilt in MenuInit from the selected item's type and the user's room rights, and menu
 * commands, the Delete key and double clicks route back into these methods.
 */
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.RT.Functions;
using GuiCache = Domain.DynGui.DynDataCache;
using Language = Languages.Language;

public class FPFieldTreeSelectorWin : LevelItemTreeWindow
{
    /// <summary>
    /// Owner passed to the constructor; filter, add-group-element, remove and tab actions are
    /// forwarded to it.
    /// </summary>
    protected FunctionProgramTopWindow oTopWindow;

    /// <summary>
    /// False at construction; flipped by SwhichExpandTree and read by DoExpandTree to choose
    /// between a single Expand call and collapse-then-expand.
    /// </summary>
    protected bool lTreeExpanded = false;

    public FPFieldTreeSelectorWin(FunctionProgramTopWindow oOwner, Project oProject) : base(oOwner, oProject)
    {
        oTopWindow = oOwner;
    }

    public virtual bool TreeIsExpanded
    {
        get { return lTreeExpanded; }
    }

    /// <summary>
    /// Only GUICacheContainerLevel items act here; any other item is ignored. Bold is cleared
    /// everywhere before one item is set bold, so exactly the filtered item stands out. ClearFilter
    /// passes the top level item, which bolds the top item and filters from it.
    /// </summary>
    public virtual void _SetFilter(LevelItem oLI)
    {
        if (oLI is GUICacheContainerLevel && oTopWindow != null)
        {
            GUICacheContainerLevel cLI = (GUICacheContainerLevel)oLI;
            SELF_ClearAllBold();
            SetStrIdBold(cLI.StrId, true, false);

            oTopWindow.SetFilterFromLevelItem(cLI);
        }
    }

    private void SELF_ClearAllBold()
    {
        ClearAllBold();
    }

    /// <summary>
    /// Moves oCLI from its parent's not-added list into its children and adds it to the tree,
    /// always returning true. A root item, which has no parent, adds nothing. If the parent is
    /// missing from the grandparent's children (AScan returns 0), the parent is added first by
    /// recursion, so ancestors exist before the child. Example: A has hidden B, and B has hidden C;
    /// adding C first adds B under A, then C under B.
    /// </summary>
    public virtual bool AddLevelItemAndParents(GUICacheContainerLevel oCLI)
    {
        if (oCLI.Parent == null)
        {
            return true;
        }

        GUICacheContainerLevel oCParentLI;
        oCParentLI = (GUICacheContainerLevel)oCLI.Parent;

        if (oCParentLI.Parent != null &&
            AScan(oCParentLI.Parent.Children, oCParentLI) == 0)
        {
            AddLevelItemAndParents(oCParentLI);
        }

        // Removing before appending keeps the item out of both lists at once.
        oCParentLI.RemoveChildNotAdded(oCLI);
        oCParentLI.AppendChild(oCLI);

        AddLevelItem(oCLI);

        return true;
    }

    public virtual void ClearFilter(params __Usual[] args)
    {
        _SetFilter(oTopLevelItem);
    }

    /// <summary>
    /// Returns false only when no top item is assigned. The selection captured before reshaping is
    /// reselected and scrolled into view afterwards; with no selection, the top item is scrolled
    /// into view instead.
    /// </summary>
    public virtual bool DoExpandTree(params __Usual[] args)
    {
        if (oTopLevelItem == null)
        {
            Library_XSharp.Functions.DebugOutput("ERROR - unable to expand item. TopLevelItem not assigned");
            return false;
        }

        LevelItem oLI = oTopLevelItem;

        // Tree items are keyed by symbols built from StrId, the same key used with
        // GetItemAttributes below.
        __Symbol symTopItem = String2Symbol(oLI.StrId);

        TreeViewItem oSelItem;
        oSelItem = GetSelectedItem();

        if (lTreeExpanded)
        {
            oTreeView.Expand(symTopItem, true, false);
        }
        else
        {
            //  Collapse and then Expand
            oTreeView.Collapse(symTopItem, false, true, false);
            oTreeView.Expand(symTopItem, false, false);
        }

        if (oSelItem != null)
        {
            oTreeView.SelectItem(oSelItem);
            oTreeView.EnsureVisible(oSelItem);
        }
        else
        {
            oTreeView.EnsureVisible(symTopItem);
        }
        return true;
    }

    /// <summary>
    /// Looks up the tree item keyed by the cache's No and returns its Value only when that is a
    /// GUICacheContainerLevel; a null cache, a missing item or another value type yields null.
    /// </summary>
    public virtual GUICacheContainerLevel GetLevelItemFromWindowCache(GuiCache oWC)
    {
        if (oWC == null)
        {
            return null;
        }
        TreeViewItem oTVItem_Parent = (TreeViewItem)__Usual.ToObject(oTreeView.GetItemAttributes(String2Symbol(oWC.No)));

        if (oTVItem_Parent != null && __Usual.ToObject(oTVItem_Parent.Value) is GUICacheContainerLevel)
        {
            return (GUICacheContainerLevel)__Usual.ToObject(oTVItem_Parent.Value);
        }

        return null;
    }

    public override __Usual MenuCommand(params __Usual[] args)
    {
        __Usual oCon = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        object oEvent = __Usual.ToObject(oCon);
        __Usual iItemID = IVarGet(oEvent, "ItemId");

        // Only item ids above 2048 whose HyperLabel is named ADDFIELD are handled here, and the
        // label's Cargo carries the level item to add. The base handler still runs for every
        // command.
        if (iItemID > 2048 && !Empty(IVarGet(oEvent, "HyperLabel")) && IVarGet(__Usual.ToObject(IVarGet(oEvent, "HyperLabel")), "NameSym") == new __Symbol("ADDFIELD"))
        {
            HyperLabelWithCargo oHL = (HyperLabelWithCargo)__Usual.ToObject(IVarGet(oEvent, "HyperLabel"));
            oTopWindow.AddGroupElementsFromLevelItem((LevelItem)__Usual.ToObject(oHL.Cargo));
        }
        return base.MenuCommand(oCon);
    }

    public override __Usual MenuInit(params __Usual[] args)
    {
        __Usual oME = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        object oMenu = __Usual.ToObject(IVarGet(__Usual.ToObject(oME), "Menu"));

        if (oMenu is FPTreeContextMenu)
        {
            FPTreeContextMenu oTreeContextMenu = (FPTreeContextMenu)oMenu;
            oTreeContextMenu.ClearMenu();

            LevelItem oLI = GetSelectedLevelItem();
            bool lSubMenu = false;
            if (oLI is GUICacheContainerLevel)
            {
                GUICacheContainerLevel iLI;
                GUICacheContainerLevel iLIParent = null;
                FPAddItemDynMenu oAddMenu;

                iLI = (GUICacheContainerLevel)oLI;
                bool lUpdateMenu = false;
                // The add-dynamic-field submenu needs RoomRights of at most 2. An item with
                // not-added children builds the menu for itself. A leaf builds it for its parent
                // if that parent has not-added children. An item that has children but none not
                // added gets no add menu.
                if ((int)oProject.User.RoomRights <= 2)
                {
                    if (ALen(iLI.ChildrenNotAdded) > 0)
                    {
                        lUpdateMenu = true;
                        iLIParent = iLI;
                    }
                    else
                    {
                        if (Empty(iLI.Children))
                        {
                            if (iLI.Parent != null)      //  It is a leaf, use parent to build menu
                            {
                                iLIParent = (GUICacheContainerLevel)iLI.Parent;
                                if (ALen(iLIParent.ChildrenNotAdded) > 0)
                                {
                                    lUpdateMenu = true;
                                }
                            }
                        }
                    }
                }
                if (lUpdateMenu)
                {
                    oAddMenu = new FPAddItemDynMenu(oProject, 2);           //  Parent or parent of item
                    oAddMenu.BuildAddMenuForItem = iLIParent;
                    oTreeContextMenu.AppendItem(oAddMenu, 2, Language.GetLang("LANG_ADD_DYNAMIC_FIELD"));
                    oTreeContextMenu.EnableSubMenu(Language.GetLang("LANG_ADD_DYNAMIC_FIELD"), true);
                    lSubMenu = true;
                }
            }

            // Group element items get entry 1225 plus toggles for showing notes and pictures.
            if (oLI is GroupElementCacheContainerLevel)
            {
                oTreeContextMenu.AppendItem(1225);
                oTreeContextMenu.EnableItem(1225);
                oTreeContextMenu.Add(Language.GetLang("LANG_SHOW_OR_HIDE") + " " + XSharp.Core.Functions.Lower(Language.GetLang("LANG_NOTE")), new __Symbol("SWITCHSHOWNOTE"), 3, true, 2);
                oTreeContextMenu.Add(Language.GetLang("LANG_SHOW_OR_HIDE") + " " + XSharp.Core.Functions.Lower(Language.GetLang("LANG_PICTURES")), new __Symbol("SWITCHSHOWPICTURE"), 3, true, 2);
                lSubMenu = true;
            }

            // A separator is appended only when one of the blocks above added entries.
            if (lSubMenu)
            {
                oTreeContextMenu.AppendItem(-1);
            }

            oTreeContextMenu.Add(Language.GetLang("LANG_DELETE"), new __Symbol("REMOVESELECTEDELEMENT"), 2, true, 2);

            oTreeContextMenu.AppendItem(1224);
            oTreeContextMenu.EnableItem(1224);

            oTreeContextMenu.AppendItem(-1);
            // The default entry filters below the selected level, the same action a double click
            // triggers.
            oTreeContextMenu.SetDefault((uint)oTreeContextMenu.Add(Language.GetLang("LANG_SHOW_ALL_DATA_BELOW_THIS_LEVEL"), new __Symbol("SETFILTERONCURRENTLEVELITEM"), 3, true, 2));
            oTreeContextMenu.Add(Language.GetLang("LANG_SHOW_ALL_DATA"), new __Symbol("CLEARFILTER"), 3, true, 2);

            _Menu oReaderMenu = new _Menu(oProject, 2);
            oReaderMenu.Add(Language.GetLang("LANG_SHOW_TREE_PANE_LEFT"), new __Symbol("SHOWLEFT"), 3, true, 2);
            oReaderMenu.Add(Language.GetLang("LANG_SHOW_TREE_PANE_ABOVE"), new __Symbol("SHOWABOVE"), 3, true, 2);
            oReaderMenu.Add(Language.GetLang("LANG_SHOW_EXPANDED_TREE"), new __Symbol("SWITCHEXPANDTREE"), 3, true, 2);

            oTreeContextMenu.AppendItem(oReaderMenu, 3, Language.GetLang("LANG_VIEW_OPTIONS"));
            oTreeContextMenu.EnableSubMenu(Language.GetLang("LANG_VIEW_OPTIONS"), true);
        }

        return base.MenuInit(oME);
    }

    public override __Usual OnKey(params __Usual[] args)
    {
        int iCount = args != null ? args.Length : 0;
        __Usual oCon = iCount >= 1 ? args[0] : __Usual._NIL;
        __Usual wKeyCode = iCount >= 2 ? args[1] : __Usual._NIL;

        // 46 is the Windows Delete key code; removal is delegated to the top window and the key
        // still reaches the base handler.
        if (wKeyCode == 46)
        {
            RemoveSelectedElement();
        }

        return base.OnKey(oCon, wKeyCode);
    }

    public virtual __Usual OnTabKey(params __Usual[] args)
    {
        int iCount = args != null ? args.Length : 0;
        __Usual oControl = iCount >= 1 ? args[0] : __Usual._NIL;
        __Usual lNext = iCount >= 2 ? args[1] : __Usual._NIL;
        oTopWindow.OnTabKey(oControl, lNext);

        return __Usual._NIL;
    }

    /// <summary>
    /// oTopLevelItem must be assigned before DoExpandTree, which returns false without it.
    /// </summary>
    public virtual void ReBuildTree(LevelItem oTopLevel)
    {
        ClearTreeView();
        oTopLevelItem = oTopLevel;

        AddTopItemWithChilds(oTopLevelItem);

        DoExpandTree();
    }

    /// <summary>
    /// Mirror of AddLevelItemAndParents: the item moves to the parent's not-added list and its tree
    /// node is deleted. When the parent is left with no children, the parent is removed the same
    /// way, climbing until an item has remaining children or reaches the root, which is never
    /// removed. Example: removing C, the only child of B under A, also moves B into A's not-added
    /// list.
    /// </summary>
    public virtual bool RemoveLevelItemAndParents(GUICacheContainerLevel oCLI)
    {
        if (oCLI.Parent == null)
        {
            return true;
        }

        GUICacheContainerLevel oCParentLI = (GUICacheContainerLevel)oCLI.Parent;

        oCParentLI.RemoveChild(oCLI);
        oCParentLI.AppendChildNotAdded(oCLI);

        _DeleteLevelItem((TreeViewItem)__Usual.ToObject(oTreeView.GetItemAttributes(String2Symbol(oCLI.StrId))));

        if (ALen(oCParentLI.Children) == 0)
        {
            RemoveLevelItemAndParents(oCParentLI);
        }

        return true;
    }

    public virtual void RemoveSelectedElement(params __Usual[] args)
    {
        oTopWindow.RemoveSelectedElement();
    }

    public virtual void SetFilterOnCurrentLevelItem(params __Usual[] args)
    {
        _SetFilter(GetSelectedLevelItem());
    }

    public virtual bool SwhichExpandTree(params __Usual[] args)
    {
        string cPath = "";

        lTreeExpanded = !lTreeExpanded;

        FabRegistry oReg;
        // The value is stored under Windows\ plus the runtime class name, so each subclass keeps
        // its own ShowTreeExpanded setting, written as 1 or 0.
        oReg = new FabRegistry("Software\\\\galteNix\\\\", VOWin32APILibrary.Functions.HKEY_CURRENT_USER);
        cPath = "Windows\\" + Symbol2String(ClassName(this));
        oReg.WriteInt(cPath, "ShowTreeExpanded", lTreeExpanded ? 1 : 0);

        return DoExpandTree();
    }

    /// <summary>
    /// Filters to the selected level item before the base double-click handling runs.
    /// </summary>
    public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] args)
    {
        __Usual oTVME = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
        SetFilterOnCurrentLevelItem();
        return base.TreeViewMouseButtonDoubleClick(oTVME);
    }
}

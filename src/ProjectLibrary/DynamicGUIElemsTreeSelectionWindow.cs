/*
 * Implements a two-pane dialog in which tree items move between an available tree (oFieldTree) and
 * a selected tree (oSelectedTree). Every move keeps the item's ancestor nodes present in the
 * destination and removes ancestors left empty in the source. AddSelected, RemoveSelected, AddAll,
 * RemoveAll and the selected tree's double-click all lead to AddRemove. AddRemove rebuilds the
 * missing parent chain, hands the subtree to the recursive _DoAddRemove and sets lHasChanged. The
 * selected tree is read back by GetSelectedFields, which collects FieldCache values, and by
 * GetHeaderAndAttributes, which builds an SQL column list, four rows of header captions and a
 * column format list. SelectedAttributeTreeWindow builds the "_NULL" top node that these methods
 * treat as meaning "everything".
 */
using Library_XSharp;
using Domain.DynGui;
using Infrastructure;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using XSharp.Internal;
using static Library_XSharp.Functions;
using static XSharp.RT.Functions;

/// <summary>
/// The DynamicGUIElemsTreeSelectionWindow class.
/// </summary>
public class DynamicGUIElemsTreeSelectionWindow : DialogWindow
{
    /// <summary>
    /// Name of the single top node that BuildTreeView places under "_ROOT"; choosing it in either
    /// tree moves every item, and the pruning loop in AddRemove never deletes it.
    /// </summary>
    private static readonly __Symbol symNull = String2Symbol("_NULL");
    private static readonly __Symbol symRoot = String2Symbol("_ROOT");
    /// <summary>
    /// A node with this name in the available tree is also treated as "move everything" by
    /// AddSelected; RemoveSelected does not check it.
    /// </summary>
    private static readonly __Symbol symByName = String2Symbol("_BYNAME");

    /// <summary>
    /// Tree of items that can still be chosen; AddAll and AddSelected move items out of it, and
    /// RemoveAll and RemoveSelected move them back into it.
    /// </summary>
    protected FieldTreeWindow oFieldTree;
    /// <summary>
    /// Tree of chosen items; GetSelectedFields and GetHeaderAndAttributes start from its first
    /// top-level item.
    /// </summary>
    protected SelectedAttributeTreeWindow oSelectedTree;
    protected Project oProject;
    /// <summary>
    /// Set to true by AddRemove after each completed move and never reset in this class; HasChanged
    /// exposes it.
    /// </summary>
    protected bool lHasChanged;
    protected string cHeader;
    protected string cDescription;
    protected PushButton oPB1;
    protected PushButton oPB2;
    protected PushButton oPB3;
    protected PushButton oPB4;

    public DynamicGUIElemsTreeSelectionWindow()
    {
    }

    /// <summary>
    /// Builds the four move buttons between the two trees; the subclass creates oFieldTree and
    /// oSelectedTree. Resize stacks them from the bottom: PB4 on top.
    /// </summary>
    public DynamicGUIElemsTreeSelectionWindow(Window oOwner, Project oProject) : base(oOwner)
    {
        this.oProject = oProject;
        // The buttons share x = 185 and are 30 pixels apart vertically, with control IDs 104 down
        // to 101 from top to bottom.
        oPB4 = new PushButton(this, 104, new Point(185, 10), new Dimension(30, 24), ">");
        oPB3 = new PushButton(this, 103, new Point(185, 40), new Dimension(30, 24), ">>");
        oPB2 = new PushButton(this, 102, new Point(185, 70), new Dimension(30, 24), "<");
        oPB1 = new PushButton(this, 101, new Point(185, 100), new Dimension(30, 24), "<<");
    }

    public virtual string Description
    {
        get { return cDescription; }
    }

    public virtual bool HasChanged
    {
        get { return lHasChanged; }
    }

    public virtual string Header
    {
        get { return cHeader; }
    }

    /// <summary>
    /// Unwraps a usual returned by the tree API into a TreeViewItem, so callers can compare the
    /// result with null.
    /// </summary>
    private static TreeViewItem ToItem(__Usual uValue)
    {
        return (TreeViewItem)__Usual.ToObject(uValue);
    }

    /// <summary>
    /// Doubles single quotes so translated text can sit inside an SQL string literal, for example
    /// it's becomes it''s; null gives an empty string.
    /// </summary>
    private static string SqlText(string cText)
    {
        return cText == null ? "" : cText.Replace("'", "''");
    }

    /// <summary>
    /// Moves a FieldCache or GroupElementCache item under its flag node, or moves a whole top-level
    /// node together with its children. Nodes are located by name symbols, so a flag node must be
    /// named after its FlagNo.
    /// </summary>
    public virtual void AddRemoveOld(TreeViewItem oTVI, TreeWindow oFromTreeWin, TreeWindow oTooTreeWin)
    {
        TreeViewItem oTVIParent;
        __Usual uValue;
        __Symbol symParentFlag;
        bool lParentAdded;
        bool lMoveLoop = true;

        uValue = oTVI.Value;

        if (IsInstanceOfUsual(uValue, "FieldCache") || IsInstanceOfUsual(uValue, "GroupElementCache"))
        {
            if (!CanRemoveAddField(oFromTreeWin))
            {
                return;
            }
            if (IsInstanceOfUsual(uValue, "FieldCache"))
            {
                // The flag number is turned into a symbol because flag nodes are looked up by that
                // name in both trees.
                symParentFlag = String2Symbol(((FieldCache)__Usual.ToObject(uValue)).GroupElement.Group.Flag.FlagNo);
            }
            else
            {
                symParentFlag = String2Symbol(((GroupElementCache)__Usual.ToObject(uValue)).Group.Flag.FlagNo);
            }
            // try to get parentitem if already there
            oTVIParent = ToItem(oTooTreeWin.TreeView.GetItemAttributes(symParentFlag));
            // did not find the flag item? Add it
            if (oTVIParent == null)
            {
                oTVIParent = ToItem(oFromTreeWin.TreeView.GetItemAttributes(symParentFlag));
                if (oTVIParent == null)
                {
                    DebugOutput("RFP2ExcelAttributeSelectionWindow:Add() unable to get paretnitem!");
                    return;
                }
                // The source tree's flag node is attached under "_NULL" in the destination, so the
                // field added next has a parent to hang from.
                oTooTreeWin.TreeView.AddItem(symNull, new __Usual(oTVIParent));

                oTooTreeWin.TreeView.Expand(symRoot);
            }

            // first save the text, else this wont be in the attribute list
            __Symbol symParentName = oTVI.NameSym;
            // now deselect to avoid odd behaviour
            oTVI.Selected = false;
            // add the field to the right tree
            oTooTreeWin.TreeView.AddItem(symParentFlag, new __Usual(oTVI));
            // set the selection to the parent so that the user gets the full field path with parents visible
            oTooTreeWin.TreeView.EnsureVisible(symParentName);
            // remove the field from the left tree
            oFromTreeWin.TreeView.DeleteItem(new __Usual(oTVI));
            // get the flag parent and delete it if we removed the last field
            oTVIParent = ToItem(oFromTreeWin.TreeView.GetItemAttributes(oTVIParent.NameSym));
            // The flag stays in the source tree while it still has at least one child.
            if (!Empty(oTVIParent.FirstChild))
            {
                return;
            }
            oFromTreeWin.TreeView.DeleteItem(new __Usual(oTVIParent));

            return;
        }
        // Nicht ein Feld im anderen Fenster darstellen: Ganze MRG verschieben

        // Falls Gruppe nicht im rechten Teil ist muss sie hinzugefügt werden
        lParentAdded = CanRemoveAddField(oFromTreeWin);
        if (!lParentAdded)
        {
            return;
        }
        // Reuses a destination node that has the same name, so that moving a group into a tree
        // that already holds it merges the children instead of duplicating the group.
        oTVIParent = ToItem(oTooTreeWin.TreeView.GetItemAttributes(oTVI.NameSym));
        if (oTVIParent == null)
        {
            // Only display properties and Value are copied onto the new node; the children are
            // moved one by one afterwards.
            oTVIParent = new TreeViewItem();
            oTVIParent.Bold = oTVI.Bold;
            oTVIParent.NameSym = oTVI.NameSym;
            oTVIParent.Value = oTVI.Value;
            oTVIParent.TextValue = oTVI.TextValue;
            oTVIParent.ImageIndex = oTVI.ImageIndex;
            oTVIParent.SelectedImageIndex = oTVI.SelectedImageIndex;

            oTooTreeWin.TreeView.AddItem(symNull, new __Usual(oTVIParent));
        }
        oTooTreeWin.TreeView.EnsureVisible(oTVI.NameSym);

        // move all fields into the other tree\
        while (!Empty(oTVI.FirstChild))
        {
            // field added or still trying to add elements?
            if (lParentAdded)
            {
                // The first child skips a second CanRemoveAddField call; every later child must be
                // approved again.
                lParentAdded = false;
            }
            else if (!CanRemoveAddField(oFromTreeWin))
            {
                lMoveLoop = false;
                break;
            }
            // add to right
            oTooTreeWin.TreeView.AddItem(String2Symbol((string)oTVI.Value), oTVI.FirstChild);
            // remove from left
            oFromTreeWin.TreeView.DeleteItem(oTVI.FirstChild);
        }

        // When a child is refused, the source node is kept so that the children not yet moved
        // still have their parent.
        if (lMoveLoop)
        {
            // finally delete the flag from the tree it was moved from
            oFromTreeWin.TreeView.DeleteItem(new __Usual(oTVI));
        }
    }

    /// <summary>
    /// Moves oTVI and its subtree, recreating in the destination any ancestors it lacks and
    /// deleting ancestors in the source that end up empty. Returns false only when a needed
    /// ancestor cannot be found in the source tree.
    /// </summary>
    public virtual bool AddRemove(TreeViewItem oTVI, TreeWindow oFromTreeWin, TreeWindow oTooTreeWin)
    {
        TreeViewItem oTVIParent;
        TreeViewItem oTVIaddedParent;
        __Symbol symParentName;
        __Array aParents = new __Array();
        bool lHandleParent;
        bool lGo;

        lHandleParent = false;

        // collect all parent nodes from here
        oTVIParent = oTVI;
        // A node without a parent is not moved; the method reports success and leaves lHasChanged
        // as it was.
        if (Empty(oTVI.Parent))
        {
            return true;
        }
        // Climbs from oTVI and records each ancestor that the destination lacks, stopping at the
        // first one it already has. Example: field F under group G under flag X, with a
        // destination holding only "_NULL", gives aParents = {G, X}.
        while (!lHandleParent)
        {
            symParentName = ToItem(oTVIParent.Parent).NameSym;
            oTVIaddedParent = ToItem(oTooTreeWin.TreeView.GetItemAttributes(symParentName));
            if (oTVIaddedParent == null)
            {
                AAdd(aParents, symParentName);
                oTVIParent = ToItem(oTVIParent.Parent);
            }
            else
            {
                lHandleParent = true;
            }
        }

        // now start adding the parents, starting from the first which has been added
        for (uint i = ALen(aParents); i >= 1; i--)
        {
            // ALen is 1-based while the indexer used here is 0-based, hence i - 1.
            symParentName = (__Symbol)aParents[(int)i - 1];
            oTVIParent = ToItem(oFromTreeWin.TreeView.GetItemAttributes(symParentName));
            if (oTVIParent == null)
            {
                DebugOutput("ERROR AddRemove() unable to get paretnitem!");
                return false;
            }
            // Each ancestor is attached under the name of its own source parent, which either
            // existed already or was added earlier in this loop. A failure is only logged and the
            // loop continues.
            if (!oTooTreeWin.TreeView.AddItem(ToItem(oTVIParent.Parent).NameSym, new __Usual(oTVIParent)))
            {
                DebugOutput("ERROR - unable to add parent. Abort.", new __Usual(oTVIParent), oTVIParent.TextValue, " To parent: ", oTVIParent.Parent, ToItem(oTVIParent.Parent).TextValue);
            }
        }

        // expand the added parent
        oTooTreeWin.TreeView.Expand(ToItem(oTVI.Parent).NameSym);
        // The parent's name is read before _DoAddRemove removes oTVI from the source tree.
        symParentName = ToItem(oTVI.Parent).NameSym;
        // add stuff
        _DoAddRemove(oTVI, oFromTreeWin, oTooTreeWin);
        oTooTreeWin.TreeView.EnsureVisible(oTVI.NameSym);

        lGo = true;
        // Pruning starts at oTVI's former parent in the source tree.
        oTVIParent = ToItem(oFromTreeWin.TreeView.GetItemAttributes(symParentName));

        // try to recursively remove parent if empty
        while (lGo)
        {
            // Deletes each ancestor that has become childless and moves up a level. The loop stops
            // at the first ancestor that still has children or when no parent is left.
            if (oTVIParent != null && Empty(oTVIParent.FirstChild))
            {
                oTVIaddedParent = oTVIParent;
                oTVIParent = ToItem(oTVIParent.Parent);
                // "_NULL" is stepped past but never deleted, so the source tree keeps its top node
                // even when it is empty.
                if (oTVIaddedParent.NameSym != symNull)
                {
                    oFromTreeWin.TreeView.DeleteItem(oTVIaddedParent.NameSym);
                }
            }
            else
            {
                lGo = false;
            }
        }
        lHasChanged = true;
        return true;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void AddAll(params __Usual[] args)
    {
        // Moves every item from the available tree to the selected tree.
        this.AddRemoveAll(this.oFieldTree, this.oSelectedTree);
    }

    public virtual void AddRemoveAll(TreeWindow oFromTreeWin, TreeWindow oTooTreeWin)
    {
        TreeViewItem oItem;
        // loop as long as there are nodes around
        oItem = ToItem(oFromTreeWin.TreeView.GetFirstChildItem());
        while (!Empty(oItem.FirstChild))
        {
            this.AddRemove(ToItem(oItem.FirstChild), oFromTreeWin, oTooTreeWin);
        }
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void ChooseField1(params __Usual[] args)
    {
        // Delegates to AddSelected.
        this.AddSelected();
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void AddSelected(params __Usual[] args)
    {
        TreeViewItem oTVI;
        __Array aItems;
        uint anCount;

        oTVI = this.oFieldTree.GetSelectedItem();
        if (oTVI == null)
        {
            return;
        }
        // Choosing the top node or the "_BYNAME" node moves the whole available tree.
        if ((__Symbol)oTVI.NameSym == symNull || (__Symbol)oTVI.NameSym == symByName)
        {
            this.AddAll();
        }
        else if (IsArray(oTVI.Value))
        {
            aItems = (__Array)oTVI.Value;
            anCount = ALen(aItems);
            for (uint i = 1; i <= anCount; i++)
            {
                this.AddRemove(ToItem(aItems[(int)i - 1]), this.oFieldTree, this.oSelectedTree);
            }
        }
        else
        {
            this.AddRemove(oTVI, this.oFieldTree, this.oSelectedTree);
        }
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void RemoveAll(params __Usual[] args)
    {
        this.AddRemoveAll(this.oSelectedTree, this.oFieldTree);
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void RemoveSelected(params __Usual[] args)
    {
        TreeViewItem oTVI;
        oTVI = this.oSelectedTree.GetSelectedItem();
        if (oTVI == null)
        {
            return;
        }
        // Choosing the top node of the selected tree moves everything back.
        if ((__Symbol)oTVI.NameSym == symNull)
        {
            this.RemoveAll();
        }
        else
        {
            this.AddRemove(oTVI, this.oSelectedTree, this.oFieldTree);
        }
    }

    /// <summary>
    /// Appends to aRes, in depth-first tree order, the FieldCache value of every node that holds
    /// one. A null oTVITop means starting from the selected tree's top node, and nodes beneath a
    /// FieldCache node are not visited.
    /// </summary>
    public virtual void GetSelectedFields(__Array aRes, TreeViewItem oTVITop)
    {
        TreeViewItem oTVI;

        if (oTVITop == null)
        {
            oTVITop = ToItem(this.oSelectedTree.TreeView.GetFirstChildItem());
        }
        if (IsInstanceOfUsual(oTVITop.Value, "FieldCache"))
        {
            AAdd(aRes, oTVITop.Value);
            return;
        }

        oTVI = ToItem(oTVITop.FirstChild);
        while (oTVI != null)
        {
            this.GetSelectedFields(aRes, oTVI);
            oTVI = ToItem(oTVI.NextSibling);
        }
    }

    /// <summary>
    /// Walks the subtree recursively and returns the SQL column text. Each FieldCache node adds one
    /// entry to aFourthRow and one to aColFormat. Each FieldCache child, while its parent is being
    /// walked, adds one entry to each of aFirstRow, aSecondRow and aThirdRow.
    /// </summary>
    public virtual string _DoGetHeaderAndAttributes(TreeViewItem oTVI, string cTablePrefix, __Array aFirstRow, __Array aSecondRow, __Array aThirdRow, __Array aFourthRow, __Array aColFormat)
    {
        string cResult = "";
        TreeViewItem oTVIRowItem;
        FieldCache oFieldCache;
        string cAttribute = "";
        string symHeaderName = "";
        string cFlagName = "";
        string cGroupName = "";

        if (!Empty(oTVI.FirstChild))
        {
            // These caches are local to each call, so the "same as the column to the left"
            // comparison starts again under every parent node.
            FlagCache oFlagCache = null;
            GroupCache oLastGroupCache = null;
            GroupCache oGroupCache;
            GroupElementCache oGroupElementCache = null;

            // Search for the highest item which should be displayed (== Flag Level)
            oTVIRowItem = ToItem(oTVI.FirstChild);
            while (oTVIRowItem != null)
            {
                if (IsInstanceOfUsual(oTVIRowItem.Value, "FieldCache"))
                {
                    oFieldCache = (FieldCache)__Usual.ToObject(oTVIRowItem.Value);
                    // A flag label is written only for the first field of a run that shares the
                    // same flag object, and later fields get "". Example: fields A and B under one
                    // flag give the label, then "".
                    if (!ReferenceEquals(oFlagCache, oFieldCache.GroupElement.Group.Flag))
                    {
                        oFlagCache = oFieldCache.GroupElement.Group.Flag;
                        AAdd(aFirstRow, oFlagCache.Label);
                    }
                    else
                    {
                        AAdd(aFirstRow, "");
                    }
                    oGroupCache = oFieldCache.GroupElement.Group;

                    if (!ReferenceEquals(oLastGroupCache, oGroupCache))
                    {
                        // An empty group label becomes " " so that it stays distinct from "",
                        // which means "same as the previous column".
                        cGroupName = !Empty(oGroupCache.Label) ? oGroupCache.Label : " ";

                        if (oLastGroupCache == null)
                        {
                            AAdd(aSecondRow, cGroupName);
                        }
                        else if (!ReferenceEquals(oLastGroupCache.Flag, oGroupCache.Flag))
                        {
                            AAdd(aSecondRow, cGroupName);
                        }
                        else if (oLastGroupCache.Label != oGroupCache.Label)
                        {
                            AAdd(aSecondRow, cGroupName);
                        }
                        else
                        {
                            AAdd(aSecondRow, "");
                        }
                        oLastGroupCache = oGroupCache;
                    }
                    else
                    {
                        AAdd(aSecondRow, "");
                    }

                    if (!ReferenceEquals(oGroupElementCache, oFieldCache.GroupElement))
                    {
                        oGroupElementCache = oFieldCache.GroupElement;
                        // The group element caption follows the same rule, with " " used for an
                        // empty label.
                        AAdd(aThirdRow, !Empty(oGroupElementCache.Label) ? oGroupElementCache.Label : " ");
                    }
                    else
                    {
                        AAdd(aThirdRow, "");
                    }
                }
                cResult += _DoGetHeaderAndAttributes(oTVIRowItem, cTablePrefix, aFirstRow, aSecondRow, aThirdRow, aFourthRow, aColFormat);
                oTVIRowItem = ToItem(oTVIRowItem.NextSibling);
            }
        }
        else if (IsInstanceOfUsual(oTVI.Value, "FieldCache"))
        {
            oFieldCache = (FieldCache)__Usual.ToObject(oTVI.Value);

            // Fields without a label get a translated caption chosen by their data type; any other
            // type gets an empty caption.
            symHeaderName = oFieldCache.Label;
            if (Empty(symHeaderName))
            {
                if (oFieldCache.Type == FieldDataType.Boolean)
                {
                    symHeaderName = Languages.Language.GetLang("LANG_YESNO");
                }
                else if (oFieldCache.Type == FieldDataType.Float)
                {
                    symHeaderName = Languages.Language.GetLang("LANG_FIELDTYPES_N");
                }
                else if (oFieldCache.Type == FieldDataType.Crypt || oFieldCache.Type == FieldDataType.Text)
                {
                    symHeaderName = Languages.Language.GetLang("LANG_FIELDTYPES_C");
                }
                else if (oFieldCache.Type == FieldDataType.Integer)
                {
                    symHeaderName = Languages.Language.GetLang("LANG_FIELDTYPES_R");
                }
                else if (oFieldCache.Type == FieldDataType.DateTime)
                {
                    symHeaderName = Languages.Language.GetLang("LANG_DATETIME");
                }
                else
                {
                    symHeaderName = "";
                }
            }
            AAdd(aFourthRow, symHeaderName);
            // The column name joins the prefix, flag, group, element and field numbers. Example:
            // prefix "t.", flag "10", group "2", element "3", field "4" gives t.10234.
            cAttribute = cTablePrefix + oFieldCache.GroupElement.Group.Flag.FlagNo + oFieldCache.GroupElement.Group.GroupNo + oFieldCache.GroupElement.GroupElementNo + oFieldCache.FieldNo;
            if (oFieldCache.Type == FieldDataType.Boolean)
            {
                // Boolean columns become translated yes/no text and NULL becomes '', with the
                // result aliased back to the column name.
                cResult += ", CASE WHEN " + cAttribute + "=TRUE THEN '" + SqlText(Languages.Language.GetLang("LANG_YES")) + "' WHEN " + cAttribute + "=FALSE THEN '" + SqlText(Languages.Language.GetLang("LANG_ANSWER_NO")) + "' ELSE '' END AS " + cAttribute;
            }
            else
            {
                // Each column is prefixed with ", ", so the returned text starts with a comma, for
                // example ", t.10234, t.10235".
                cResult += ", " + cAttribute;
            }
            // Float gives "N"; Crypt, Text and Integer give "C"; every other type, Boolean and
            // DateTime included, gives "".
            if (oFieldCache.Type == FieldDataType.Float)
            {
                cFlagName = "N";
            }
            else if (oFieldCache.Type == FieldDataType.Crypt || oFieldCache.Type == FieldDataType.Text || oFieldCache.Type == FieldDataType.Integer)
            {
                cFlagName = "C";
            }
            else
            {
                cFlagName = "";
            }
            AAdd(aColFormat, cFlagName);
        }
        else
        {
            // A node that has no children and holds no FieldCache adds nothing and contributes an
            // empty string.
            DebugOutput("ERROR - unable to get fieldobject for ", new __Usual(oTVI), oTVI.TextValue);
        }
        return cResult;
    }

    /// <summary>
    /// Returns { sqlColumns, { row1, row2, row3, row4, formats } } built from the selected tree's
    /// top node.
    /// </summary>
    public virtual __Array GetHeaderAndAttributes(string cTablePrefix)
    {
        __Array aHeaderItems = new __Array();
        __Array aHeaderItemsSecondRow = new __Array();
        __Array aHeaderItemsThirdRow = new __Array();
        __Array aHeaderItemsFourthRow = new __Array();
        __Array aColFormat = new __Array();
        TreeViewItem oFieldTree;

        string cResult = "";

        oFieldTree = ToItem(oSelectedTree.TreeView.GetFirstChildItem());

        cResult = _DoGetHeaderAndAttributes(oFieldTree, cTablePrefix, aHeaderItems, aHeaderItemsSecondRow, aHeaderItemsThirdRow, aHeaderItemsFourthRow, aColFormat);

        return new __Array(new __Usual[] { cResult, new __Array(new __Usual[] { aHeaderItems, aHeaderItemsSecondRow, aHeaderItemsThirdRow, aHeaderItemsFourthRow, aColFormat }) });
    }

    /// <summary>
    /// Expects exactly two levels under the top node: column items, and below them row items that
    /// hold fields. aHeaderItems receives the column caption for the first row item and "" for
    /// every later one, so it lines up with aHeaderItemsSecondRow.
    /// </summary>
    public virtual __Array GetHeaderAndAttributesOld(string cTablePrefix)
    {
        __Array aHeaderItems = new __Array();
        __Array aHeaderItemsSecondRow = new __Array();
        string cResult = "";
        TreeViewItem oTVIColItem;
        TreeViewItem oTVIRowItem;
        FieldCache oFieldCache;
        TreeViewItem oFlagItem;
        string cAttribute = "";
        bool lFirstAdd = false;

        oFlagItem = ToItem(oSelectedTree.TreeView.GetFirstChildItem());

        oTVIColItem = ToItem(oFlagItem.FirstChild);

        while (oTVIColItem != null)
        {
            AAdd(aHeaderItems, oTVIColItem.TextValue);
            lFirstAdd = true;

            oTVIRowItem = ToItem(oTVIColItem.FirstChild);

            while (oTVIRowItem != null)
            {
                // leave the space if we are not the first item of the group so that the next one displays at the right tab
                if (!lFirstAdd)
                {
                    AAdd(aHeaderItems, "");
                }
                else
                {
                    lFirstAdd = false;
                }
                AAdd(aHeaderItemsSecondRow, oTVIRowItem.TextValue);

                if (!Empty(oTVIRowItem.Value) && IsObject(oTVIRowItem.Value) && IsInstanceOf(__Usual.ToObject(oTVIRowItem.Value), "FieldCache"))
                {
                    oFieldCache = (FieldCache)__Usual.ToObject(oTVIRowItem.Value);

                    // checkbox display? Select the name if the checkbox was checked
                    if (oFieldCache.Type == FieldDataType.Boolean)
                    {
                        cAttribute = cTablePrefix + oFieldCache.GroupElement.Group.Flag.FlagNo + oFieldCache.GroupElement.Group.GroupNo + oFieldCache.GroupElement.GroupElementNo + oFieldCache.FieldNo;

                        // In this version any value that is not TRUE, NULL included, is shown as
                        // the "no" text.
                        cResult += ", CASE WHEN " + cAttribute + "=TRUE THEN '" + SqlText(Languages.Language.GetLang("LANG_YES")) + "' ELSE '" + SqlText(Languages.Language.GetLang("LANG_ANSWER_NO")) + "' END AS " + cAttribute;
                    }
                    else
                    {
                        cResult += ", " + cTablePrefix + oFieldCache.GroupElement.Group.Flag.FlagNo + oFieldCache.GroupElement.Group.GroupNo + oFieldCache.GroupElement.GroupElementNo + oFieldCache.FieldNo;
                    }
                }
                else
                {
                    DebugOutput("AttributeSelectionWindow:GetRFPHeaderAndAttributes() failed - unable to get fieldobject for " + oTVIRowItem.TextValue);
                }

                oTVIRowItem = ToItem(oTVIRowItem.NextSibling);
            }

            oTVIColItem = ToItem(oTVIColItem.NextSibling);
        }
        return new __Array(new __Usual[] { cResult, new __Array(new __Usual[] { aHeaderItems, aHeaderItemsSecondRow }) });
    }

    /// <summary>
    /// Hook that is consulted before each node is moved; it returns true here, so every move is
    /// allowed.
    /// </summary>
    public virtual bool CanRemoveAddField(TreeWindow oFromTreeWin)
    {
        return true;
    }

    /// <summary>
    /// Recursively copies oTVI into the destination under its source parent's name and deletes it
    /// from the source once all its children have moved. Returns false only when CanRemoveAddField
    /// refuses.
    /// </summary>
    public virtual bool _DoAddRemove(TreeViewItem oTVI, TreeWindow oFromTreeWin, TreeWindow oTooTreeWin)
    {
        TreeViewItem oTooTreeWinItem;
        bool lMoveLoop = true;

        if (!CanRemoveAddField(oFromTreeWin))
        {
            return false;
        }

        // Reuses a destination node with the same name so that subtrees are merged rather than
        // duplicated.
        oTooTreeWinItem = ToItem(oTooTreeWin.TreeView.GetItemAttributes(oTVI.NameSym));
        if (oTooTreeWinItem == null)
        {
            oTooTreeWinItem = new TreeViewItem();
            oTooTreeWinItem.Bold = oTVI.Bold;
            oTooTreeWinItem.NameSym = oTVI.NameSym;
            oTooTreeWinItem.Value = oTVI.Value;
            oTooTreeWinItem.TextValue = oTVI.TextValue;
            oTooTreeWinItem.ImageIndex = oTVI.ImageIndex;
            oTooTreeWinItem.SelectedImageIndex = oTVI.SelectedImageIndex;

            // The parent's name must already exist in the destination; AddRemove and the recursion
            // above guarantee this.
            oTooTreeWin.TreeView.AddItem(ToItem(oTVI.Parent).NameSym, new __Usual(oTooTreeWinItem));
        }
        // move all fields into the other tree\
        while (!Empty(oTVI.FirstChild))
        {
            if (!lMoveLoop)
            {
                break;
            }
            lMoveLoop = _DoAddRemove(ToItem(oTVI.FirstChild), oFromTreeWin, oTooTreeWin);
        }
        if (lMoveLoop)
        {
            // finally delete the flag from the tree it was moved from
            oFromTreeWin.TreeView.DeleteItem(new __Usual(oTVI));
        }

        return true;
    }

    [ClipperCallingConvention(new string[] { "oRE" })]
    public override unsafe __Usual Resize(params __Usual[] args)
    {
        // The first argument, or NIL when none is given, is passed on to the base Resize.
        __Usual oRE = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        // force lock of window while resizing - should reduce redraws
        VOWin32APILibrary.Functions.LockWindowUpdate(this.Handle());
        base.Resize(oRE);
        VOWin32APILibrary.Functions.LockWindowUpdate(null);
        return __Usual._NIL;
    }
}

/// <summary>
/// Tree for the selected items; it builds the "_NULL" top node and sends double-clicks to its
/// owner.
/// </summary>
public class SelectedAttributeTreeWindow : TreeWindow
{
    private static readonly __Symbol symNull = String2Symbol("_NULL");
    private static readonly __Symbol symRoot = String2Symbol("_ROOT");

    public SelectedAttributeTreeWindow()
    {
    }

    public SelectedAttributeTreeWindow(Window oOwner, Point oPoint, Dimension oDimension) : base(oOwner, oPoint, oDimension)
    {
    }

    [ClipperCallingConvention(new string[] { "oTVME" })]
    public override __Usual TreeViewMouseButtonDoubleClick(params __Usual[] args)
    {
        __Usual oTVME = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        // The clicked item is read late-bound from the event object.
        __Usual oTVI = IVarGet(__Usual.ToObject(oTVME), "TreeViewItem");
        if ((__Symbol)IVarGet(__Usual.ToObject(oTVI), "NameSym") == symNull)
        {
            // Send calls the method by name at run time, so the owner must provide RemoveAll and
            // RemoveSelected, as DynamicGUIElemsTreeSelectionWindow does.
            Send(new __Usual(this.Owner), "RemoveAll");
        }
        else
        {
            Send(new __Usual(this.Owner), "RemoveSelected");
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Creates the single top node "_NULL" under "_ROOT", with cRootName as its caption; moved
    /// items are later added beneath it.
    /// </summary>
    public override void BuildTreeView(string cRootName)
    {
        // build first node
        TreeViewItem oTVI;
        oTVI = new TreeViewItem();
        oTVI.NameSym = symNull;
        oTVI.Value = new __Usual(new TreeItemDesc(1));
        oTVI.TextValue = cRootName;
        oTVI.StateImageIndex = 3;
        this.oTreeView.AddItem(symRoot, new __Usual(oTVI));
        // Expanding the top node shows its children as soon as they are added.
        this.oTreeView.Expand(symNull);
    }
}

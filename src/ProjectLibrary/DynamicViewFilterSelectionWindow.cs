/*
 * Provides a window for editing which group elements belong to a view type: the left tree lists
 * the cache's fields, and the right tree holds the elements chosen for the current type.
 * UserViewTypeChanged loads a type by moving every element the filter already includes into the
 * right tree. SaveType writes the right tree back into the view table as one DELETE and one
 * optional INSERT. It then rebuilds the filter and tells the view filter manager, if one is set.
 */
using VO;
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;
using Torvoza.Galtenix.ProjectLibrary;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Classes;
using Domain.DynGui;

public class DynamicViewFilterSelectionWindow : DynamicGUIElemsTreeSelectionWindow {
    /// <summary>
    /// The filter is used to decide which elements count as already stored, and it is rebuilt after
    /// each successful save.
    /// </summary>
    protected internal DynamicCacheFilter oFilter;
    /// <summary>
    /// This is the table whose rows, keyed by flag, group, element and type, are rewritten by
    /// SaveType.
    /// </summary>
    protected string cViewTable;
    protected string cTypeTable;
    private IViewFilterManager oViewFilterManager;
    /// <summary>
    /// The setter is write-only, and the manager is called only at the end of a successful
    /// SaveType.
    /// </summary>
    public virtual IViewFilterManager ViewFilterManager { set { oViewFilterManager = value; } }

    /// <summary>
    /// DynamicViewFilterSelectionWindow(oOwner, oProject, oCache, oFilter, cViewTable, cTypeTable):
    /// the fields of oCache on the left, the group elements of the chosen view type on the right;
    /// disabled until a type is chosen.
    /// </summary>
    public DynamicViewFilterSelectionWindow(Window oOwner, Project oProject, WindowCache oCache, DynamicCacheFilter oFilter, string cViewTable, string cTypeTable)
        : base(oOwner, oProject) {
        this.oFilter = oFilter;
        this.cViewTable = cViewTable;
        this.cTypeTable = cTypeTable;
        oFieldTree = new FieldTreeWindow(this, oProject, new Point(0, 0), new Dimension(180, 300), oCache);
        oFieldTree.BuildTreeView();
        oSelectedTree = new SelectedAttributeTreeWindow(this, new Point(220, 0), new Dimension(180, 300));
        oSelectedTree.BuildTreeView(Languages.Language.GetLang("LANG_SELECTED_ITEMS"));
        Disable();
    }

    [ClipperCallingConvention(new string[] { })]
    public override __Usual Disable(params __Usual[] a) {
        base.Disable();
        oFieldTree.TreeView.Disable();
        oSelectedTree.TreeView.Disable();
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public override __Usual Enable(params __Usual[] a) {
        base.Enable();
        oFieldTree.TreeView.Enable();
        oSelectedTree.TreeView.Enable();
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { "oRE" })]
    public override __Usual Resize(params __Usual[] a) {
        __Usual oRE = a == null || a.Length < 1 ? __Usual._NIL: a[0];
        base.Resize(new __Usual[] { oRE });
        // Layout is skipped for narrow sizes and before both trees exist, because the base Resize
        // can run during construction.
        if (IVarGet(__Usual.ToObject(oRE), "Width") > 40 && !Empty(oFieldTree) && !Empty(oSelectedTree)) {
            // With width 400, nWidth is 200, so each tree is 180 wide, the right tree starts at
            // 220, and the buttons sit at x 185.
            int nWidth = (int)(IVarGet(__Usual.ToObject(oRE), "Width") / 2);
            oFieldTree.Size = new Dimension(nWidth - 20, IVarGet(__Usual.ToObject(oRE), "Height"));
            oFieldTree.Origin = new Point(0, 0);
            int nr = nWidth - 15;
            // The four buttons stack upward in 30-pixel steps from 40 above the bottom edge.
            oPB1.Origin = new Point(nr, IVarGet(__Usual.ToObject(oRE), "Height") - 40 - 0);
            oPB2.Origin = new Point(nr, IVarGet(__Usual.ToObject(oRE), "Height") - 40 - 30);
            oPB3.Origin = new Point(nr, IVarGet(__Usual.ToObject(oRE), "Height") - 40 - 60);
            oPB4.Origin = new Point(nr, IVarGet(__Usual.ToObject(oRE), "Height") - 40 - 90);
            oSelectedTree.Size = new Dimension(nWidth - 20, IVarGet(__Usual.ToObject(oRE), "Height"));
            oSelectedTree.Origin = new Point(nWidth + 20, 0);
        }
        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void SaveCurrentType(params __Usual[] a) {
        // This saves under the filter's current type, so UserViewTypeChanged must have set it
        // first.
        SaveType(oFilter.ViewType);
    }

    public virtual void SaveType(string cViewType) {
        __Array aa;
        TreeViewItem oTVI;
        GroupElementCache oGEC;
        __Array aPara, aInsertValues;
        SQLQuery oSQLQuery;
        string cSQL = "";
        string cInsertSQL = "";
        bool lFirst;
        // An empty type would target no rows, so nothing is written and the filter is left as it
        // was.
        if (Empty(cViewType)) {
            DebugOutput("ERROR empty type - not saving");
            return;
        }
        cSQL = "DELETE FROM " + cViewTable + " WHERE type =? ";
        aPara = new __Array(new __Usual[]{cViewType});
        cInsertSQL = "INSERT INTO " + cViewTable + " (flag_no, group_no, group_element_no, type) VALUES ";
        aInsertValues = new __Array();
        lFirst = false;
        aa = TreeView_AsArray(oSelectedTree.TreeView);
        for (var i = 1u; i <= ALen(aa); i ++) {
            oTVI = (TreeViewItem)__Usual.ToObject(aa[(int)i - 1]);
            if (__Usual.ToObject(oTVI.Value) is GroupElementCache) {
                oGEC = (GroupElementCache)__Usual.ToObject(oTVI.Value);
                if (oFilter.Include(oGEC)) {
                    // Selected elements that the filter already includes are excluded from the
                    // delete, so their rows stay.
                    cSQL += " AND NOT(flag_no = ? AND group_no = ? AND group_element_no = ?)";
                    AAppend(aPara, new __Array(new __Usual[]{oGEC.Group.Flag.FlagNo, oGEC.Group.GroupNo, oGEC.GroupElementNo}));
                } else {
                    // lFirst separates the value tuples and also records whether any insert is
                    // needed.
                    if (lFirst) {
                        cInsertSQL += ", ";
                    } else {
                        lFirst = true;
                    }
                    // For example, if A is selected and included and B is selected but not
                    // included, the delete keeps only A's row for this type and the insert adds B.
                    cInsertSQL += "(?,?,?,?)";
                    AAppend(aInsertValues, new __Array(new __Usual[]{oGEC.Group.Flag.FlagNo, oGEC.Group.GroupNo, oGEC.GroupElementNo, cViewType}));
                }
            }
        }
        oSQLQuery = new SQLQuery(cSQL, aPara, false);
        // If the delete fails, the method returns before the insert and the rebuild, so
        // lHasChanged keeps its value.
        if (!oSQLQuery.Success) {
            oSQLQuery.Close();
            return;
        }
        oSQLQuery.Close();
        if (lFirst) {
            oSQLQuery = new SQLQuery(cInsertSQL, aInsertValues, false);
            if (!oSQLQuery.Success) {
                oSQLQuery.Close();
                return;
            }
            oSQLQuery.Close();
        }
        // The filter is rebuilt only after both statements succeed, so it matches the stored rows.
        oFilter.RebuildFilter();
        lHasChanged = false;
        if (oViewFilterManager != null) {
            oViewFilterManager.NotifyViewFilterChanged(oFilter);
        }
    }

    public virtual void UserViewTypeChanged(string cViewType) {
        // The right tree is cleared first so elements from the previous type do not carry over.
        RemoveAll();
        if (Empty(cViewType)) {  //Nothing selected?
            Disable();
            lHasChanged = false;
            return;
        }
        Enable();
        oFilter.SetViewType(cViewType);
        var aa = TreeView_AsArray(oFieldTree.TreeView);
        for (var j = 1u; j <= ALen(aa); j++) {
            var oTVI = (TreeViewItem)__Usual.ToObject(aa[(int)j - 1]);
            if (__Usual.ToObject(oTVI.Value) is GroupElementCache) {
                var oGEC =(GroupElementCache)__Usual.ToObject(oTVI.Value);
                if (oFilter.Include(oGEC)) {
                    // Moving the element from the field tree mirrors the stored selection, which
                    // is why lHasChanged is reset afterwards.
                    AddRemove(oTVI, this.oFieldTree, this.oSelectedTree);
                }
            }
        }

        lHasChanged = false;
    }

}

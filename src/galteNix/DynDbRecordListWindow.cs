/*
 * Adds dynamic data columns to a record list window. SetDynamicFieldCacheFilter walks the window
 * cache's flags, groups, group elements and fields, keeps the fields the filter accepts, and
 * rebuilds the list view. BuildListView keeps a one-time clone of the original columns, drops
 * earlier GETDYNDATA columns, then appends one method column per kept field before the base build.
 * RefreshListView and UpdateItem call BuildListWindowFieldDataManager, which subclasses override
 * to prepare field data. WindowCache must be set before a filter is applied, or no dynamic columns
 * are built.
 */
using System;
using System.Linq;

using XSharp;
using Torvoza.Galtenix.ProjectLibrary;


public class DynDbRecordListWindow : DBRecordListWindow2
{
    /// <summary>
    /// Fields accepted by the last filter, in cache order; BuildListView makes one column from
    /// each.
    /// </summary>
    protected __Array aDynFieldColums;
    /// <summary>
    /// Clones of the columns as they were on the first BuildListView; filled only once.
    /// </summary>
    protected __Array aOrgColumns;
    protected Domain.DynGui.WindowCache oWindowCache;

    public DynDbRecordListWindow()
    {
    }

    public DynDbRecordListWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject, string cListHeader = null)
        : base(oOwner, oProject, cListHeader)
    {
    }

    public virtual void SetDynamicFieldCacheFilter(DynamicCacheFilter oFilter)
    {
        int iScrollPos;
        // Cleared before the checks, so after an early return the next build adds no dynamic
        // columns.
        this.aDynFieldColums = new __Array(new __Usual[] {  });
        if (XSharp.RT.Functions.Empty(this.oWindowCache) || XSharp.RT.Functions.Empty(oFilter))
        {
            Library_XSharp.Functions.DebugOutput("ERROR: Empty window cache or filter - not building dyn columns ", new __Usual(oFilter), new __Usual(this.oWindowCache));
            return;
        }
        foreach (Domain.DynGui.FlagCache oFlag in this.oWindowCache.Flags)
        {
            foreach (Domain.DynGui.GroupCache oGroup in oFlag.Groups)
            {
                foreach (Domain.DynGui.GroupElementCache oSet in oGroup.GroupElements)
                {
                    foreach (Domain.DynGui.FieldCache oField in oSet.Fields)
                    {
                        if (oFilter.Include(oField))
                        {
                            XSharp.RT.Functions.AAdd(this.aDynFieldColums, new __Usual(oField));
                        }
                    }
                }
            }
        }
        // Reads the horizontal scroll position and scrolls back by the same amount, so the rebuilt
        // columns start at the left; for example, position 120 scrolls by (-120, 0).
        iScrollPos = VOWin32APILibrary.Functions.GetScrollPos(this.oListView.Handle(), 0);
        if (iScrollPos != 0)
        {
            this.oListView.Scroll(new __Usual[] { (__Usual)new VO.Dimension(new __Usual[] { iScrollPos * -1, 0 }) });
        }
        this.DeleteAllColumns();
        this.lReadColumnSettingsInBuild = false;
        this.BuildListView();
        this.RefreshListView();
    }

    public override void BuildListView(params __Usual[] args)
    {
        int i;
        int nLen;
        Domain.DynGui.FieldCache oField;
        Torvoza.Galtenix.Classes.DBRecordListColumn oThis;
        if (XSharp.RT.Functions.Empty(this.aOrgColumns))
        {
            this.aOrgColumns = new __Array(new __Usual[] {  });
            nLen = (int)XSharp.RT.Functions.ALen(this.aColumns);
            for (i = 1; i <= nLen; i += 1)
            {
                oThis = (Torvoza.Galtenix.Classes.DBRecordListColumn)__Usual.ToObject(this.aColumns[i - 1]);
                XSharp.RT.Functions.AAdd(this.aOrgColumns, (__Usual)oThis.Clone());
            }
        }
        __Array aTemp = new __Array(new __Usual[] {  });
        nLen = (int)XSharp.RT.Functions.ALen(this.aColumns);
        for (i = 1; i <= nLen; i += 1)
        {
            oThis = (Torvoza.Galtenix.Classes.DBRecordListColumn)__Usual.ToObject(this.aColumns[i - 1]);
            // Columns whose symbol starts with GETDYNDATA (case-insensitive) come from an earlier
            // build and are removed so a rebuild does not duplicate them; other columns keep their
            // order.
            if (XSharp.Core.Functions.Left(XSharp.Core.Functions.Upper(XSharp.RT.Functions.AsString((__Usual)oThis.NameSym)), 10u) != "GETDYNDATA")
            {
                XSharp.RT.Functions.AAdd(aTemp, (__Usual)oThis);
            }
        }
        this.aColumns = aTemp;
        oField = null;
        nLen = (int)XSharp.RT.Functions.ALen(this.aDynFieldColums);
        for (i = 1; i <= nLen; i += 1)
        {
            oField = (Domain.DynGui.FieldCache)__Usual.ToObject(this.aDynFieldColums[i - 1]);
            // The column argument joins flag, group, element and field numbers; for example 1, 2,
            // 3 and 4 give "1234". The header is the group element's label and the data type comes
            // from the field type.
            this.AddMethodColumn(oField.GroupElement.Label, (__Symbol)"GETDYNDATA", (__Usual)string.Concat(oField.FlagNo, oField.GroupNo, oField.GroupElementNo, oField.FieldNo), 10, Infrastructure.FieldDataTypeHelper.GetFieldDatabaseValue(oField.Type), 3);
        }
        // The base build runs only after aColumns holds the final column set.
        base.BuildListView();
    }

    public virtual void UpdateItem(Torvoza.Galtenix.Classes.DBItem oItem)
    {
        // Field data for the item is rebuilt only when dynamic columns exist.
        if (!XSharp.RT.Functions.Empty(this.aDynFieldColums))
        {
            this.BuildListWindowFieldDataManager(oItem);
        }
        this._UpdateItem(oItem, (__Symbol)"UPDATE");
    }

    public virtual void BuildListWindowFieldDataManager(Torvoza.Galtenix.Classes.DBRecord oItem)
    {
        Library_XSharp.Functions.DebugOutput("WARNING must be overwritten to soute the items in the list");
    }

    public override void RefreshListView(params __Usual[] args)
    {
        // Called with null before the base refresh.
        this.BuildListWindowFieldDataManager(null);
        base.RefreshListView();
    }

    /// <summary>
    /// Write-only; SetDynamicFieldCacheFilter reads the stored cache.
    /// </summary>
    public virtual Domain.DynGui.WindowCache WindowCache
    {
        set
        {
            Domain.DynGui.WindowCache OOPHelper = value;
            this.oWindowCache = OOPHelper;
            return;
        }
    }
}

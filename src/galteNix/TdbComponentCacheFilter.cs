/*
 * Decides which view type a component's data page uses and whether that choice changed. The
 * constructor fills a map from classification to view type using the tdb_component_classification
 * table, then rebuilds the filter. SetItem looks up the new component's ClassificationId in that
 * map and returns true only when the resulting view type differs from the current one or the user
 * flag is set. Include defers to the base filter only when a view type is set.
 */
using Domain.DynGui;
using Torvoza.Galtenix.Classes;
using Library;
using VO;
using UsualTypeAlias = global::XSharp.__Usual;

using static XSharp.RT.Functions;

using static Library_XSharp.Functions;

public class TdbComponentCacheFilter : TdbTypeFilter
{
    /// <summary>
    /// Maps each classification to its view type (tdb_component_classification.view_type), which
    /// SetItem picks for a component, and reads the keys Include looks up.
    /// </summary>
    public TdbComponentCacheFilter(Project oProject) : base(oProject)
    {
        __BuildClassificationTypeMap("SELECT classification, view_type FROM tdb_component_classification", "classification");
        RebuildFilter();
    }

    public override bool Include(DynDataCache oWC)
    {
        // With no view type, every cache is included.
        if (Empty(cViewType))
        {
            return true;
        }
        return base.Include(oWC);
    }

    public override bool SetItem(DBItem oItem)
    {
        TdbComponent oOldItem, oNewItem;
        uint nTypeNo;
        string cNewViewType = "";
        oOldItem = (TdbComponent)this.oItem;
        oNewItem = (TdbComponent)oItem;
        this.oItem = oItem;
        if (Empty(oNewItem))
        {
            DebugOutput("ERROR: New item is empty!");
            cNewViewType = "";
        }
        else
        {
            if (Empty(oOldItem) || oOldItem.ClassificationId != oNewItem.ClassificationId)
            {
                // A result of 0 means the classification is not mapped. Any other result n reads
                // aClassificationType[n - 1], so 3 reads element 2.
                nTypeNo = (uint)oClassificationTypeHash.FindValue((uint)String2Symbol(oNewItem.ClassificationId));
                if (nTypeNo != 0)
                {
                    cNewViewType = (string)(aClassificationType[(int)nTypeNo - 1]);
                }
                else
                {
                    cNewViewType = "";
                }
            }
            else
            {
                // If the classification is unchanged, the view type stays the same, so only
                // lUserViewTypeChanged can make this call return true.
                cNewViewType = cViewType;
            }
        }
        if (cNewViewType == cViewType && !lUserViewTypeChanged)
        {
            return false;
        }
        cViewType = cNewViewType;
        // The user flag is cleared, so a manual view-type change forces exactly one true result.
        lUserViewTypeChanged = false;
        return true;
    }
}

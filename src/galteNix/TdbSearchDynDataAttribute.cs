/*
 * A dynamic field search attribute for TDB data. GetSearchAttribute lets the user pick a field
 * from a tree dialog filtered by placement type and flag number. It returns a new attribute bound
 * to that field. GetFromJoinClause then turns the bound field into a joined row source with five
 * bound parameters.
 */
using Torvoza.Galtenix.Classes;
using XSharp;

public class TdbSearchDynDataAttribute : DynamicFieldSearchAttribute
{

    protected string cPlacementType;

    protected string cOnlyFlagNo;

    public TdbSearchDynDataAttribute(Project oProject, string cName, string cPlacementType, string cOnlyFlagNo) : base(oProject, cName)
    {
        this.cPlacementType = cPlacementType;
        this.cOnlyFlagNo = cOnlyFlagNo;
    }

    public override string GetFromJoinClause(XSharp.__Array aParams)
    {
        string cFlag = "";
        // Five values are appended in placeholder order: flag, group, group element, field and
        // project number. Their order must match the five "?" marks below.
        XSharp.RT.Functions.AAdd(aParams, oFieldCache.FlagNo);
        XSharp.RT.Functions.AAdd(aParams, oFieldCache.GroupNo);
        XSharp.RT.Functions.AAdd(aParams, oFieldCache.GroupElementNo);
        XSharp.RT.Functions.AAdd(aParams, oFieldCache.FieldNo);
        XSharp.RT.Functions.AAdd(aParams, oProject.Number);
        cFlag = JoinAlias;
        // Both %1 and %2 become JoinAlias. For alias X the result ends "AS X ON (COMMON.id =
        // X.component_id)".
        return
            Library_XSharp.Functions.StringMergeArray("TdbSearchDynDataAttribute(?,?,?,?,?) AS %1 ON (COMMON.id = %2.component_id)", new XSharp.__Array(cFlag, cFlag));
    }


    public override DynamicFieldSearchAttribute GetSearchAttribute(VO.Window oOwnerWin)
    {
        TdbFieldTreeSelectorDialog oFieldTreeSelectorDialog;
        TdbSearchDynDataAttribute oSearchDynDataAttribute;
        oFieldTreeSelectorDialog = new TdbFieldTreeSelectorDialog(oOwnerWin, oProject, null, cPlacementType, cOnlyFlagNo);
        oFieldTreeSelectorDialog.Show(3);
        // A new attribute is returned only when the dialog result is 1 and a field was selected;
        // otherwise the result is null.
        if ((int) oFieldTreeSelectorDialog.Result == 1 && !XSharp.RT.Functions.Empty(oFieldTreeSelectorDialog.SelectedFieldCache))
        {
            // The new attribute has an empty name but keeps this one's placement type and flag
            // filter.
            oSearchDynDataAttribute = new TdbSearchDynDataAttribute(oProject, "", cPlacementType, cOnlyFlagNo);
            oSearchDynDataAttribute.FieldCache = oFieldTreeSelectorDialog.SelectedFieldCache;
            return oSearchDynDataAttribute;
        }
        return null;
    }


}
